using UnityEngine;

public class iv_ex_magistone : MonoBehaviour
{
	// For some reason, the Magistone journal entry isn't appearing, so I'm setting a plot flag to give it.
	public void EventPickup()
	{
		if (PlotTable.GetPlotFlag("SQ021_CLUES", "Zero") == 0)
		{
			PlotTable.SetPlotFlag("SQ021_CLUES", "Zero", 1);
			JournalEngine.AddJournalEntry("SQ021", "RiddleOfTheRing");
		}
	}
}
