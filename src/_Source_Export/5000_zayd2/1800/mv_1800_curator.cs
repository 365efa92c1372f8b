/// <summary>
/// Spawns the Curator from a blueprint at a waypoint and fades in. A greeting plays with a looping
/// plead pose, the view moves to Camera2 over 0.5 seconds, and PostScene opens the Curator's
/// conversation.
/// </summary>
public class mv_1800_curator : Cutscene
{
	public UnityEngine.Camera Camera2;
	public UnityEngine.GameObject curatorBlueprint;
	public UnityEngine.AudioClip greetingSound;
	
	protected override void PreScene()
	{
		Script.CreateObject(curatorBlueprint, "WP_1800_CUT1_CURATOR");
	}
	
	protected override System.Collections.IEnumerator Scene()
	{
		yield return base.StartCoroutine(ScreenFadeIn());

		yield return new UnityEngine.WaitForSeconds(0.500000F);

		PlaySound(greetingSound);

		CharacterAnimation("Curator", ConversationAnimationType.Plead, true);

		// The three half-second waits around the camera move add 1.5 seconds of holds after the
		// fade-in.
		yield return new UnityEngine.WaitForSeconds(0.500000F);

		yield return base.StartCoroutine(CameraMove(Camera2, 0.500000F));

		yield return new UnityEngine.WaitForSeconds(0.500000F);

		Stop();
	}
	
	protected override void PostScene()
	{
		Script.StartConversation("Curator");
	}
}
