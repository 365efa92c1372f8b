/*
 * Stages an ambush in two waves. PreScene places the party, Sibana and two Bloody Sheath pairs,
 * and hides the second pair. Scene walks the party in, then brings Sibana and the first pair
 * forward under one camera. It then shows the second pair and walks them in under another camera.
 * The cutscene ends in Sibana's conversation.
 */
using System.Collections;
using UnityEngine;

public class mv_1404_bloody_sheath : Cutscene
{
	/// <summary>
	/// Sibana is referred to by this name in the jump, the walk and the conversation.
	/// </summary>
	const string SIBANA = "Sibana";
	
	public Camera		Camera2;
	public Camera		Camera3;
	public GameObject	BloodySheath1;
	public GameObject	BloodySheath2;
	public GameObject	BloodySheathArcher1;
	public GameObject	BloodySheathArcher2;

	protected override void PreScene()
	{
		Script.JumpToWaypoint("Player", "WP_1404_BLOODY_SHEATH_PLAYER_START");
		// Companion and pet are optional party members, so each jump and walk for them is guarded.
		if (Party.Companion != null)
			Script.JumpToWaypoint(Party.Companion.name, "WP_1404_BLOODY_SHEATH_COMPANION_START");
		if (Party.Pet != null)
			Script.JumpToWaypoint(Party.Pet.name, "WP_1404_BLOODY_SHEATH_PET_START");

		Script.JumpToWaypoint(SIBANA, "WP_1404_BLOODY_SHEATH_SIBANA_START");
		Script.JumpToWaypoint(BloodySheath1, "WP_1404_BLOODY_SHEATH_1_START");
		Script.JumpToWaypoint(BloodySheathArcher1, "WP_1404_BLOODY_SHEATH_ARCHER_1_START");
		Script.JumpToWaypoint(BloodySheath2, "WP_1404_BLOODY_SHEATH_2_START");
		Script.JumpToWaypoint(BloodySheathArcher2, "WP_1404_BLOODY_SHEATH_ARCHER_2_START");
		// The second pair is placed now but stays hidden until Scene reveals it at the switch to
		// the third camera.
		Show(BloodySheath2, false);
		Show(BloodySheathArcher2, false);
	}

	protected override IEnumerator Scene()
	{
		PartyResetAnimations();
		yield return StartCoroutine(ScreenFadeIn());
		StartCoroutine(PlayFootstepSounds(true, false, 5.0f));
		if (Party.Companion != null)
			StartCoroutine(CharacterMove(Party.Companion.name, "WP_1404_BLOODY_SHEATH_COMPANION_STOP", false));
		if (Party.Pet != null)
			StartCoroutine(CharacterMove(Party.Pet.name, "WP_1404_BLOODY_SHEATH_PET_STOP", false));
		// Only the player's walk is awaited; the companion and pet may still be walking when the 1
		// s wait starts.
		yield return StartCoroutine(CharacterMove("Player", "WP_1404_BLOODY_SHEATH_PLAYER_STOP", false));
		
		yield return new WaitForSeconds(1.0f);
		CameraSwitch(Camera2);
		StartCoroutine(PlayFootstepSounds(false, false, 4.0f));
		StartCoroutine(CharacterMove(BloodySheath1, "WP_1404_BLOODY_SHEATH_1_STOP", false));
		StartCoroutine(CharacterMove(BloodySheathArcher1, "WP_1404_BLOODY_SHEATH_ARCHER_1_STOP", false));
		// Sibana's walk is awaited, and it sets the pace for the first pair's entrance.
		yield return StartCoroutine(CharacterMove(SIBANA, "WP_1404_BLOODY_SHEATH_SIBANA_STOP", false));

		yield return new WaitForSeconds(2.0f);
		Show(BloodySheath2, true);
		Show(BloodySheathArcher2, true);
		CameraSwitch(Camera3);
		StartCoroutine(PlayFootstepSounds(false, false, 3.0f));
		StartCoroutine(CharacterMove(BloodySheath2, "WP_1404_BLOODY_SHEATH_2_STOP", false));
		yield return StartCoroutine(CharacterMove(BloodySheathArcher2, "WP_1404_BLOODY_SHEATH_ARCHER_2_STOP", false));

		yield return new WaitForSeconds(2.0f);
		Stop();
	}

	protected override void PostScene()
	{
		Script.StartConversation(SIBANA);
	}

	/// <summary>
	/// Looks up the Character on the given object and sets its visibility.
	/// </summary>
	private void Show(GameObject go, bool visible)
	{
		Character c = Script.GetCharacter(go);
		c.Show(visible);
	}
}
