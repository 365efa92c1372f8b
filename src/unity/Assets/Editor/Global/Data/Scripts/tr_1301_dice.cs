/*
 * On entering while the dice are in inventory, sets the "Trigger - Dice" trigger's activated flag
 * to false. If the "Davorn" companion is found, it sets that companion's interjection to 7 and
 * starts its conversation. Returns true in every case.
 */
using UnityEngine;

public class tr_1301_dice : EventScript
{
	// Triggers Davorn's Call Out for the Dice when PC has dice...
	public override bool EventEnter()
    {
		if (Player.Inventory.ContainsItem("it_ex_dice"))
		{
	        GameObject go = Script.GetObject("Trigger - Dice");
	        if (go != null)
	        {
	            Trigger trig = go.GetComponent(typeof(Trigger)) as Trigger;
	            if (trig != null)
	            {
	                trig.activated = false;
					
					Companion davorn = Script.GetCompanion("Davorn");
					if (davorn != null)
					{
						davorn.InterjectionCurrent = 7;
						Script.StartConversation("Davorn");
					}
	            }
	        }
		}
        
        return true;
    }
}
