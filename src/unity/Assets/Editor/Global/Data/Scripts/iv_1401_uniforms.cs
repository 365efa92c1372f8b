/*
 * Picking up the item adds the MQ102 "TheDirectRoute" journal entry.
 */
using UnityEngine;

public class iv_1401_uniforms : MonoBehaviour
{
	public void EventPickup() {
		JournalEngine.AddJournalEntry("MQ102", "TheDirectRoute");
	}
}
