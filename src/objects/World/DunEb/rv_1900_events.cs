using UnityEngine;
using System.Xml.Serialization;

public class rv_1900_events : EventScript
{
	public GameObject zehiraRef;
	
//-----------------------------------------------------------------------------
// EventEnter()
//-----------------------------------------------------------------------------
public override bool EventEnter()
{
	// Zehira has been talked to.
	if (PlotTable.GetPlotFlag("MQ201_Zehira", "Talked") != 0)
	{
		// Destroy Zehira.
		Destroy(zehiraRef);
	}
		
	// Book not started, ygris not spawned.
	if (PlotTable.GetPlotFlag("SQ020_BOOK", "Accepted") == 0)
	{
		// Delete Ygris
		GameObject ygris = Script.GetObject("Ygris");
		Destroy(ygris);		
	}
	
	if (PlotTable.GetPlotFlag("SQ011_FESTUM", "Accepted") != 0)
	{	
		Commoner[] commoners = FindObjectsOfType(typeof(Commoner)) as Commoner[];
		if (commoners != null) {
			for (int i=0; i<commoners.Length; i++) {
				if (commoners[i] != null && commoners[i].race == RacialType.Xerian) {
					DestroyObject(commoners[i].gameObject);
				}
			}
		}
	}
	
	// No active cutscenes, allow object enter
	return true;
}

}
