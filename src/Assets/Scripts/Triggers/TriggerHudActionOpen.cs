using UnityEngine;

// This class uses the HUD system to advertise how to initiate an action
public class TriggerHudActionOpen : TriggerHudAction
{	
	//----------------------------------------------------------------------------
	// Detect collisions
	//	- Fire when anything triggers
	//----------------------------------------------------------------------------
	
	// Send the trigger effect to the HUD/Camera
	protected override void FireTrigger(bool isInsideTrigger)
	{
		if(isInsideTrigger)
		{			
			// Is this a chest..
			if(actionType == HudActionType.UnlockChest || actionType == HudActionType.OpenChest)
			{
				// Get the chest
				Chest myChest = gameObject.transform.parent.gameObject.GetComponent(typeof(Chest)) as Chest;
		
				// Make sure we have one and is in it's default state
				if(myChest != null && (myChest.SceneState == SceneStateType.Default || myChest.SceneState == SceneStateType.Active))
				{
					bool messageSent = false;
				
					// If locked, enable the cursor...
					if (myChest.Locked == true)
					{
						messageSent = Player.HUD.AdvertiseAction(HudActionType.UnlockChest, showDuringCombat, gameObject.transform.parent.gameObject);
						
					}
					else
					// If not locked, change the cursor to a bag
					{
						messageSent = Player.HUD.AdvertiseAction(HudActionType.OpenChest, showDuringCombat, gameObject.transform.parent.gameObject);
					}
					
					if(messageSent)
					{
						DisplayMessage(true);
					}
				}
			}
			
			// Is this a door
			else if(actionType == HudActionType.UnlockDoor || actionType == HudActionType.OpenDoor)
			{
				// Get the door
				Door myDoor = gameObject.transform.parent.gameObject.GetComponent(typeof(Door)) as Door;
		
				// Make sure we have one and is in it's default state
				if(myDoor != null && (myDoor.SceneState == SceneStateType.Default || myDoor.SceneState == SceneStateType.Active))
				{
					bool messageSent = false;
				
					// If locked, enable the cursor...
					if (myDoor.Locked == true)
					{
						messageSent = Player.HUD.AdvertiseAction(HudActionType.UnlockDoor, showDuringCombat, gameObject.transform.parent.gameObject);
					}
					// If not locked, change the cursor to a door
					else
					{
						messageSent = Player.HUD.AdvertiseAction(HudActionType.OpenDoor, showDuringCombat, gameObject.transform.parent.gameObject);
					}
					
					
					if(messageSent)
					{
						DisplayMessage(true);
					}
					
				}
			}
		}
		else
		{
			Player.HUD.AdvertiseAction(HudActionType.None, false, null);
			DisplayMessage(false);
		}	
	}
}
