/*
 * Entry setup for the plaza map, driven entirely by plot flags read on each entry. It records
 * codex entries, removes objects whose plot steps are done, spawns Dara and Caspar when their
 * quests call for it, and steps the MQ102_PURCELL AtPlaza flag from 0 through 1 to 2. Entry
 * returns false when it starts the Ashe cutscene or the Dara conversation, otherwise true.
 */
using UnityEngine;


public class rv_1100_events : EventScript 
{
    public GameObject asheCorpse;
    
    public GameObject davornInstance;
    
    public GameObject daraBlueprint;
    
    public GameObject casparBlueprint;
    
    public override bool EventEnter() 
    {    
        // map setup
        CodexEngine.AddCodexEntry("Locations", "EmperorsPlaza");
        CodexEngine.AddCodexEntry("Characters", "EmperorDaramus");
        CodexEngine.AddCodexEntry("Groups", "Bellissaries");
        CodexEngine.AddCodexEntry("Locations", "EmperialPalace");
        
        // The map exit stays disabled until the AR1100 map point is visible.
        if (!Player.Map.GetIsMapPointVisible("AR1100"))
        {   
            Script.SetActive("Exit - Map", false);
        }
        
        // cleanup if lieutenant is gone
        if (PlotTable.GetPlotFlag("MQ101_LIEUTENANT", "Rescued") != 0)
        {
            Script.DestroyObject("Bellissary Lieutenant Najam");
        }
        
        // plot battle states and cutscenes
        if (PlotTable.GetPlotFlag("MQ102_PURCELL", "DiplomatsKilled") != 0 &&
            PlotTable.GetPlotFlag("MQ102_PURCELL", "AtPlaza") == 0)
        {
            PlotTable.SetPlotFlag("MQ102_PURCELL", "AtPlaza", 1);
        }
        
        // The statue clue survives only when clue One is exactly 1 and clue Two is not 1.
        if (PlotTable.GetPlotFlag("SQ021_CLUES", "One") != 1 ||
            PlotTable.GetPlotFlag("SQ021_CLUES", "Two") == 1)
        {
            Script.DestroyObject("Clue - Statue");
        }
        
        if (PlotTable.GetPlotFlag("MQ102_PURCELL", "DiplomatsKilled") > 0 &&
            PlotTable.GetPlotFlag("SQ001_DARA", "Completed") == 0)
        {
            Script.CreateObject(daraBlueprint, "WP_1100_DARA");
        }
        
        // Runs after the 0-to-1 promotion above, so Davorn is kept on the entry that first sets
        // AtPlaza to 1. Values of 0, or above 2, remove him.
        if (PlotTable.GetPlotFlag("MQ102_PURCELL", "AtPlaza") == 0 ||
            PlotTable.GetPlotFlag("MQ102_PURCELL", "AtPlaza") > 2)
        {
            Object.Destroy(davornInstance);
        }
        
        if (PlotTable.GetPlotFlag("MQ102_PURCELL", "AtPlaza") == 1 ||
            PlotTable.GetPlotFlag("MQ102_PURCELL", "AtPlaza") == 2)
        {
            Script.SetActive("Exit - Map", false);
            
            asheCorpse.SetActive(true);
        }
        
        // State 1 plays the Ashe cutscene once and advances to 2. Because of the else, the Caspar
        // scene can only start on an entry where AtPlaza is not 1.
        if (PlotTable.GetPlotFlag("MQ102_PURCELL", "AtPlaza") == 1)
        {
            PlotTable.SetPlotFlag("MQ102_PURCELL", "AtPlaza", 2);

            Script.CutscenePlay("Cutscene - Ashe");
            
            return false;
        }
        else if (PlotTable.GetPlotFlag("SQ001_DARA", "Accepted") == 1 &&
                 PlotTable.GetPlotFlag("SQ001_DARA", "Completed") == 0 &&
                 PlotTable.GetPlotFlag("SQ001_DARA", "Caspar") == 1)
        {
            Script.CreateObject(casparBlueprint, "WP_1100_DARA_CASPAR");
            
            // move party into a circle around the npcs
            if (Party.Companion != null)
            {
                Script.JumpToWaypoint(Party.Companion.name, "WP_1100_DARA_COMPANION");
            }
            
            if (Party.Pet != null)
            {
                Script.JumpToWaypoint(Party.Pet.name, "WP_1100_DARA_PET");
            }
            
            Script.JumpToWaypoint("Player", "WP_1100_DARA_PLAYER");
            
            Script.StartConversationFade("Dara");
            return false;
        }
        
        return true; 
    }
}
