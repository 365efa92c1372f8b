/*
 * On death, plays the Jaglion cutscene.
 */
using UnityEngine;

public class cv_2000_sandmaw : MonoBehaviour
{
	public void EventDeath()
	{
		Script.CutscenePlay("Cutscene - Jaglion");
	}
}
