/*
 * Spawns and introduces the fist and fanatic encounter. PreScene runs Cleanup, which clears actors
 * from all three encounter cutscenes, then creates this group with looping poses. Scene fades in,
 * plays a taunt and moves the camera. PostScene stops the looping poses and opens the
 * conversation. Cleanup has to run before spawning so that a repeat visit, or an earlier
 * encounter, leaves no duplicates behind.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class mv_2800_enc1 : Cutscene
{
	// Cutscene cameras
	public Camera Camera2;

	// Enemy blueprints
	public GameObject fistBlueprint;
	public GameObject fanaticBlueprint;
	public GameObject fanaticGirlBlueprint;

	// Audios
	public AudioClip fistTauntSound;
	
	protected override void PreScene()
	{
		// Clean up / Respawn
		// This encounter is not removed via the game mechanism
		Cleanup();

		// "Fist 1" is the name PostScene later uses to stop its pose and start the talk, so the
		// two strings must match.
		Enemy fist = Script.CreateObject(fistBlueprint, "Fist 1", "c_fist1", "WP_2800_ENC1_FIST1").GetComponent(typeof(Enemy)) as Enemy;

		// Set animations
		fist.Animations.PlayConversationAnimation(ConversationAnimationType.Threaten, true);

		Enemy fanatic = Script.CreateObject(fanaticBlueprint, "Fanatic 1", "c_fanatic1", "WP_2800_ENC1_FANATIC1").GetComponent(typeof(Enemy)) as Enemy;
		
		// Set animations
		fanatic.Animations.PlayConversationAnimation(ConversationAnimationType.Taunt, true);

		// The two extra fanatics share the name "Fanatic" and get no pose; Cleanup removes both at
		// once through DestroyObjectAll.
		Script.CreateObject(fanaticGirlBlueprint, "Fanatic", "c_fanatic2", "WP_2800_ENC1_FANATIC2");
		Script.CreateObject(fanaticGirlBlueprint, "Fanatic", "c_fanatic3", "WP_2800_ENC1_FANATIC3");
	}
	
	protected override IEnumerator Scene()
	{
		yield return StartCoroutine(ScreenFadeIn());
		
		yield return new WaitForSeconds(0.5f);
		
		PlaySound(fistTauntSound);
		
		// Camera 2...
		yield return StartCoroutine(CameraMove(Camera2, CAMERA_SPEED_MEDIUM));
		
		yield return new WaitForSeconds(2.0f);
		
		Stop();
	}
	
	protected override void PostScene()
	{
		// Set animations
		CharacterAnimationStop("Fist 1");
		CharacterAnimationStop("Fanatic 1");
		
		CharacterTalk("Fist 1");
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
