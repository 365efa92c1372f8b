/*
 * Adds the Sorcerers entry to the Magic codex when this object's death event fires.
 */
using UnityEngine;

public class cv_2800_sorcerer : MonoBehaviour
{
	public void EventDeath()
	{
		CodexEngine.AddCodexEntry("Magic", "Sorcerers");
	}
}
