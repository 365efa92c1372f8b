/*
 * On opening, if a cutscene is assigned, waits one second, fades to black, waits out the returned
 * fade time and plays the cutscene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class dv_2603_karanak : EventScript
{
	public Cutscene karanakTalksCutscene;
	
	public override void EventOpen()
	{
		if (karanakTalksCutscene != null)
		{
			StartCoroutine(Talk());
		}
	}
	
	private IEnumerator Talk()
	{
		yield return new WaitForSeconds(1f);
		float dur = Player.HUD.FadeToBlack();
		yield return new WaitForSeconds(dur);
		
		karanakTalksCutscene.Play();
	}
}
