using UnityEngine;
using System.Xml.Serialization;

public class rv_2000_events : EventScript
{
public GameObject sandmawTrigger;
public GameObject sandmaw;
//-----------------------------------------------------------------------------
// EventEnter()
//-----------------------------------------------------------------------------
public override bool EventEnter()
{
	// Destroy Xerian Guard(s) when Hive Dissolution is complete
	if (PlotTable.GetPlotFlag("MQ203_HiveSinkhole", "Destroyed") != 0)
	{
		Script.DestroyObject("Xerian Guard");
	}
	
	// Jardwim Behemouth - cleanup quest not started
	if (PlotTable.GetPlotFlag("SQ017_JARDWIM", "Accepted") == 0)
	{
		Destroy(sandmawTrigger);
		Destroy(sandmaw);
	}
	
	// No active cutscenes, allow object enter
	return true;
}

}
