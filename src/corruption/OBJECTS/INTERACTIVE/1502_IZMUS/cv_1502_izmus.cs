/*
 * On death, adds the Sorcerers entry to the Magic codex category.
 */
using UnityEngine;

public class cv_1502_izmus : MonoBehaviour
{
	public void EventDeath()
	{
		CodexEngine.AddCodexEntry("Magic","Sorcerers");
	}
}
