using UnityEngine;
using System.Collections;

//
// Wark Hideout (Cutscene 1)
//
public class mv_2300_intro : Cutscene
{
	// Cameras
	public Camera Camera2 = null;
	
	// Sounds
	public AudioClip warkHissSound = null;
	public AudioClip sobSound = null;
	
	protected override void PreScene()
	{
		// Player start
		TeleportParty("WP_2300_CUT1");
		
		// Get Neyam going
		CharacterAnimation("Neyam", ConversationAnimationType.Plead, true);
	}
	
	protected override IEnumerator Scene()
	{
		// Fade In
		yield return StartCoroutine(ScreenFadeIn());
		
		// Neyam plea
		PlaySound(this.sobSound);
		
		// pause
		yield return new WaitForSeconds(1f);
		
		// Wark hiss sound
		PlaySound(this.warkHissSound);
		
		// Rev the Wark
		Character wark = Script.GetCharacter("Wark Chieftain");
		wark.Animations.PlayBattlecry();
		
		// Show endboss, stay seated
		yield return StartCoroutine(CameraMove(Camera2, CAMERA_SPEED_MEDIUM_FAST));
		
		// Wait
		yield return new WaitForSeconds(1f);
		
		// Exit the scene
		Stop();
	}
	
	protected override void PostScene()
	{
		Player.Map.LastTripInterrupted = false;
		
		// Stop a Neyam animation in preparation for the conversation
		CharacterAnimationStop("Neyam");
		
		// Start Wark chieftain conversation
		Script.StartConversation("Wark Chieftain");
		
		// Disable the portal buttons
		Script.SetActive("Exit - Map", false);
	}
}
