/*
 * Walks Mathis, Ashe, the player and a Bellissary escort to a greeter and ends in a conversation
 * with that greeter. PreScene places and prepares the walkers. Scene times the walk with fixed
 * waits, turns everyone to face the greeter and plays reaction animations. PostScene puts everyone
 * at their final waypoints.
 */
using System.Collections;
using UnityEngine;

public class mv_1100_intro : Cutscene
{
	public Camera		Camera1e;
	public Camera		Camera2;

	protected override void PreScene()
	{
		Script.JumpToWaypoint("Player", "WP_1100_CUT1_PLAYER_START");
		Script.JumpToWaypoint("Ashe", "WP_1100_CUT1_ASHE_START");
		// Every character that walks in Scene is prepared here first.
		CharacterMoveInitialize("Mathis", false);
		CharacterMoveInitialize("Player", false);
		CharacterMoveInitialize("Ashe", false);
		CharacterMoveInitialize("Bellissary Escort", false);
	}
	
	protected override IEnumerator Scene()
	{
		yield return StartCoroutine(ScreenFadeIn());
		yield return StartCoroutine(CameraMove(Camera1e, CAMERA_SPEED_SLOW));

		// None of these four walks is awaited. The 3.5 s and 4 s waits that follow set the pacing
		// instead of the walkers' arrival.
		StartCoroutine(CharacterMove("Mathis", "WP_1100_CUT1_MATHIS_STOP", false));
		StartCoroutine(CharacterMove("Ashe", "WP_1100_CUT1_ASHE_STOP", false));
		StartCoroutine(CharacterMove("Player", "WP_1100_CUT1_PLAYER_STOP", false));
		StartCoroutine(CharacterMove("Bellissary Escort", "WP_1100_CUT1_ESCORT_STOP", false));
		
		yield return new WaitForSeconds(3.5f);
		CameraSwitch(Camera2);
		
		yield return new WaitForSeconds(4.0f);
		StartCoroutine(CharacterFace("Player", "Bellissary Greeter"));
		StartCoroutine(CharacterFace("Ashe", "Bellissary Greeter"));
		StartCoroutine(CharacterFace("Mathis", "Bellissary Greeter"));
		// Only the escort's turn is awaited; the other three turn at the same time and may still
		// be turning when the animations start.
		yield return StartCoroutine(CharacterFace("Bellissary Escort", "Bellissary Greeter"));
		CharacterAnimation("Player", ConversationAnimationType.ArmsCrossed);
		CharacterTurnHead("Ashe", "Player");
		CharacterAnimation("Mathis", ConversationAnimationType.DustOff);
		CharacterAnimation("Bellissary Greeter", ConversationAnimationType.Bow);

		yield return new WaitForSeconds(2.5f);
		Stop();
	}

	protected override void PostScene()
	{
		// Final positions are set directly, so the conversation starts with everyone at the stop
		// waypoints however far the timed walks got.
		Script.JumpToWaypoint("Bellissary Greeter", "WP_1100_CUT1_GREETER");
		Script.JumpToWaypoint("Ashe", "WP_1100_CUT1_ASHE_STOP");
		Script.JumpToWaypoint("Mathis", "WP_1100_CUT1_MATHIS_STOP");
		Script.JumpToWaypoint("Player", "WP_1100_CUT1_PLAYER_STOP");

		Player.HUD.Clear();
		Script.StartConversation("Bellissary Greeter", (Conversation)null);
	}
}
