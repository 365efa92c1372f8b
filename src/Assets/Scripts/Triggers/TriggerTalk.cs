using UnityEngine;
using System.Collections;

// This class provides the logic for a trigger that starts a conversation
public class TriggerTalk : Trigger 
{
	// Speaker for the conversation
	public GameObject speaker;
		
	// The speaker's animation
	public ConversationAnimationType speakerAnimation;
		
	//----------------------------------------------------------------------------
	// Detect collisions
	//	- See if the party start a conversation
	//----------------------------------------------------------------------------
	public override void OnTriggerEnter(Collider collisionInfo)
	{
		// Prevent multiple calls
		if(activated == true)
		{
			// Is this a party member entering?
			if(Player.IsPlayer(collisionInfo.gameObject))
			{
				// Clean the flag
                activated = false;
				
				// Have a speaker?
				if(IsConversationPossible())
				{
					// Pause game
					Game.Paused = true;
						
					// Stop party from moving...
					Party.ActionStop(true);
					
					// Clean player's data
					Player.MovementData.ResetJoystick();
						
					// Turn other Speaker
					if(speakerAnimation != ConversationAnimationType.None)
					{
						// Turn towards each other
						Character temp = speaker.GetComponent(typeof(Character)) as Character;
						if(temp != null)
						{
							StartCoroutine(temp.TurnTowards(Player.Character.transform.position, Constants.ROTATION_SPEED_SLOW));
							temp.Animations.PlayConversationAnimation(speakerAnimation, false);
						}
					}
										
					// Turn player
					StartCoroutine(Player.Character.TurnTowards(speaker.transform.position, Constants.ROTATION_SPEED_SLOW));
									
					// Raise camera
					StartCoroutine(FocusCameraOnSpeaker());	
				}
			}
		}
	}
	
	//----------------------------------------------------------------------------
	// Detect collisions
	//----------------------------------------------------------------------------
	public override void OnTriggerExit(Collider collisionInfo)
	{
	}
	
	//----------------------------------------------------------------------------
	// Check to see if this is a valid conversation...
	//----------------------------------------------------------------------------
	private bool IsConversationPossible()
	{
		// Make sure there is an NPC
		if(speaker == null)
			return false;
		
		// Make sure speaker is a Character
		Character character = speaker.GetComponent(typeof(Character)) as Character;
		if(character == null)
			return false;
		
		// Don't talk to hostile characters...	
		if(character.Hostile)
			return false;
		
		// Don't talk to dead characters...
		if(!character.Alive)
			return false;
		
		return true;
	}
	
	//----------------------------------------------------------------------------
	// Focus on speaker
	//----------------------------------------------------------------------------
	private IEnumerator FocusCameraOnSpeaker()
	{
		// Rotate camera
		yield return StartCoroutine(Player.Camera1.TurnTowards(speaker.transform.position));
		
		// Delay...
		yield return new WaitForSeconds(1f);
		
		// Get the conversation object
		Conversation convo = GetComponent(typeof(Conversation)) as Conversation;
						
		// Start Conversation
		Player.Character.StartConversation(speaker, convo, false);				
	}
}
