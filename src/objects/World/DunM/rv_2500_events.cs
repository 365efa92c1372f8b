using UnityEngine;
using System.Xml.Serialization;

public class rv_2500_events : EventScript
{
//-----------------------------------------------------------------------------
// EventEnter()
//-----------------------------------------------------------------------------
public override bool EventEnter()
{
	// hide/show map sheets
	Script.ShowMapPin("MP_2400_AR2500", true);
	
	// make sure map sheet updates happen here, when auto map isn't an option.
	Player.Map.SetSheetUpdated(0, false);
	
	// No active cutscenes, allow object enter
	return true;
}

}
