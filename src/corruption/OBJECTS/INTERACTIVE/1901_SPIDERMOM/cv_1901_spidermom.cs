/*
 * On death, removes the spider ambient sound object from the scene.
 */
using UnityEngine;

public class cv_1901_spidermom : MonoBehaviour
{
	public void EventDeath()
	{
		Script.DestroyObject("Sound - Ambient - Spiders");
	}
}
