using UnityEngine;
using System.Xml.Serialization;

public class rv_1802_events : EventScript
{
//-----------------------------------------------------------------------------
// EventEnter()
//-----------------------------------------------------------------------------
public override bool EventEnter()
{
	// add codex - Locations:
	CodexEngine.AddCodexEntry("Locations", "TheSewers");

	// open door to Sibana once the Spider asked to kill her
	if (PlotTable.GetPlotFlag("MQ301_SPIDER", "KillSibana") != 0)
	{
		// Unlock the door.
		Script.SetLocked("Door - Sibana", false);
	}

	// No active cutscenes, allow object enter
	return true;

}

}
