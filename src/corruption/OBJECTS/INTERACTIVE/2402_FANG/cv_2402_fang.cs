/*
 * On death, removes the Ghals ambient sound object from the scene.
 */
using UnityEngine;

public class cv_2402_fang : MonoBehaviour
{
	public void EventDeath()
	{
		Script.DestroyObject("Sound - Ambient - Ghals");
	}
}
