using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class mv_2701_intro : Cutscene
{
	// Cutscene cameras
	public Camera Camera1e;
	public Camera Camera2;
	public Camera Camera2e;
	
	// Audios
	public AudioClip grateOpenSound;
	
	// NPC Name Change Blueprints
	public GameObject davornBlueprint;
	public GameObject abbadasBlueprint;
	public GameObject zehiraBlueprint;
	
	/// <summary>
	/// Before the cutscene starts...
	/// </summary>
	protected override void PreScene()
	{
		if (Party.Companion != null)
		{
			Party.Companion = null;
		}
		
		// Change Name Hack - Create NPC Change Characters
		//(Players will load these on the overworld, but they need to be instantiated for this cutscene)
		//(And don't show them yet because we're only showing one)
			CreateAndHide(davornBlueprint, "WP_2701_CUT1_DAVORN");
			CreateAndHide(abbadasBlueprint, "WP_2701_CUT1_ABBADAS");
			CreateAndHide(zehiraBlueprint, "WP_2701_CUT1_ZEHIRA");
	}
	
	// creates Change Name Hack NPCs
	private void CreateAndHide(GameObject blueprint, string waypoint)
	{
		GameObject npc = Script.CreateObject(blueprint, waypoint);
		if (npc != null)
		{
			Character chr = npc.GetComponent<Character>();
			if (chr != null)
			{
				chr.Show(false);
			}
		}
	}
	
	/// <summary>
	/// Scene to play for cutscene.
	/// </summary>
	protected override IEnumerator Scene()
	{
		yield return StartCoroutine(ScreenFadeIn());
		
		// Servants talk about the Kala...
		CharacterAnimation("Ambient Palace Servant  1 - Cook", ConversationAnimationType.Pensive, true);
		yield return StartCoroutine(CameraMove(Camera1e, CAMERA_SPEED_MEDIUM));
		
		CharacterAnimation("Ambient Palace Servant  1 - Cook", ConversationAnimationType.HandsOnHips, false);
		yield return new WaitForSeconds(2.0f);
		
		// Camera 2...
		CameraSwitch(Camera2);
		yield return StartCoroutine(CameraMove(Camera2e, CAMERA_SPEED_MEDIUM));
		
		yield return new WaitForSeconds(1.5f);
		
		// Sound Effect(s)
		yield return new WaitForSeconds(PlaySound(grateOpenSound));
		
		yield return new WaitForSeconds(0.5f);
		
		// Player wakes up in the grate...
		Player.Character.Animations.PlayAwaken();
		
		yield return new WaitForSeconds(CAMERA_SPEED_MEDIUM);
		
		Script.JumpToWaypoint("Player", "WP_2701_CUT1_GRATE");
		
		yield return new WaitForSeconds(0.75f);
		
		CharacterAnimation("Player", ConversationAnimationType.Nervous, false);
		
		yield return new WaitForSeconds(4.0f);
		
		Stop();
	}
	
	/// <summary>
	/// After the scene is complete...
	/// </summary>
	protected override void PostScene()
	{
		// Activate to embark on Change Name Hack Conversation
		Script.SetVisible("Davorn", true);
		Script.SetVisible("Abbadas", true);
		Script.SetVisible("Zehira", true);
		
		// Set Player to Cutscene Ending Waypoint
		Script.JumpToWaypoint("Player", "WP_2701_CUT1_GRATE");
		
		// Launch Conversation
		CharacterTalk("Davorn");
	}
}
