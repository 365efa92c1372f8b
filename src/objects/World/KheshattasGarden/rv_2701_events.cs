using UnityEngine;
using System.Xml.Serialization;

public class rv_2701_events : EventScript
{
//-----------------------------------------------------------------------------
// EventEnter()
//-----------------------------------------------------------------------------
public override bool EventEnter()
{
	// Give player iap items - safety for dun items.
	GameObject chest = Script.GetObject("Chest - IAP");
	if (chest != null)
	{
		Inventory inv = chest.GetComponent(typeof(Inventory)) as Inventory;
		LicenseEngine.DeliverAllProducts(inv);
	}
	
	// Omag captured
	if (PlotTable.GetPlotFlag("MQ302_OMAG", "TiedUp") != 0)
	{
		Character omag = Script.GetCharacter("Omag");
		if (omag != null) omag.Animations.IdleAnimationName = "hub19_Un";
	}
	
	// Omag Bodied
	if (PlotTable.GetPlotFlag("MQ302_OMAG", "Dead") != 0)
	{
		Character omag = Script.GetCharacter("Omag");
		if (omag != null) omag.Animations.IdleAnimationName = "hub20_Un";
	}

	// No active cutscenes, allow object enter
	return true;
}

}
