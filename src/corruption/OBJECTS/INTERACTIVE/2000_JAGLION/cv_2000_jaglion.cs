/*
 * On death, adds the man-eater slain entry to the SQ017 journal.
 */
using UnityEngine;

public class cv_2000_jaglion : MonoBehaviour
{
	public void EventDeath()
	{
		JournalEngine.AddJournalEntry("SQ017","TheManEaterSlain");
	}
}
