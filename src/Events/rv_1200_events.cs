/*
 * Entry setup for a map that hosts two kill-all encounters, each watched by a coroutine that polls
 * every two seconds. EventEnter removes Davorn once MQ102 has started, reveals him once the
 * fanatics are dead, and triggers the scorpion ambush cutscene once. While assassins attack, it
 * hides both map exits and starts the assassin watcher. When every named enemy is gone and the
 * player can talk, each watcher updates plot flags, opens a conversation and exits.
 */
using UnityEngine;
using System.Collections;


public class rv_1200_events : EventScript
{
    public GameObject davornRef;
    
    public override bool EventEnter() 
    {
        // Only the scorpion ambush clears this, so entry returns false on exactly the entry that
        // plays that cutscene.
        bool showMap = true;
    
        // plot cleanup and map setup
        if (PlotTable.GetPlotFlag("MQ102", "Started") != 0)
        {
            Object.Destroy(davornRef);
        }
        
        if (PlotTable.GetPlotFlag("NPC_NAJAM", "KilledFanatics") == 0)
        {
            StartCoroutine(HeartbeatNajamConvo());
        }
        
        // Re-applies the Davorn reveal that HeartbeatNajamConvo performs, for entries after the
        // fanatics were already killed.
        if (PlotTable.GetPlotFlag("MQ102", "Started") == 0 &&
            PlotTable.GetPlotFlag("NPC_NAJAM", "KilledFanatics") == 1)
        {
            Script.ShowBeacon("Davorn", true);
        
            Script.SetActive("Davorn", true);
            Script.SetVisible("Davorn", true);
            Script.SetCombatMode("Davorn", true);
        }
        
        if (PlotTable.GetPlotFlag("SQ006_SCORPION", "WatchmanLeft") != 0 &&
            PlotTable.GetPlotFlag("SQ006_SCORPION", "Ambush") == 0)
        {
            // Ambush is set to 1 before the cutscene so that it plays only once.
            PlotTable.SetPlotFlag("SQ006_SCORPION", "Ambush", 1);
            
            Script.CutscenePlay("Cutscene - Scorpion");
            showMap = false;
        }
        
        if (PlotTable.GetPlotFlag("SQ006_SCORPION", "AssassinsAttacking") != 0)
        {
            Script.SetActive("Exit - Map1", false);
            Script.SetActive("Exit - Map2", false);
            
            HeartbeatAssassins();
        }
        
        if (PlotTable.GetPlotFlag("SQ021_CLUES", "Four") != 1 ||
            PlotTable.GetPlotFlag("SQ021_CLUES", "Five") == 1)
        {
            Script.DestroyObject("Clue - Building");
        }
        
        return showMap;
    }
    
    // HeartbeatAssassins is controlled by the scorpion cutscene and
    // handles the combat encounter that happens at this location
    public void HeartbeatAssassins()
    {        
        StartCoroutine(ScorpionConvo());
    }
    
    private IEnumerator ScorpionConvo()
    {
        while (true)
        {
            yield return new WaitForSeconds(2.0f);
            
            if (Script.PlayerCanTalk())
            {
                GameObject l = Script.GetObject("Assassin Leader");
                GameObject a1 = Script.GetObject("Assassin 1");
                GameObject a2 = Script.GetObject("Assassin 2");

                // All three named assassins must be missing; a single survivor keeps the exits
                // hidden and the loop polling.
                if (l == null && a1 == null && a2 == null)
                {
                    //show the exits
                    Script.SetActive("Exit - Map1", true);
                    Script.SetActive("Exit - Map2", true);
                    
                    //set all to dead
                    PlotTable.SetPlotFlag("SQ006_SCORPION", "AssassinsAttacking", 0);
                    PlotTable.SetPlotFlag("SQ006_SCORPION", "AssassinsDead", 1);
                    
                    Script.StartConversation("The Scorpion");
                    break;
                }
            }
        }
    }
    
    private IEnumerator HeartbeatNajamConvo()
    {
        while (true)
        {
            yield return new WaitForSeconds(2.0f);
            
            if (Script.PlayerCanTalk())
            {
                GameObject fa1 = Script.GetObject("Fanatic 1");
                GameObject fa2a = Script.GetObject("Fanatic 2a");
                GameObject fa2b = Script.GetObject("Fanatic 2b");

                if (fa1 == null && fa2a == null && fa2b == null)
                {
                    // Setting the flag keeps later entries from starting this watcher again and
                    // lets EventEnter re-reveal Davorn.
                    PlotTable.SetPlotFlag("NPC_NAJAM", "KilledFanatics", 1);
                    
                    Script.ShowBeacon("Davorn", true);
                
                    Script.SetActive("Davorn", true);
                    Script.SetVisible("Davorn", true);
                    Script.SetCombatMode("Davorn", true);
                    
                    Conversation convo = (Conversation)GetComponent(typeof(Conversation));
                    
                    Script.StartConversation("Bellissary Lieutenant Najam", convo);
                    
                    break;
                }
            }
        }
    }
}
