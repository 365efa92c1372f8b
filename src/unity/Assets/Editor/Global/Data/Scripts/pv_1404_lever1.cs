using UnityEngine;

public class pv_1404_lever1 : EventScript
{
	public AudioClip useSound; // mechance_lever_interact_easy
	
	public override void EventUse()
	{
		// Destroy all traps in the area about these levers...
		TrapSpike[] objects = FindObjectsOfType(typeof(TrapSpike)) as TrapSpike[];
		// FindObjectsOfType searches every loaded scene, so each active spike trap is removed, not
		// just nearby ones.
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
