/*
 * Adds the KaranakInhumaned journal entry for MQ301 when EventDeath is called.
 */
using UnityEngine;

public class cv_2603_karanak : MonoBehaviour
{
	public void EventDeath()
	{
		JournalEngine.AddJournalEntry("MQ301", "KaranakInhumaned");
	}
}
