/*
 * Shows three plague victims shambling toward their stop waypoints. The party's actions are
 * stopped first, and the cutscene ends by starting the plague victim's conversation.
 */
using System.Collections;
using UnityEngine;

public class mv_1000_plague : Cutscene
{
	public GameObject	PlagueVictim1 = null;
	public GameObject	PlagueVictim2 = null;
	public GameObject	PlagueVictim3 = null;
	public AudioClip	moan1Sound;
	public AudioClip	moan2Sound;
	public Camera		Camera1e;

	protected override void PreScene()
	{
		CharacterActionStop("Player", false);							
		CharacterActionStop("Ashe", false);							
		CharacterActionStop("Mathis", false);							
	}
	
	protected override IEnumerator Scene()
	{
		// The camera, both moans and the footsteps start without waiting. Only the third victim's
		// walk is awaited, so Stop comes when that victim arrives, whether or not the other two
		// have.
		StartCoroutine(CameraMove(Camera1e, CAMERA_SPEED_SLOW));
		PlaySound(moan1Sound);
		PlaySound(moan2Sound);
		StartCoroutine(PlayFootstepSounds(false, false, 4.0f));

		StartCoroutine(CharacterMove(PlagueVictim1, "WP_1000_CUT2_PLAGUE_1_STOP", false));
		StartCoroutine(CharacterMove(PlagueVictim2, "WP_1000_CUT2_PLAGUE_2_STOP", false));
		yield return StartCoroutine(CharacterMove(PlagueVictim3, "WP_1000_CUT2_PLAGUE_3_STOP", false));
		Stop();
	}

	protected override void PostScene()
	{
		Script.StartConversation("Plague Victim", (Conversation)null);
	}
	
}
