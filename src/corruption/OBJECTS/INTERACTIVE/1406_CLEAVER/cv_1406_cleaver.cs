/*
 * On death, records the Cleaver kill, adds its journal entry and removes the Icadylian ambient
 * sound.
 */
using UnityEngine;

public class cv_1406_cleaver : MonoBehaviour
{
	public void EventDeath()
	{
		PlotTable.SetPlotFlag("SQ003_SALEM","KilledCleaver",1);
		JournalEngine.AddJournalEntry("SQ003","DeathOfTheCleaver");

		Script.DestroyObject("Sound - Ambient - Icadylians");
	}
}
