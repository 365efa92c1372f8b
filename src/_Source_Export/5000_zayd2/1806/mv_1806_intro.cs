/// <summary>
/// Starts a looping threaten pose on the senior Fist of Maljiin and fades in. A laugh plays, the
/// view moves to Camera2, and that character's conversation opens; the party's position is left as
/// it is.
/// </summary>
public class mv_1806_intro : Cutscene
{
	public UnityEngine.Camera Camera2;
	public UnityEngine.AudioClip laughSound;
	
	protected override void PreScene()
	{
		CharacterAnimation("Fist of Maljiin, Senior", ConversationAnimationType.Threaten, true);
	}
	
	protected override System.Collections.IEnumerator Scene()
	{
		yield return base.StartCoroutine(ScreenFadeIn());

		yield return new UnityEngine.WaitForSeconds(0.500000F);

		PlaySound(laughSound);

		yield return base.StartCoroutine(CameraMove(Camera2, CAMERA_SPEED_MEDIUM));

		yield return new UnityEngine.WaitForSeconds(0.500000F);

		Stop();
	}
	
	protected override void PostScene()
	{
		Script.StartConversation("Fist of Maljiin, Senior");
	}
}
