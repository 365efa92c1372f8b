using UnityEngine;
using System.Xml.Serialization;

public class rv_1901_events : EventScript
{
//-----------------------------------------------------------------------------
// EventEnter()
//-----------------------------------------------------------------------------
public override bool EventEnter()
{
	if (PlotTable.GetPlotFlag("SQ011_FESTUM", "Accepted") == 0)
	{
		// Destroy all enemies in level (child spiders)
		Enemy[] characters = FindObjectsOfType(typeof(Enemy)) as Enemy[];
		if (characters != null) {
			for (int i=0; i<characters.Length; i++) {
				if (characters[i] != null) {
					DestroyObject(characters[i].gameObject);
				}
			}
		}
		
		// Destroy Elder
		Script.DestroyObject("Xerian Elder");
		
		// Destroy Elder conversation
		Script.DestroyObject("Xerian Elder Conversation");
		
		// Kill ambient spider sounds
		GameObject sound = Script.GetObject("Sound - Ambient - Spiders");
		
		if (sound != null) Destroy(sound);
	} else
	{
		Script.SetCorpse("Xerian Elder");
	}
	
	// No active cutscenes, allow object enter
	return true;
}

}
