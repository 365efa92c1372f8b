/*
 * Counts amulet parts in the plot table and adds a different SQ019 journal entry at counts 1, 2
 * and 3; any other count adds nothing.
 */
using UnityEngine;

public class iv_sq019_amulet : MonoBehaviour
{
	public void EventPickup()
	{
		int numParts = PlotTable.GetPlotFlag("SQ019_TARRAN", "NumAmuletParts");
		PlotTable.SetPlotFlag("SQ019_TARRAN", "NumAmuletParts", ++numParts);
		
		if (numParts == 1)
		{
			JournalEngine.AddJournalEntry("SQ019", "TheMysteriousAmulet");
		}
		if (numParts == 2)
		{
			JournalEngine.AddJournalEntry("SQ019", "TheMysteriousAmulet2");
		}
		if (numParts == 3)
		{
			JournalEngine.AddJournalEntry("SQ019", "HuntForAJeweler");
		}
	}
}
