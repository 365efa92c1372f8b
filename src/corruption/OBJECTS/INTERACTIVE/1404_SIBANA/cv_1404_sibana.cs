/*
 * Asks the current level's events object to create Jamiya's corpse through SendMessage.
 */
using UnityEngine;

public class cv_1404_sibana : MonoBehaviour
{
	public void CNA_JamiyaCorpse()
	{
		Level.CurrentLevel.Events.SendMessage("CreateJamiyaCorpse");
	}
}
