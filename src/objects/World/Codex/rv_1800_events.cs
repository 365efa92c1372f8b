using UnityEngine;
using System.Xml.Serialization;

public class rv_1800_events : EventScript
{
   public GameObject spiderBlueprint;
   public GameObject kazBlueprint;
   public GameObject fehdaBlueprint;
   public GameObject klaumBlueprint;
   public GameObject curatorBlueprint;
   
//-----------------------------------------------------------------------------
// EventEnter()
//-----------------------------------------------------------------------------
public override bool EventEnter()
{
	// add codex - Locations:
	CodexEngine.AddCodexEntry("Locations", "GlorysWard");

	//Unlock exit after Chapter 2 completion
	if (PlotTable.GetPlotFlag("MQ000_CHAPTER2", "End") != 0)
	{
		Script.SetLocked("Exit - 1802", false);
	}	
	
	// Destroy the kid once the vacant trap has been entered.
	if (PlotTable.GetPlotFlag("SIDESIT_VACANTTRAP", "Entered") != 0)
		Script.DestroyObject("Kid 1800");
	
	// Create the Spider and set flag when player reaches Glory Wall. 
	
	if	(PlotTable.GetPlotFlag("MQ301_SPIDER", "Note") != 0 && 
		 PlotTable.GetPlotFlag("MQ301_SPIDER", "Spawned") == 0)
	{
	    PlotTable.SetPlotFlag("MQ301_SPIDER", "Spawned", 1); // prevent spawning more than once
	    Script.CreateObject(spiderBlueprint, "WP_1800_SPIDER");
	}
	
	if (PlotTable.GetPlotFlag("MQ301_KARANAK", "Deal") != 0 && PlotTable.GetPlotFlag("MQ301_KAZ", "Arch") == 0) {
		 PlotTable.SetPlotFlag("MQ301_KAZ", "Arch", 1);
		 Script.DestroyObject("The Spider");
		 Script.CreateObject(kazBlueprint, "WP_1800_KAZ");
	}
	
	// Close the exit to the Spider's area after grabbing Sibana's head
	if (PlotTable.GetPlotFlag("MQ301_SPIDER", "Complete") != 0) {
	   	Script.SetActive("Exit - 1801", false);
	}
	
	// Resume Geezou's Hope
	if (PlotTable.GetPlotFlag("SQ002_GEEZOU", "Waiting") != 0)
	{
	    PlotTable.SetPlotFlag("SQ002_GEEZOU", "Waiting", 0);
	    PlotTable.SetPlotFlag("SQ002_GEEZOU", "CureDone", 1);
		PlotTable.SetBeacon("Geezou", 1);
	}
	
	// Hide beacon after cure is delivered
	if (PlotTable.GetPlotFlag("MQ000_PLAGUE", "Cured") != 0) Script.ShowBeacon("Geezou", false);
	
	// Remove obstructing watchmen if Scorpion quest is resolved.
	if	(PlotTable.GetPlotFlag("SQ006_SCORPION", "Persuaded") != 0 && 
		 PlotTable.GetPlotFlag("SQ006_SCORPION", "WatchmanLeft") == 0)
	{
 		PlotTable.SetPlotFlag("SQ006_SCORPION", "WatchmanLeft", 1);
		Script.DestroyObject("Watchman, Scorpion Outside");
	}
	
	if (PlotTable.GetPlotFlag("MQ000_CHAPTER1", "End") != 0 && PlotTable.GetPlotFlag("SQ018_FEHDA", "Completed") == 0)
	{
		Script.CreateObject(fehdaBlueprint, "WP_1800_FEHDA");
	}
	
	if (PlotTable.GetPlotFlag("MQ000_CHAPTER2", "End") != 0 && PlotTable.GetPlotFlag("SQ015_KLAUM", "Completed") == 0)
	{
		Script.CreateObject(klaumBlueprint, "WP_1800_KLAUM");
	}
	
	if (!Player.Inventory.ContainsItem("it_ex_dice")) Script.DestroyObject("Gambler 1800");

	// Remove the arch clue unless it is the current clue
	if (PlotTable.GetPlotFlag("SQ021_CLUES", "Two") != 1 || PlotTable.GetPlotFlag("SQ021_CLUES", "Three") == 1) Script.DestroyObject("Clue - Arch");

	// Scorpion subdued and rewarded, watchman talks
	if	(PlotTable.GetPlotFlag("SQ006_SCORPION", "Subdued") != 0 && PlotTable.GetPlotFlag("SQ006_SCORPION", "Rewarded") != 0 && PlotTable.GetPlotFlag("SQ006_SCORPION", "WatchmanLeft") == 0)
	{
		PlotTable.SetPlotFlag("SQ006_SCORPION", "WatchmanLeft", 1);
		Script.StartConversationFade("Watchman, Scorpion Outside");
		return false; // abort current object enter events
	}
	// Remove obstructing watchmen if Scorpion quest is resolved.
	if	(PlotTable.GetPlotFlag("SQ006_SCORPION", "Persuaded") != 0 && 
		PlotTable.GetPlotFlag("SQ006_SCORPION", "Rewarded") != 0)
	{
		Script.DestroyObject("Watchman, Scorpion Outside");
	}		 
    
    if (PlotTable.GetPlotFlag("MQ301_SPIDER", "KillSibana") != 0 && PlotTable.GetPlotFlag("MQ301_KAZ", "Sewers") == 0) {
		PlotTable.SetPlotFlag("MQ301_KAZ", "Sewers", 1);
    	Script.CutscenePlay("Cutscene - Kaz");
    	return false;
    }
	
//-----------------------------------------------------------------------------
// Cutscenes next!
//-----------------------------------------------------------------------------
	// Karanak is in one of the Spider's negotiation moods
	if	(PlotTable.GetPlotFlag("MQ301_KARANAK", "CompanionTalked") == 0 && Party.Companion != null)
	{
		if (PlotTable.GetPlotFlag("MQ301_KARANAK", "Deal") != 0)
		{
 			Party.Companion.InterjectionCurrent = 98;
			PlotTable.SetPlotFlag("MQ301_KARANAK", "CompanionTalked", 1);			
			Script.CutscenePlay("Cutscene - Karanak");	
			return false; // abort current object enter events	
		}
		if (PlotTable.GetPlotFlag("MQ301_KARANAK", "Fight") != 0)
		{
 			Party.Companion.InterjectionCurrent = 99;
			PlotTable.SetPlotFlag("MQ301_KARANAK", "CompanionTalked", 1);			
			Script.CutscenePlay("Cutscene - Karanak");	
			return false; // abort current object enter events	
		}
	}

	// Shafa's quest to meet Pharatos
	if (PlotTable.GetPlotFlag("SQ004_SHAFA", "Accepted") != 0 && PlotTable.GetPlotFlag("SQ004_CURATOR", "Spawned") == 0)
	{
		// Prevent the cutscene from triggering again
		PlotTable.SetPlotFlag("SQ004_CURATOR", "Spawned", 1);	
						
		// Play the curator cutscene
		Script.CutscenePlay("Cutscene - Curator");
		return false; // abort current object enter events
	}

	// No active cutscenes, allow object enter
	return true;
}
}
