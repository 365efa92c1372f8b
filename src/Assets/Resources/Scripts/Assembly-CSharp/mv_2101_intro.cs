using UnityEngine;
using System.Collections;

//
// Worm's nest (Cutscene 1)
//
public class mv_2101_intro : Cutscene
{
	// Cameras
	public Camera Camera2 = null;
	
	// Sounds
	public AudioClip greetingSound = null;
	
	protected override void PreScene()
	{
		// Player start
		TeleportParty("WP_2101_CUT1");
		
		// Animate Former Slaves
		CharacterAnimation("Former Slave, Akbar", ConversationAnimationType.Angry, true);
		CharacterAnimation("Former Slave, Delila", ConversationAnimationType.Threaten, true);
	}
	
	protected override IEnumerator Scene()
	{
		// Fade In
		yield return StartCoroutine(ScreenFadeIn());
		
		// Wait
		yield return new WaitForSeconds(0.5f);
		
		// Play Slave greeting
		PlaySound(greetingSound);
		
		// Wait for the greeting to finish
		yield return new WaitForSeconds(1f);
		
		// Player stayed put
		yield return StartCoroutine(CameraMove(Camera2, CAMERA_SPEED_MEDIUM));
		
		// Wait
		yield return new WaitForSeconds(1f);
		
		// Stop Scene
		Stop();
		
		yield break;
	}
	
	protected override void PostScene()
	{
		// Stop one animation in preparation for the conversation
		CharacterAnimationStop("Former Slave, Akbar");
		
		// Start Conversation with player triggering the line
		Script.StartConversation("Former Slave, Delila");
	}
	
}
