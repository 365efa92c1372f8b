using UnityEngine;

// This class provides the logic for a trigger that shows a tutorial window
public class TriggerTutorial : Trigger 
{
	// Screen number from TutorialWindow: (0-3)
	public int screenNumber;
		
	//----------------------------------------------------------------------------
	// Detect collisions
	//	- See if the party should be shown a tutorial
	//----------------------------------------------------------------------------
	public override void OnTriggerEnter(Collider collisionInfo)
	{
		// Prevent multiple calls
		if(activated == true && Settings.Tutorial == true)
		{
			// Is this a party member entering?
			if(Player.IsPlayer(collisionInfo.gameObject))
			{
				// Clean the flag
                activated = false;

				Party.ActionStop(true);
					
				// Clean player's data
				Player.MovementData.ResetJoystick();
				
				// Show tutorial window
				Player.GUI.ShowTutorialWindow(screenNumber, 0f);
			}
		}
	}
	
	//----------------------------------------------------------------------------
	// Detect collisions
	//----------------------------------------------------------------------------
	public override void OnTriggerExit(Collider collisionInfo)
	{
	}
}
