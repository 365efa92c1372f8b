/*
 * Picking up the eggs hides the "Placeable - Eggs" scene object, if both it and its SceneObject
 * exist.
 */
using UnityEngine;

public class iv_sq003_eggs : MonoBehaviour
{
	public void EventPickup()
	{
		GameObject go = Script.GetObject("Placeable - Eggs");
		if (go != null)
		{
			SceneObject scnObj = go.GetComponent(typeof(SceneObject)) as SceneObject;
			if (scnObj != null)
			{
				scnObj.Show(false);
			}
		}
	}
}
