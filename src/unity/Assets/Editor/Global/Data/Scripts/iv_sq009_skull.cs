using UnityEngine;

public class iv_sq009_skull : MonoBehaviour
{
	public void EventPickup()
	{
		// Idiot proofing for players who don't read the journal before they start plundering...
		if(PlotTable.GetPlotFlag("SQ009_FESTUM", "Accepted") != 0)
		{
	        JournalEngine.AddJournalEntry("SQ009", "ReturnKhargsSkull");
		}
	}
}
