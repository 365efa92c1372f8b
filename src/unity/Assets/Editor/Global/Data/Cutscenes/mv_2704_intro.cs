using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class mv_2704_intro : Cutscene
{	
	// Cutscene Cameras
	public Camera Camera1e;
	public Camera Camera2;
	public Camera Camera2e;
	
	/// <summary>
	/// Things to do before the cutscene starts.
	/// </summary>
	protected override void PreScene()
	{
		// Daramus is all nervous-like
		CharacterAnimation("Daramus", ConversationAnimationType.SitSlump, true);
		
		// Set Maljiin to the Cutscene Cameo Waypoint...
		Script.JumpToWaypoint("Maljiin", "WP_2704_CUT1_MALJIIN");
		Script.SetVisible("Maljiin", false);
		
		Script.SetVisible("Zehira", false);
		Script.SetVisible("Abbadas", false);
		
		// Teleport PC to view Maljiin making is horrible escape...
		TeleportParty("WP_2704_CUT1");
	}
	
	/// <summary>
	/// Scene to play for cutscene.
	/// </summary>
	protected override IEnumerator Scene()
	{
		PartyResetAnimations();
		
		yield return StartCoroutine(ScreenFadeIn());
		
		// WAY WAY WAY hacky, but no time to check one frame after your RPC-created character spawns 1 frame later
		StartCoroutine(PlayFootstepSounds(true, false, 8.0f));
		StartCoroutine(CharacterMove("Player", "WP_2704_CUT1_PLAYER_END", false));
		
		if (Party.Companion != null) 
			StartCoroutine(CharacterMove(Party.Companion.name, "WP_2704_CUT1_COMPANION_END", false));
		if (Party.Pet != null)
		{
			StartCoroutine(CharacterMove(Party.Pet.name, "WP_2704_CUT1_PET_END", false));
		}
		
		yield return StartCoroutine(CameraMove(Camera1e, CAMERA_SPEED_SLOW));
		
		CameraSwitch(Camera2);
		
		yield return StartCoroutine(CameraMove(Camera2e, CAMERA_SPEED_MEDIUM));
		
		yield return new WaitForSeconds(2.0f);
		
		Stop();
	}
	
	/// <summary>
	/// Things to do after the cutscene has concluded.
	/// </summary>
	protected override void PostScene()
	{
		// Daramus to stop beacon to new characters show as Daramus flips out
		Script.ShowBeacon("Daramus", false);
		
		Companion support = Script.GetCompanion("Zehira");
		if (support != null) { 
			support.Combat = true;
			support.CompanionMode = CompanionModeType.Support;
		}
		
		// Player/Davorn previously paused, need to make animation-less for conversation
		CharacterAnimationStop("Player");
		CharacterAnimationStop("Davorn");
		
		Script.SetVisible("Maljiin", true);
		Script.SetVisible("Zehira", true);
		Script.SetVisible("Abbadas", true);
		
		Script.StartConversation ("Kala");
	}
}
