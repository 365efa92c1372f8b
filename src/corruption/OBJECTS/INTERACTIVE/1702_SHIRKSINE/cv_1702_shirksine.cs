/*
 * Conversation actions for the statue scene: hide the simulacrum placeable, spawn Derval at a
 * waypoint, or start the guard attack. The attack moves six enemies, picked by guid, onto their
 * waypoints and makes them hostile. It then unlocks and opens every swinging door in the scene.
 */
using UnityEngine;

public class cv_1702_shirksine : MonoBehaviour
{
	public void CNX_RemoveStatue()
	{
		GameObject go = Script.GetObject("Placeable - Simulacrum");
		
		if(go!=null)
		{
			SceneObject so = go.GetComponent(typeof(SceneObject)) as SceneObject;
			
			if(so!=null)
			{
				so.Show(false);
			}
		}
	}

	public void CNX_DervalAppears()
	{
		Script.CreateObject(dervalBlueprint,"WP_1702_DERVAL");
	}
	
	public void CNX_GuardsAttack()
	{
		SpawnGuard("c_guard1","WP_1702_GUARD1");
		SpawnGuard("c_guard2","WP_1702_GUARD2");
		SpawnGuard("c_guard3","WP_1702_GUARD3");
		SpawnGuard("c_guard4","WP_1702_GUARD4");
		SpawnGuard("c_guard5","WP_1702_GUARD5");
		SpawnGuard("c_guard6","WP_1702_GUARD6");

		// Each DoorSwing is passed to OpenDoor, which takes a Door, so DoorSwing is a kind of
		// Door.
		DoorSwing[] doors = FindObjectsOfType(typeof(DoorSwing)) as DoorSwing[];
		
		if(doors != null)
		{
			for(int i=0; i< doors.Length; i++)
			{
				OpenDoor(doors[i]);
			}
		}
	}

	/// <summary>
	/// Clears the door's lock if it has one, then marks the door opened.
	/// </summary>
	private void OpenDoor(Door d)
	{
		Lock l = d.GetComponent(typeof(Lock)) as Lock;
		
		if(l != null)
		{
			l.isLocked = false;
		}

		d.Opened=true;
	}

	/// <summary>
	/// Enemies are matched by their guid field, not their name, and every enemy with that guid is
	/// moved. If the waypoint is missing, no guard is moved.
	/// </summary>
	private void SpawnGuard(string guid,string wpName)
	{
		GameObject wp = Script.GetObject(wpName);

		if(wp != null)
		{
			Enemy[] enemies = FindObjectsOfType(typeof(Enemy)) as Enemy[];
			
			if(enemies!=null)
			{
				for(int i=0; i< enemies.Length; i++)
				{
					if(enemies[i].guid == guid)
					{
						enemies[i].transform.position=wp.transform.position;						
						enemies[i].transform.rotation=wp.transform.rotation;
						
						enemies[i].Hostile=true;
					}
				}
			}
		}
	}

	public GameObject dervalBlueprint;
}
