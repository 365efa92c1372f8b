using UnityEngine;
using System.Xml.Serialization;

public class rv_2200N_events : EventScript
{
//-----------------------------------------------------------------------------
// EventEnter()
//-----------------------------------------------------------------------------
public override bool EventEnter()
{
	// hide/show map sheets
	Script.ShowMapPin("MP_2100_AR2200", true);

	// Remove undead enemies when slimed
	if (PlotTable.GetPlotFlag("MQ204_SwampSinkhole", "Destroyed") != 0)
	{
		// Runs on every entry while the flag is set, so undead present in the scene are removed
		// each visit and other races are kept.
		Enemy[] characters = FindObjectsOfType(typeof(Enemy)) as Enemy[];
		if (characters != null) {
			for (int i=0; i<characters.Length; i++) {
				if (characters[i].race == RacialType.Undead)
					DestroyObject(characters[i].gameObject);
			}
		}
	}

	// No active cutscenes, allow object enter
	return true;
}

}
