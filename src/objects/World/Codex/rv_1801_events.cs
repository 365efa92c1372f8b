using UnityEngine;
using System.Xml.Serialization;

public class rv_1801_events : EventScript
{
	public Placeable spiderCorpse;
	
//-----------------------------------------------------------------------------
// EventEnter()
//-----------------------------------------------------------------------------
public override bool EventEnter()
{
	// Prevent Spider from going back in combat
	if (PlotTable.GetPlotFlag("MQ301_KARANAK", "Deal") != 0)
	{
		Character spider = Script.GetCharacter("The Spider");
		if (spider != null) {
			spider.Animations.IdleAnimationName = "hub12_Un";
		}
	}
	
	// Turn the Spider into a corpse once Sibana's head is taken
	if (Script.PlayerHasItem("it_qu_mq301_sibanahead"))
	{
		Script.DestroyObject("Kaz");
		Script.JumpToWaypoint("The Spider", "WP_1801_SPIDER_CORPSE");
		Script.SetCorpse("The Spider");
		
		spiderCorpse.gameObject.SetActive(true);
		spiderCorpse.SceneState = SceneStateType.Active;
		
		Beacon beacon = spiderCorpse.GetComponent(typeof(Beacon)) as Beacon;
		
		if (beacon != null) beacon.Show(true);
	}
	
	// No active cutscenes, allow object enter
	return true;

}

}
