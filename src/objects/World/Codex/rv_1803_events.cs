using UnityEngine;
using System.Xml.Serialization;

public class rv_1803_events : EventScript
{
//-----------------------------------------------------------------------------
// EventEnter()
//-----------------------------------------------------------------------------
public override bool EventEnter()
{
	// Change Geezou's idle pose after cure is delivered
	if (PlotTable.GetPlotFlag("SQ002_GEEZOU", "CureDone") != 0)
	{
		Character geezou = Script.GetCharacter("Geezou Patient");
		if (geezou != null) geezou.Animations.IdleAnimationName = "hub18_Un";
		
	}
	
	// Geezou dies if player doesn't care
	if (PlotTable.GetPlotFlag("MQ000_PLAGUE", "Cured") != 0 &&
		PlotTable.GetPlotFlag("SQ002_GEEZOU", "Accepted") != 0 &&
		PlotTable.GetPlotFlag("SQ002_GEEZOU", "Completed") == 0)
	{
		PlotTable.SetPlotFlag("SQ002_GEEZOU", "Failed", 1);
		PlotTable.SetPlotFlag("SQ002_GEEZOU", "Completed", 1);
		PlotTable.SetPlotFlag("SQ002_GEEZOU", "Waiting", 0);
		JournalEngine.AddJournalEntry("SQ002", "GeezousHopeFailed");
		PlotTable.SetBeacon("Geezou", 0);
	}
	
	// Remove Geezou if he's failed
	if (PlotTable.GetPlotFlag("SQ002_GEEZOU", "Failed") != 0)
	{
		Script.DestroyObject("Geezou Patient");
	}

	// Cure delivered, mute plague sound loop.
	if (PlotTable.GetPlotFlag("MQ000_PLAGUE", "Cured") != 0) Script.DestroyObject("Sound - Ambient - Plague");

	// No active cutscenes, allow object enter
	return true;

}

}
