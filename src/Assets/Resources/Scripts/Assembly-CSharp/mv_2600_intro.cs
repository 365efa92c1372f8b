using UnityEngine;
using System.Collections;

//
// Karanak Moon Ceremony Intro
//
public class mv_2600_intro : Cutscene
{
	// Cameras
	public Camera Camera2 = null;
	public Camera Camera2e = null;

	public AudioClip moonSound = null;
	public AudioClip drumOpenSound = null;
	public AudioClip bellSound = null;

	protected override IEnumerator Scene()
	{
		// Fade in
		yield return StartCoroutine(ScreenFadeIn());
		yield return new WaitForSeconds(1.5f);
		
		// Moon Sound
		PlaySound(this.moonSound);
		yield return new WaitForSeconds(2f);

		// Camera switch
		CameraSwitch(Camera2);
		yield return new WaitForSeconds(1.5f);
		
		// More camera
		yield return StartCoroutine(CameraMove(Camera2e, CAMERA_SPEED_MEDIUM));
		
		// Subtle camera shake
		StartCoroutine(CameraShake(0.75f, 0.05f));
		yield return new WaitForSeconds(CAMERA_SPEED_MEDIUM);
		
		// Drumming Sound
		PlaySound(this.drumOpenSound);
		
		// Fade out
		yield return StartCoroutine(ScreenFadeOut());

		// Exit the scene
		Stop();
	}

	protected override void PostScene()
	{
		// Player start
		TeleportParty("WP_2600_CUT1");
		
		// Animations
		CharacterAnimation("Player", ConversationAnimationType.DustOff);
		if(Party.Companion != null)
		{
			CharacterAnimation(Party.Companion.name, ConversationAnimationType.Yawn);
		}
		
		// Shout and journal
		if(Party.Companion != null)
		{
			Party.Companion.ActionShout(ShoutType.PlayerIdle);
		}
		JournalEngine.AddJournalEntry("MQ301", "HuntingKaranak");
		
		// Ring bell three times
		StartCoroutine(RingBellThreeTimes());
	}
	
	private IEnumerator RingBellThreeTimes()
	{
		// Pause
		yield return new WaitForSeconds(1f);
		
		// Ring three times in sequence
		PlaySound(this.bellSound);		
		yield return new WaitForSeconds(this.bellSound.length + 1f);
		PlaySound(this.bellSound);		
		yield return new WaitForSeconds(this.bellSound.length + 1f);
		PlaySound(this.bellSound);		
	}
	
}
