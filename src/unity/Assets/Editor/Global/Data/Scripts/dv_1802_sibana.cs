/*
 * On opening, if a cutscene is assigned, waits one second, fades to black, waits the fade's
 * returned duration, then plays it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class dv_1802_sibana : EventScript
{
	public Cutscene sibanaTalksCutscene;
	
	public override void EventOpen()
	{
		if (sibanaTalksCutscene != null)
		{
			StartCoroutine(talkToSibana());
		}
	}
	
	private IEnumerator talkToSibana()
	{
		yield return new WaitForSeconds(1f);
		float dur = Player.HUD.FadeToBlack();
		yield return new WaitForSeconds(dur);
		
		sibanaTalksCutscene.Play();
	}
}
