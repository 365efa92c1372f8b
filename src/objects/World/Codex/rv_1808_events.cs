/*
 * Once the plague is cured, entering this area replaces Ramzzir and the ambient customer with an
 * angry client, and it always allows entry.
 */
using UnityEngine;
using System.Xml.Serialization;

public class rv_1808_events : EventScript
{
 public GameObject angryClientBlueprint;
//-----------------------------------------------------------------------------
// EventEnter()
//-----------------------------------------------------------------------------
public override bool EventEnter()
{
	// Any nonzero value of the Cured flag counts as cured.
	if (PlotTable.GetPlotFlag("MQ000_PLAGUE", "Cured") != 0)
	{
		Script.DestroyObject("Ramzzir");
		Script.CreateObject(angryClientBlueprint, "WP_1808_ANGRY_CLIENT");
		Script.DestroyObject("Ambient Customer 1808");
	}

	// No active cutscenes, allow object enter
	return true;
	

}

}
