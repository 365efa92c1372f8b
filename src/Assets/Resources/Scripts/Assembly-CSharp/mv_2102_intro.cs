/*
 * Plays Flick's intro: the party is placed at a start waypoint, the screen fades in, the camera
 * moves onto a nervous Flick, Flick runs toward an exit waypoint for two seconds with footstep
 * sounds, a named door opens, and Flick is destroyed after the scene.
 */
using UnityEngine;
using System.Collections;

//
// Flick intro
//
public class mv_2102_intro : Cutscene
{
	
	// Cameras
	public Camera Camera2 = null;
	
	// Sounds
	public AudioClip doorOpenSound = null;
	
	protected override void PreScene()
	{
		// Player start
		TeleportParty("WP_2102_CUT1");
	}
	
	protected override IEnumerator Scene()
	{
		Character flick = Script.GetCharacter("Flick");
		GameObject wp = Script.GetObject("WP_2102_FLICK_EXIT1");
		
		// Fade In
		yield return StartCoroutine(ScreenFadeIn());
		
		// Pause
		yield return new WaitForSeconds(1.5f);
		
		// Move camera
		CharacterAnimation("Flick", ConversationAnimationType.Nervous, false);
		yield return StartCoroutine(CameraMove(Camera2, CAMERA_SPEED_MEDIUM));
		yield return new WaitForSeconds(1.5f);
		
		// Flick legs it
		float runDuration = 2f;
		StartCoroutine(PlayFootstepSounds(false, true, runDuration));
		float runTime = 0f;
		// The run is time-based: Flick steps toward the waypoint once per frame until two seconds
		// of frame time add up, so at 60 fps that is about 120 MoveTowards calls.
		while(runTime < runDuration) 
		{
			flick.MoveTowards(wp.transform.position, true);
			runTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		// Open the door
		GameObject doorObject = GameObject.Find("Door - Flick1");
		// If the door or its Door component is missing, opening is skipped but the door sound
		// still plays.
		if(doorObject != null)
		{
			Door door = doorObject.GetComponent(typeof(Door)) as Door;
			if(door != null)
			{
				door.Open();
			}
		}
		
		// Play door opening sound 
		PlaySound(doorOpenSound);
		
		// Pause
		yield return new WaitForSeconds(1f);
		
		// Exit scene
		Stop();
	}
	
	protected override void PostScene()
	{
		// Destroy Flick
		Script.DestroyObject("Flick");
	}
}
