using UnityEngine;

public class iv_sq011_spider : MonoBehaviour
{
	public void EventPickup()
	{
		// Idiot proofing for players who don't read the journal before they start plundering...
		if(PlotTable.GetPlotFlag("SQ011_FESTUM", "Accepted") != 0)
		{
	        JournalEngine.AddJournalEntry("SQ011", "ReturnBroodMotherVenomGland");
		}
	}
}
