/// <summary>
/// Teleports the party and starts Carver's angry and Nevour's fearful looping poses before the
/// fade-in. It then plays a plea, moves the view to Camera2 and opens Carver's conversation.
/// </summary>
public class mv_1707_intro : Cutscene
{
	public UnityEngine.Camera Camera2;
	public UnityEngine.AudioClip pleadSound;
	
	protected override void PreScene()
	{
		TeleportParty("WP_1707_CUT1");

		CharacterAnimation("Carver", ConversationAnimationType.Angry, true);

		CharacterAnimation("Nevour", ConversationAnimationType.Fearful, true);
	}
	
	protected override System.Collections.IEnumerator Scene()
	{
		yield return base.StartCoroutine(ScreenFadeIn());

		yield return new UnityEngine.WaitForSeconds(0.500000F);

		PlaySound(pleadSound);

		yield return new UnityEngine.WaitForSeconds(1.000000F);

		// Awaited, so the final 1-second hold starts after the move ends.
		yield return base.StartCoroutine(CameraMove(Camera2, CAMERA_SPEED_MEDIUM));

		yield return new UnityEngine.WaitForSeconds(1.000000F);

		Stop();
	}
	
	protected override void PostScene()
	{
		Script.StartConversation("Carver");
	}
}
