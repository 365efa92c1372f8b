/*
 * On entering while the magistone is in inventory, sets the "Trigger - Magistone" trigger's
 * activated flag to false. If the "Abbadas" companion is found, it sets that companion's
 * interjection to 8 and starts its conversation. Returns true whether or not any of this happened.
 */
using UnityEngine;

public class tr_1301_magistone : EventScript
{
	// Triggers Abbadas' Call Out for the Magistone when player has it.
	public override bool EventEnter()
    {
		if (Player.Inventory.ContainsItem("it_ex_magistone"))
		{
	        GameObject go = Script.GetObject("Trigger - Magistone");
	        if (go != null)
	        {
	            Trigger trig = go.GetComponent(typeof(Trigger)) as Trigger;
	            if (trig != null)
	            {
	                trig.activated = false;
					
					Companion abbadas = Script.GetCompanion("Abbadas");
					if (abbadas != null)
					{
						abbadas.InterjectionCurrent = 8;
						Script.StartConversation("Abbadas");
					}
	            }
	        }
		}
        
        return true;
    }
}
