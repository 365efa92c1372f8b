/*
 * The first pickup sets the quest as accepted and adds its journal entry; later pickups do
 * nothing.
 */
using UnityEngine;

public class iv_sq020_book : MonoBehaviour
{
	public void EventPickup()
	{
		if (PlotTable.GetPlotFlag("SQ020_BOOK", "Accepted") == 0)
		{
			PlotTable.SetPlotFlag("SQ020_BOOK", "Accepted", 1);
			JournalEngine.AddJournalEntry("SQ020", "TheBlackHand");
		}
	}
}
