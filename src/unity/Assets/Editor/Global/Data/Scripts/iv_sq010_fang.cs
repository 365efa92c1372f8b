using UnityEngine;

public class iv_sq010_fang : MonoBehaviour
{
	public void EventPickup()
	{
		// Idiot proofing for players who don't read the journal before they start plundering...
		if(PlotTable.GetPlotFlag("SQ010_FESTUM", "Accepted") != 0)
		{
	        JournalEngine.AddJournalEntry("SQ010", "ReturnFreedomFangsHead");
		}
	}
}
