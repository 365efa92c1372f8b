/*
 * Entering this area shows its map pin and marks the Yesheth quest as entered, adding a journal
 * entry. It also removes Yesheth once that quest is complete.
 */
using UnityEngine;
using System.Xml.Serialization;

public class rv_2401_events : EventScript
{
//-----------------------------------------------------------------------------
// EventEnter()
//-----------------------------------------------------------------------------
public override bool EventEnter()
{
	// hide/show map sheets
	Script.ShowMapPin("MP_2400_AR2401", true);

	// Yesheth quest entry/completion
	if (PlotTable.GetPlotFlag("SQ013_YESHETH", "Entered") == 0)
	{
		// Setting the flag here means the journal entry is added only on the first visit.
		PlotTable.SetPlotFlag("SQ013_YESHETH", "Entered", 1);
		JournalEngine.AddJournalEntry("SQ013", "HoratsSecretGrotto");
	}
	
	if (PlotTable.GetPlotFlag("SQ013_YESHETH", "Complete") != 0)
	{
		Script.DestroyObject("Yesheth");
	}

	// No active cutscenes, allow object enter
	return true;
}

}
