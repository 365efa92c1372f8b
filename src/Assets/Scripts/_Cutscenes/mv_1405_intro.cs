/*
 * Plays only when Sibana is being followed, then moves the party to the scene and shows Sibana
 * with arms crossed. It ends by unlocking codex entries and starting Sibana's conversation.
 */
using System.Collections;
using UnityEngine;

public class mv_1405_intro : Cutscene
{
	public Camera	Camera2;

	/// <summary>
	/// Returns true when the MQ102_SIBANA "Follow" flag is any value other than zero.
	/// </summary>
	protected override bool GetPlayPermit()
	{
		return (PlotTable.GetPlotFlag("MQ102_SIBANA", "Follow") != 0);
	}
	
	protected override void PreScene()
	{
		TeleportParty("WP_1405_CUT1");
		CharacterAnimation("Sibana", ConversationAnimationType.ArmsCrossed, true);
	}
	
	protected override IEnumerator Scene()
	{
		yield return StartCoroutine(ScreenFadeIn());

		yield return new WaitForSeconds(2.0f);
		yield return StartCoroutine(CameraMove(Camera2, CAMERA_SPEED_MEDIUM));
		
		yield return new WaitForSeconds(1.0f);
		Stop();
	}

	protected override void PostScene()
	{
		CodexEngine.AddCodexEntry("Characters", "Sibana");
		CodexEngine.AddCodexEntry("Groups", "BloodySheaths");
		CharacterTalk("Sibana");
	}
}
