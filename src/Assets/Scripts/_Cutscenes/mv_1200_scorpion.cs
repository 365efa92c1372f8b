/*
 * Moves the party to a meeting point and spawns the Scorpion, an assassin leader and two
 * assassins. The leader and then the Scorpion taunt while the camera moves between them. PostScene
 * wakes the assassin encounter and starts the Scorpion's conversation.
 */
using System.Collections;
using UnityEngine;

public class mv_1200_scorpion : Cutscene
{
	public Camera		Camera2;
	public GameObject	scorpionBlueprint;
	public GameObject	assassinLeaderBlueprint;
	public GameObject	assassin1Blueprint;
	public GameObject	assassin2Blueprint;
	public AudioClip	assassinTauntSound;
	public AudioClip	scorpionTauntSound;

	protected override void PreScene()
	{
		// The party is moved before the four blueprints are spawned at their own waypoints around
		// the meeting point.
		TeleportParty("WP_1200_CUT2");
		Script.CreateObject(scorpionBlueprint, "WP_1200_CUT2_SCORPION");
		Script.CreateObject(assassinLeaderBlueprint, "WP_1200_CUT2_ASSASSIN3");
		Script.CreateObject(assassin1Blueprint, "WP_1200_CUT2_ASSASSIN1");
		Script.CreateObject(assassin2Blueprint, "WP_1200_CUT2_ASSASSIN2");
	}
	
	protected override IEnumerator Scene()
	{
		yield return StartCoroutine(ScreenFadeIn());
		
		CharacterAnimation("Player", ConversationAnimationType.ArmsCrossed);
		// A party can lack a companion, so the head turn happens only when one is present.
		if (Party.Companion != null)
			Party.Companion.ActionTurnHead(Player.Character);
		CharacterAnimation("Assassin Leader", ConversationAnimationType.Angry, true);
		yield return new WaitForSeconds(0.5f);
		PlaySound(assassinTauntSound);

		yield return StartCoroutine(CameraMove(Camera2, 0.5f));

		yield return new WaitForSeconds(0.5f);
		CharacterAnimation("Assassin Leader", ConversationAnimationType.Pensive);
		CharacterAnimation("The Scorpion", ConversationAnimationType.Angry, true);
		// PlaySound returns the clip's length. Waiting exactly that long makes the DustOff
		// animation start as the taunt ends.
		float tauntDuration = PlaySound(scorpionTauntSound);
		yield return new WaitForSeconds(tauntDuration);
		CharacterAnimation("The Scorpion", ConversationAnimationType.DustOff);
		
		yield return new WaitForSeconds(3);
		Stop();
	}

	protected override void PostScene()
	{
		// This heartbeats the Assassin encounter.

		Level.CurrentLevel.Events.SendMessage("HeartbeatAssassins");

		// The looping Angry pose started in Scene is stopped before the conversation.
		CharacterAnimationStop("The Scorpion");
		Script.StartConversation("The Scorpion");
	}
}
