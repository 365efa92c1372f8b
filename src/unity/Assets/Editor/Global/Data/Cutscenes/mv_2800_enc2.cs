/*
 * Spawns and introduces the bounty hunter encounter in the same shape as the other encounter
 * cutscenes. PreScene runs Cleanup, then creates a leader with weapons drawn, two named hunters
 * and two archers, giving the leader and the named hunters looping poses. Scene fades in, waits
 * half a second, plays the taunt and moves to Camera2. PostScene stops the three looping poses and
 * starts the leader's conversation. The names passed to CreateObject are the keys that PostScene
 * and Cleanup use later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class mv_2800_enc2 : Cutscene
{
	// Cutscene cameras
	public Camera Camera2;

	// Enemy blueprints
	public GameObject bountyLeaderBluperint;
	public GameObject bountyHunterBlueprint;
	public GameObject bountyArcherBlueprint;

	// Audios
	public AudioClip tauntSound;
	
	protected override void PreScene()
	{
		// Clean up / Respawn
		// This encounter is not removed via the game mechanism
		Cleanup();
		
		Enemy bountyLeader = Script.CreateObject(bountyLeaderBluperint, "Bounty Hunter Leader", "Bounty Hunter Leader", "WP_2800_ENC2_LEADER").GetComponent(typeof(Enemy)) as Enemy;
		// Only the leader is told to draw weapons; the other hunters are not.
		bountyLeader.DrawWeapons(true);
		// Set animations
		bountyLeader.Animations.PlayConversationAnimation(ConversationAnimationType.Threaten, true);
		
		Enemy bounty1 = Script.CreateObject(bountyHunterBlueprint, "Bounty Hunter 1", "c_bounty1", "WP_2800_ENC2_HUNTER1").GetComponent(typeof(Enemy)) as Enemy;
		// Set animations
		bounty1.Animations.PlayConversationAnimation(ConversationAnimationType.Angry, true);

		Enemy bounty2 = Script.CreateObject(bountyHunterBlueprint, "Bounty Hunter 2", "c_bounty2", "WP_2800_ENC2_HUNTER2").GetComponent(typeof(Enemy)) as Enemy;
		// Set animations
		bounty2.Animations.PlayConversationAnimation(ConversationAnimationType.ArmsCrossed, true);
		
		// Both archers share one name, so they get no looping pose and are removed as a group by
		// DestroyObjectAll in Cleanup.
		Script.CreateObject(bountyArcherBlueprint, "Bounty Hunter Archer", "c_bounty3", "WP_2800_ENC2_ARCHER1");
		Script.CreateObject(bountyArcherBlueprint, "Bounty Hunter Archer", "c_bounty4", "WP_2800_ENC2_ARCHER2");
	}
	
	protected override IEnumerator Scene()
	{
		yield return StartCoroutine(ScreenFadeIn());
		
		yield return new WaitForSeconds(0.5f);
		
		// PlaySound is not waited on here, so the camera move starts while the taunt is still
		// playing.
		PlaySound(tauntSound);
		
		// Camera 2...
		yield return StartCoroutine(CameraMove(Camera2, CAMERA_SPEED_MEDIUM));
		
		yield return new WaitForSeconds(2.0f);
		
		Stop();
	}
	
	protected override void PostScene()
	{
		// Set animations
		CharacterAnimationStop("Bounty Hunter 1");
		CharacterAnimationStop("Bounty Hunter 2");
		CharacterAnimationStop("Bounty Hunter Leader");
		
		CharacterTalk("Bounty Hunter Leader");
	}

	private void Cleanup()
	{
		Script.DestroyObject("Fist 1");
		Script.DestroyObject("Fanatic 1");
		Script.DestroyObjectAll("Fanatic");
		
		Script.DestroyObject("Bounty Hunter Leader");
		Script.DestroyObject("Bounty Hunter 1");
		Script.DestroyObject("Bounty Hunter 2");
		Script.DestroyObjectAll("Bounty Hunter Archer");

		Script.DestroyObject("Gnasher");
		Script.DestroyObject("Goon 1");
		Script.DestroyObject("Goon 2");
		Script.DestroyObject("Gnasher");
		Script.DestroyObject("Sorcerer");
	}
}
