using UnityEngine;
using System.Collections;

// This class provides the logic for a trigger that reveals a hidden secret
public class TriggerSecret : Trigger 
{
	// Game object to show (if not contained in a child of the parent)
	public GameObject secretObject;
	
	// HUD Message to show
	public string message;
	
	// Sound to play
	public AudioClip sound;
	
	// Skill Check Difficulty
	public int difficulty = 5;
	
	// Bonus to detection - static variable to received external events
	private static int bonus = 0;
	public static int Bonus
	{
		get {	return bonus; }
		set { bonus = value; }	
	}
	
	//----------------------------------------------------------------------------
	// Init object in starting condition
	//	- Call base class to set shared parameters
	//----------------------------------------------------------------------------
	public override void Awake()
	{		
		// Set shared parameters
		base.Awake();			
		
		// Already found, show the secret
		if (!activated)
		{
			RevealSecret();
		}
	}
	
	//----------------------------------------------------------------------------
	// Show/Hide the beacon guidance system below the mission text
	//----------------------------------------------------------------------------
	public void Start()
	{
		Beacon beacon = gameObject.transform.root.gameObject.GetComponent(typeof(Beacon)) as Beacon;
		if(beacon)
			beacon.Show(!activated);
	}
	
	//----------------------------------------------------------------------------
	// Detect collisions
	//	- See if the party spots the secret
	//----------------------------------------------------------------------------
	public override void OnTriggerEnter(Collider collisionInfo)
	{
		// Prevent multiple calls
		if(activated == true)
		{
			// Is this a party member entering?
			if(Player.IsPlayer(collisionInfo.gameObject))
			{
				// Skill Could Be Too High...
				if(Player.Character.GetAbility(AbilityType.Perception) + bonus >= difficulty)
				{
					if(Party.Companion != null)
					{
						DetectSecret(ShoutType.PlayerSpot);
					}
					else
					{
						DetectSecret(ShoutType.None);
					}	
				}
				else
				// Or too low, then check to see if the companion spots it
				{
					if(Party.Companion != null)
					{
						if(Party.Companion.GetAbility(AbilityType.Perception) >= difficulty)
						{
							DetectSecret(ShoutType.Spot);	
						}
					}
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
	// Found a secret...
	//----------------------------------------------------------------------------
	private void DetectSecret(ShoutType shout)
	{
		// Update flag
		activated = false;
		
		// Update: tracking stat
		Stats.PegSecret();
		
		// Reveal secret
		RevealSecret();
		
		// Show message
		Player.HUD.DisplayMessage(message, sound, HudMessageType.Important);
				
		// Award XP
		Player.Character.ApplyExperiencePoints(Constants.XP_SECRET_FOUND);
		
		// Raise event
		if(Events)
			Events.EventPerceive();

		// Play Reaction Shout after a second has passed, to alow the message to clsoe
		if(shout != ShoutType.None)
		{
			StartCoroutine(ShoutSecret(shout));
		}
	}
	
	//----------------------------------------------------------------------------
	// Find hidden game objects, and unhide them...
	//----------------------------------------------------------------------------
	private void RevealSecret()
	{
		// Find parent
		for(int i = 0; i < transform.root.childCount; i++)
		{
			// Activate child object so it can be rendered...
			transform.root.GetChild(i).gameObject.SetActive(true);	
		}
		
		// Unhide extenral object, if need be, as well
		if(secretObject != null)
		{					
			// Activate child object so it can be rendered...
			secretObject.gameObject.SetActive(true);
		}
	}
	
	//----------------------------------------------------------------------------
	// Delay a short period, to allow the message to show, before playing company
	// reaction
	//----------------------------------------------------------------------------
	private IEnumerator ShoutSecret(ShoutType shout)
	{
		// Delay a second
		yield return new WaitForSeconds(.75f);
		
		// Play reaction
		if(Party.Companion != null)
		{
			Party.Companion.ActionShout(shout);
		}
	}
}
