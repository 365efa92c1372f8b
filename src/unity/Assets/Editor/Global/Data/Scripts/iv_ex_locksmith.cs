/*
 * Using the kit unlocks the nearest locked lock within 5 units of the player that needs no key. It
 * shows the lock's display name when its object has a SceneObject, then removes the kit from
 * inventory. When no lock qualifies, nothing happens and the kit is kept.
 */
using UnityEngine;

public class iv_ex_locksmith : MonoBehaviour
{
	public void EventUse()
	{
		Lock nearestUnkeyedLock = null;
		float distance = float.MaxValue;

		// Search for nearest unkeyed lock...
		Lock[] locks = FindObjectsOfType(typeof(Lock)) as Lock[];
		for (int index = 0; index < locks.Length; index++)
		{
			if (locks[index].isLocked && !locks[index].KeyRequired)
			{
				float dist = Vector3.Distance( Player.Character.transform.position, locks[index].transform.position );
				// Both tests must hold: a lock 3 units away replaces one found at 4 units, but a
				// lock at 6 units is never picked.
				if (dist < 5f && dist < distance)
				{
					nearestUnkeyedLock = locks[index];
					distance = dist;
				}
			}
		}

		// Unlock nearest door...		
		if (nearestUnkeyedLock != null)
		{
			nearestUnkeyedLock.isLocked = false;
			// Display message...
			string name = GetLockName(nearestUnkeyedLock);
			if (name != null)
			{
				Player.HUD.DisplayMessage("Unlocked: " + name, HudMessageType.Popup);
			}
			
			// Remove kit from inventory
			Player.Inventory.TakeInventoryItem(this.name);
		}
	}

	private string GetLockName(Lock myLock)
	{
		SceneObject myObject = myLock.gameObject.GetComponent(typeof(SceneObject)) as SceneObject;
		if (myObject != null)
		{
			return myObject.DisplayName;
		}
		return null;
	}
}
