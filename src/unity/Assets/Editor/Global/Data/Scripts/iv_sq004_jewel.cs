/*
 * Counts jewel pickups in NumJewels, even before the quest is accepted. Once it is accepted, the
 * new count picks a journal entry, from "FiveLeft" at 1 through "AllJewelsRecovered" and its flag
 * at 6.
 */
using UnityEngine;

public class iv_sq004_jewel : MonoBehaviour
{
	public void EventPickup()
	{
		int numJewels = PlotTable.GetPlotFlag("SQ004_SHAFA", "NumJewels");
		// The pre-increment stores and tests the new count: a stored 2 becomes 3 and adds
		// "ThreeLeft".
		PlotTable.SetPlotFlag("SQ004_SHAFA", "NumJewels", ++numJewels);
		
		if(PlotTable.GetPlotFlag("SQ004_SHAFA", "Accepted") != 0)
		{
			if (numJewels == 1)
		        JournalEngine.AddJournalEntry("SQ004", "FiveLeft");
			if (numJewels == 2)
		        JournalEngine.AddJournalEntry("SQ004", "FourLeft");
			if (numJewels == 3)
		        JournalEngine.AddJournalEntry("SQ004", "ThreeLeft");
			if (numJewels == 4)
		        JournalEngine.AddJournalEntry("SQ004", "TwoLeft");
			if (numJewels == 5)
		        JournalEngine.AddJournalEntry("SQ004", "OneLeft");
			if (numJewels == 6)
			{
		        JournalEngine.AddJournalEntry("SQ004", "AllJewelsRecovered");
				PlotTable.SetPlotFlag("SQ004_SHAFA", "AllJewelsRecovered", 1);
			}
		}
	}
}
