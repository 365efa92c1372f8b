/*
 * Places the player, Abbadas and Davorn, holds them in dejected poses through a fade-in and a
 * camera move, then clears the poses and starts Abbadas talking.
 */
using System.Collections;
using UnityEngine;

public class mv_1100_ashe : Cutscene
{
	public Camera		Camera1e;

	protected override void PreScene()
	{
		Script.JumpToWaypoint("Player", "WP_1100_CUT2_PLAYER");
		Script.JumpToWaypoint("Abbadas", "WP_1100_CUT2_ABBADAS");
		Script.JumpToWaypoint("Davorn", "WP_1100_CUT2_DAVORN");
	}
	
	protected override IEnumerator Scene()
	{
		CharacterAnimation("Davorn", ConversationAnimationType.Dejected, true);
		CharacterAnimation("Abbadas", ConversationAnimationType.Dejected, true);
		CharacterAnimation("Player", ConversationAnimationType.Dejected, true);

		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(ScreenFadeIn());
		yield return new WaitForSeconds(2.0f);

		yield return StartCoroutine(CameraMove(Camera1e, CAMERA_SPEED_MEDIUM));
		yield return new WaitForSeconds(2.0f);

		Stop();
	}

	protected override void PostScene()
	{
		// The HUD is cleared and the looping poses from Scene are stopped before Abbadas speaks.
		Player.HUD.Clear();
		CharacterAnimationStop("Davorn");
		CharacterAnimationStop("Abbadas");
		CharacterAnimationStop("Player");

		CharacterTalk("Abbadas");
	}
}
