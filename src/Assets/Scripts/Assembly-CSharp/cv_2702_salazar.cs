/*
 * Adds the TheAtrium journal entry for MQ302 when EventDeath is called.
 */
using UnityEngine;

public class cv_2702_salazar : MonoBehaviour
{
	public void EventDeath()
	{
		JournalEngine.AddJournalEntry("MQ302", "TheAtrium");
	}
}
