/*
 * Once the hive sinkhole is destroyed, every Xerian enemy present when the area is entered is made
 * non-hostile. Other races keep their hostility, and entry is always allowed.
 */
using UnityEngine;
using System.Xml.Serialization;

public class rv_2001_events : EventScript
{
//-----------------------------------------------------------------------------
// EventEnter()
//-----------------------------------------------------------------------------
public override bool EventEnter()
{
	// Hive Assimulation complete, make Xerians non-hostile
	if (PlotTable.GetPlotFlag("MQ203_HiveSinkhole", "Destroyed") != 0)
	{
		UnityEngine.Object[] characters = FindObjectsOfType(typeof(Enemy));
		if (characters != null) {
			for (int i=0; i<characters.Length; i++) {
				// The cast yields null for any result that is not an Enemy, and the check below
				// skips it.
				Enemy enemy = characters[i] as Enemy;
				if (enemy != null && enemy.race == RacialType.Xerian) {
					enemy.Hostile = false;
				}
			}
		}
	}

	// No active cutscenes, allow object enter
	return true;
}

}
