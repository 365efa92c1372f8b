using UnityEngine;

public class pv_1404_lever2 : EventScript
{
	public AudioClip useSound; // mechance_lever_interact_easy
	
	public override void EventUse()
	{
		// Destroy all fire traps in the area about these levers...
		TrapFire[] objects = FindObjectsOfType(typeof(TrapFire)) as TrapFire[];
		// This finds active fire traps in all loaded scenes, not only near the levers; inactive
		// ones stay.
		if (objects != null)
		{
			for (int i = 0; i < objects.Length; ++i)
			{
				if (objects[i] != null)
				{
					Level.DestroySceneObject(objects[i].gameObject, 0f);
				}
			}
		}
		
		// Play Sound...
		if (useSound != null)
		{
			Player.HUD.PlaySound(useSound);
		}
	}
}
