using UnityEngine;
using System.Xml.Serialization;

public class rv_2300_events : EventScript
{
//-----------------------------------------------------------------------------
// EventEnter()
//-----------------------------------------------------------------------------
public override bool EventEnter()
{
	// Big Pile of Rocks
	PlotTable.SetPlotFlag("WORLDMAP_ENCOUNTERS", "Neyam", 1);
	
	// No active cutscenes, allow object enter
	return true;
}

}
