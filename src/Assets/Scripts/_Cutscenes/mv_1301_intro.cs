/*
 * Plays a door sound, a confused reaction from Abbadas and a camera move. PostScene unlocks codex
 * entries, reveals map points, moves the player to the map arrival waypoint and starts Abbadas
 * talking.
 */
using System;
using System.Collections;
using UnityEngine;

public class mv_1301_intro : Cutscene
{
	public Camera		Camera2;
	public AudioClip	doorOpenSound;

	protected override void PreScene()
	{
		Script.JumpToWaypoint("Player", "WP_1301_CUT1_PLAYER");
	}
	
	protected override IEnumerator Scene()
	{
		yield return StartCoroutine(ScreenFadeIn());

		// This sound goes through the HUD rather than the cutscene's own PlaySound.
		Player.HUD.PlaySound(doorOpenSound);
		yield return new WaitForSeconds(1.0f);

		CharacterAnimation("Abbadas", ConversationAnimationType.Confused);
		// The footsteps are not awaited, so they play over the camera move.
		StartCoroutine(PlayFootstepSounds(true, false, 4.0f));
		yield return StartCoroutine(CameraMove(Camera2, CAMERA_SPEED_MEDIUM));
		yield return new WaitForSeconds(1.0f);
		Stop();
	}

	protected override void PostScene()
	{
		CodexEngine.AddCodexEntry("Characters", "Abbadas");
		CodexEngine.AddCodexEntry("Characters", "Davorn");
		CodexEngine.AddCodexEntry("Characters", "EmpressSamaya");
		CodexEngine.AddCodexEntry("Locations", "TheOblong");
		CodexEngine.AddCodexEntry("Characters", "AzrathiAdvisers");
		CodexEngine.AddCodexEntry("Magic", "Sorcerers");
				
		// All eight points are revealed with the same pair of flags.
		Player.Map.ShowMapPoint("AR1100", true, false);	// The Oblong
		Player.Map.ShowMapPoint("AR1200", true, false);	// Cutthroat Alley		
		Player.Map.ShowMapPoint("AR1301", true, false);	// Scorpion Coffee House		
		Player.Map.ShowMapPoint("AR1400", true, false);	// Any Good Ship		
		Player.Map.ShowMapPoint("AR1500", true, false);	// Fangs and Lashes		
		Player.Map.ShowMapPoint("AR1600", true, false);	// Intellexual Domination		
		Player.Map.ShowMapPoint("AR1700", true, false);	// Span of Bedrock		
		Player.Map.ShowMapPoint("AR1800", true, false);	// Splintered Sanctum

		// After the scene the player is placed at the map arrival point, not at the cutscene's
		// start waypoint.
		Script.JumpToWaypoint("Player", "WP_1301_FROM_MAP");
		
		CharacterTalk("Abbadas");
	}
}
