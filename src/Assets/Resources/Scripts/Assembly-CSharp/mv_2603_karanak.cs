using UnityEngine;
using System.Collections;

//
// Karanak Moon Ceremony Gathering (Cutscene 1)
//
public class mv_2603_karanak : Cutscene
{
	// Cameras
	public Camera Camera2 = null;
	public Camera Camera2e = null;

	protected override void PreScene()
	{
		// Force player start position
		Script.JumpToWaypoint("Player", "WP_2603_CUT1_PLAYER_START");
		if (Party.Companion != null)
		{
			Script.JumpToWaypoint(Party.Companion.name, "WP_2603_CUT1_COMPANION_START");
		}
		if (Party.Pet != null)
		{
			Script.JumpToWaypoint(Party.Pet.name, "WP_2603_CUT1_PET_START");
		}
	}
	
	protected override IEnumerator Scene()
	{
		// Reset party
		PartyResetAnimations();
			
		// Fade in
		yield return StartCoroutine(ScreenFadeIn());
		
		// Karanak is impatient (start the animation now in case he is crammed in crowd)
		CharacterAnimation("Karanak", ConversationAnimationType.ArmsCrossed, true);
		
		// Move companion and pet at the same time, player last
		StartCoroutine(PlayFootstepSounds(true, false, 5f));
		
		if(Party.Companion != null)
		{
			StartCoroutine(CharacterMove(Party.Companion.name, "WP_2603_CUT1_COMPANION", false));
		}
		if(Party.Pet != null)
		{
			StartCoroutine(CharacterMove(Party.Pet.name, "WP_2603_CUT1_PET", false));
		}
		StartCoroutine(CharacterMove("Player", "WP_2603_CUT1_PLAYER", false));
		
		// Pause
		yield return new WaitForSeconds(3f);

		// Camera
		CameraSwitch(Camera2);
		yield return StartCoroutine(CameraMove(Camera2e, CAMERA_SPEED_MEDIUM));

		// Pause
		yield return new WaitForSeconds(2f);

		// Stop Scene
		Stop();		
	}
	
	protected override void PostScene()
	{
		// Stop an animation for the conversation
		CharacterAnimationStop("Karanak");
		
		// Force players to destination waypoints after walking
		TeleportParty("WP_2603_CUT1");
		
		// Start conversation
		Script.StartConversation("Karanak");
	}
}
