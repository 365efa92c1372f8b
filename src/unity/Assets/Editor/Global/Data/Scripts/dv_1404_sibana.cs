/*
 * When opened, and only if the cutscene is assigned and "Sibana" can be found, waits one second,
 * fades the screen to black, waits out the returned fade time and then plays the cutscene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class dv_1404_sibana : EventScript
{
	public Cutscene bloodySheathCutscene;
	
	public override void EventOpen()
	{
		// Give me something to have a conversation about.
		if (bloodySheathCutscene != null)
		{
			Character siggy = Script.GetCharacter("Sibana");
			if (siggy != null)
			{
				StartCoroutine(startBloodySheathCutscene());
			}
		}
	}
	
	private IEnumerator startBloodySheathCutscene()
	{
		yield return new WaitForSeconds(1f);
		float dur = Player.HUD.FadeToBlack();
		yield return new WaitForSeconds(dur);
		
		bloodySheathCutscene.Play();
	}
}
