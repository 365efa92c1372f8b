/*
 * Places the player, Ashe and Lieutenant Najam, and hides Najam's beacon, Davorn and three
 * fanatics. Scene walks the three to their stop points under a camera move. PostScene shows the
 * fanatics again, moves Najam on and starts Ashe talking.
 */
using System.Collections;
using UnityEngine;

public class mv_1200_intro : Cutscene
{
	const string PLAYER = "Player";
	const string ASHE = "Ashe";
	const string NAJAM = "Bellissary Lieutenant Najam";
	
	public Camera		Camera2;

	protected override void PreScene()
	{
		CodexEngine.AddCodexEntry("Locations", "Cutthroat Alley");
		Script.JumpToWaypoint(PLAYER, "WP_1200_CUT1_PLAYER_START");
		Script.JumpToWaypoint(ASHE, "WP_1200_CUT1_ASHE");
		Script.JumpToWaypoint(NAJAM, "WP_1200_CUT1_NAJAM_START");
		Script.ShowBeacon(NAJAM, false);
		// Davorn is hidden here, and PostScene does not show him again; only the three fanatics
		// reappear there.
		Script.SetVisible("Davorn", false);
		Script.SetVisible("Fanatic 1", false);
		Script.SetVisible("Fanatic 2a", false);
		Script.SetVisible("Fanatic 2b", false);
	}
	
	protected override IEnumerator Scene()
	{
		PartyResetAnimations();
		yield return StartCoroutine(ScreenFadeIn());
		StartCoroutine(CameraMove(Camera2, CAMERA_SPEED_MEDIUM_FAST));
		StartCoroutine(PlayFootstepSounds(true, false, 5.0f));
		StartCoroutine(CharacterMove(PLAYER, "WP_1200_CUT1_PLAYER_STOP", false));
		StartCoroutine(CharacterMove(ASHE, "WP_1200_CUT1_ASHE_STOP", false));
		// Only Najam's walk is awaited, then Ashe's turn to the player. Najam's turn runs during
		// the final 1 s wait.
		yield return StartCoroutine(CharacterMove(NAJAM, "WP_1200_CUT1_NAJAM_STOP", false));
		yield return StartCoroutine(CharacterFace(ASHE, PLAYER));
		StartCoroutine(CharacterFace(NAJAM, PLAYER));
		
		yield return new WaitForSeconds(1.0f);
		Stop();
	}

	protected override void PostScene()
	{
		Script.SetVisible("Fanatic 1", true);
		Script.SetVisible("Fanatic 2a", true);
		Script.SetVisible("Fanatic 2b", true);
						
		// Najam is moved to an end waypoint after the scene instead of staying at the stop point
		// reached in Scene.
		Script.JumpToWaypoint(NAJAM, "WP_1200_CUT1_NAJAM_END");
		CharacterTalk("Ashe");
	}
}
