/*
 * Adds the TheHallofAnnals journal entry for MQ302 when EventDeath is called.
 */
using UnityEngine;

public class cv_2703_ramash : MonoBehaviour
{
	public void EventDeath()
	{
		JournalEngine.AddJournalEntry("MQ302", "TheHallofAnnals");
	}
}
