/*
 * Spawns and introduces the third encounter. PreScene runs Cleanup, then spawns a sorcerer, a
 * gnasher and two goons through SpawnActor, giving the sorcerer and the goons looping poses. Scene
 * fades in, plays a taunt and moves to Camera2. PostScene stops those three poses and opens the
 * sorcerer's conversation. Unlike the other encounters, every actor here goes through SpawnActor,
 * which switches off hostility right after creation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class mv_2800_enc3 : Cutscene
{
	// Cutscene cameras
	public Camera Camera2;
	
	// Enemy blueprints
	public GameObject sorcererBluperint;
	public GameObject gnasherBlueprint;
	public GameObject goonBlueprint;

	// Audios
	public AudioClip tauntSound;
	
	protected override void PreScene()
	{
		// Clean up / Respawn
		// This encounter is not removed via the game mechanism
		Cleanup();

		Enemy sorcerer = SpawnActor(sorcererBluperint, "Sorcerer", "c_javed1", "WP_2800_ENC3_SORCERER").GetComponent(typeof(Enemy)) as Enemy;
		// Set animations
		sorcerer.Animations.PlayConversationAnimation(ConversationAnimationType.Angry, true);

		// The gnasher gets no pose, so PostScene has nothing to stop for it.
		SpawnActor(gnasherBlueprint, "Gnasher", "c_javed2", "WP_2800_ENC3_GNASHER");

		Enemy goon1 = SpawnActor(goonBlueprint, "Goon 1", "c_javed3", "WP_2800_ENC3_GOON1").GetComponent(typeof(Enemy)) as Enemy;
		goon1.Animations.PlayConversationAnimation(ConversationAnimationType.Taunt, true);

		Enemy goon2 = SpawnActor(goonBlueprint, "Goon 2", "c_javed4", "WP_2800_ENC3_GOON2").GetComponent(typeof(Enemy)) as Enemy;
		goon2.Animations.PlayConversationAnimation(ConversationAnimationType.Threaten, true);
	}
	
	protected override IEnumerator Scene()
	{
		yield return StartCoroutine(ScreenFadeIn());
		
		yield return new WaitForSeconds(0.5f);
		
		PlaySound(tauntSound);
		
		// Camera 2...
		yield return StartCoroutine(CameraMove(Camera2, CAMERA_SPEED_MEDIUM));
		
		yield return new WaitForSeconds(2.0f);
		
		Stop();
	}
	
	protected override void PostScene()
	{
		// Set animations
		CharacterAnimationStop("Goon 1");
		CharacterAnimationStop("Goon 2");
		CharacterAnimationStop("Sorcerer");
		
		// Launch Conversation
		CharacterTalk("Sorcerer");
	}
	
	/// <summary>
	/// Wraps Script.CreateObject and sets Hostile to false on the Character component when there is
	/// one, so the group does not start out hostile. The object is returned either way, so callers
	/// can fetch their Enemy component from it.
	/// </summary>
	private GameObject SpawnActor(GameObject blueprint, string name, string guid, string wp)
	{
		GameObject npc = Script.CreateObject(blueprint, name, guid, wp);
		
		// Set Hostility...
		Character chr = npc.GetComponent(typeof(Character)) as Character;
		if (chr != null)
		{
			chr.Hostile = false; // default is true as we're using an NPC as a template
		}
		
		return npc;
	}

	/// <summary>
	/// Removes actors from all three encounters by name, so whichever group played before is gone
	/// before this one spawns.
	/// </summary>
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
