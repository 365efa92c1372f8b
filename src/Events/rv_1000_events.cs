/*
 * Entry script that watches for the plague victims while the KilledPlaguedSlaves flag is 0, then
 * starts the Mathis conversation once they are gone.
 */
using UnityEngine;
using System.Collections;


public class rv_1000_events : EventScript 
{
    public override bool EventEnter() 
    {    
        // wait for the plague victims to be killed
        if (PlotTable.GetPlotFlag("MQ101_MATHIS", "KilledPlaguedSlaves") == 0)
        {
            StartCoroutine(PlagueVictimConvo());
        }
        
        return true; 
    }
    
    private IEnumerator PlagueVictimConvo()
    {
        while (true)
        {
            // Polls once per second; the check is deferred while PlayerCanTalk returns false.
            yield return new WaitForSeconds(1.0f);
            
            if (Script.PlayerCanTalk())
            {
                GameObject go = Script.GetObject("Plague Victim");
                
                if (go == null)
                {
                    // Setting the flag first keeps later entries from restarting this watcher.
                    PlotTable.SetPlotFlag("MQ101_MATHIS", "KilledPlaguedSlaves", 1);
                
                    CodexEngine.AddCodexEntry("History", "AyasWrath");
                    
                    Conversation convo = (Conversation)GetComponent(typeof(Conversation));
                    
                    Script.StartConversation("Mathis", convo);
                    
                    break;
                }
            }
        }
    }
}
