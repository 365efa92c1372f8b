/*
 * Plays the opening cutscene in three stages. PreScene spawns Ashe and Mathis at their start
 * waypoints, makes Ashe the party companion, hands over any chosen starter pack and rests the
 * party. Scene fades in, walks the three characters to their stop points while two camera moves
 * play, then fades out and stops. PostScene unlocks codex entries, turns the tutorial setting on
 * and saves it, and opens Ashe's conversation.
 */
using System.Collections;
using UnityEngine;

public class mv_1000_intro : Cutscene
{
	public GameObject	asheBlueprint;
	public GameObject	mathisBlueprint;
	public Camera		Camera10;
	public Camera		Camera10e;
	public Camera		Camera11;
	public Camera		Camera11e;

	protected override void PreScene()
	{
		GameObject asheObject = Script.CreateObject(asheBlueprint, "WP_1000_CUT1_ASHE_START");
		if (asheObject != null)
		{
			// If the spawned object has no Companion component, GetComponent returns null and the
			// party is left with no companion.
			Party.Companion = (Companion)asheObject.GetComponent(typeof(Companion));
		}

		Script.CreateObject(mathisBlueprint, "WP_1000_CUT1_MATHIS_START");

		// handle starter pack stuff (so the player begins the game with a bunch of loot)
		if (CreationWindow.SelectedStarterPack != null)
		{
			LicenseEngine.DeliverProduct(CreationWindow.SelectedStarterPack, Player.Inventory);
			LicenseEngine.EquipProduct(CreationWindow.SelectedStarterPack);
			// Clearing the selection makes the pack a one-time delivery, so a later run of
			// PreScene skips this block.
			CreationWindow.SelectedStarterPack = null;
		}

		Party.ApplyRest();
	}
	
	protected override IEnumerator Scene()
	{
		PartyResetAnimations();
		yield return StartCoroutine(ScreenFadeIn());

		// These walks are not awaited, so they play during the camera moves; the scene's length is
		// set by the two camera moves and the fades, not by when the walkers arrive.
		StartCoroutine(CharacterMove("Mathis", "WP_1000_CUT1_MATHIS_STOP", false));
		StartCoroutine(CharacterMove("Ashe", "WP_1000_CUT1_ASHE_STOP", false));
		StartCoroutine(CharacterMove("Player", "WP_1000_CUT1_PLAYER_STOP", false));
		CameraSwitch(Camera10);
		yield return StartCoroutine(CameraMove(Camera10e, CAMERA_SPEED_MEDIUM));

		CameraSwitch(Camera11);
		yield return StartCoroutine(CameraMove(Camera11e, CAMERA_SPEED_SLOW));
		yield return new WaitForSeconds(0.5f);

		yield return StartCoroutine(ScreenFadeOut());
		Stop();
	}

	protected override void PostScene()
	{
		CodexEngine.AddCodexEntry("Locations", "GoldenGate");
		CodexEngine.AddCodexEntry("Locations", "Shar");
		CodexEngine.AddCodexEntry("Locations", "NorthernKingdoms");
		CodexEngine.AddCodexEntry("Characters", "Ashe");
		CodexEngine.AddCodexEntry("Characters", "LordMathis");
		CodexEngine.AddCodexEntry("Characters", "KingAlaric");
		CodexEngine.AddCodexEntry("History", "HammersFall");
		CodexEngine.AddCodexEntry("Magic", "Magi");
		CodexEngine.AddCodexEntry("Magic", "Channeling");

		Settings.Tutorial = true;
		Settings.Save();

		// The conversation is taken from a component on this cutscene's own object and given to
		// Ashe.
		Conversation c = (Conversation)GetComponent(typeof(Conversation));
		Script.StartConversation("Ashe", c);
	}
}
