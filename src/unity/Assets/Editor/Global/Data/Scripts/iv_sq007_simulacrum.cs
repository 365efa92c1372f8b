/*
 * Picking up the simulacrum hides the "Placeable - Simulacrum" object, if both it and its
 * SceneObject are found.
 */
using UnityEngine;

public class iv_sq007_simulacrum : MonoBehaviour
{
	public void EventPickup()
	{
		GameObject go = Script.GetObject("Placeable - Simulacrum");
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
