using UnityEngine;
using System.Xml.Serialization;

public class rv_2200S_events : EventScript
{
//-----------------------------------------------------------------------------
// EventEnter()
//-----------------------------------------------------------------------------
public override bool EventEnter()
{
	// Book not started, Savaras not spawned.
	if (PlotTable.GetPlotFlag("SQ020_BOOK", "Accepted") == 0)
	{
		// Delete Savaras
		GameObject ygris = Script.GetObject("Savaras");
		Destroy(ygris);		
	}

	// No active cutscenes, allow object enter
	return true;
}

}
