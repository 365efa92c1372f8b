using UnityEngine;
using System.Xml.Serialization;

public class rv_2602_events : EventScript
{
//-----------------------------------------------------------------------------
// EventEnter()
//-----------------------------------------------------------------------------
public override bool EventEnter()
{
	// Alarm raised, make all enemies hostile
	if (PlotTable.GetPlotFlag("MQ301_ALARM", "Raised") != 0)
	{
		Enemy[] characters = FindObjectsOfType(typeof(Enemy)) as Enemy[];
		if (characters != null) {
			for (int i=0; i<characters.Length; i++) {
				characters[i].Hostile = true;
			}
		}
	}
	

	// No active cutscenes, allow object enter
	return true;
}

}
