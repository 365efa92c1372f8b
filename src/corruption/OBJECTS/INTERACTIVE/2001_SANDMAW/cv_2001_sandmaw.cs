using UnityEngine;

public class cv_2001_sandmaw : MonoBehaviour
{
	public void EventDeath()
	{
		// Starts the named cutscene each time this death event is called.
		Script.CutscenePlay("Cutscene - Jaglion");
	}
}
