/// <summary>
/// Teleports the party, then draws Sibana's weapons and starts a looping threaten pose before the
/// fade-in. A laugh plays with a move to Camera2, and the scene hands off through CharacterTalk
/// rather than StartConversation.
/// </summary>
public class mv_1802_sibana : Cutscene
{
	public UnityEngine.Camera Camera2;
	public UnityEngine.AudioClip laughSound;
	
	protected override void PreScene()
	{
		TeleportParty("WP_1802_CUT1");
		
		Script.DrawWeapons("Sibana", true, false);
		
		CharacterAnimation("Sibana", ConversationAnimationType.Threaten, true);
	}
	
	protected override System.Collections.IEnumerator Scene()
	{
		yield return base.StartCoroutine(ScreenFadeIn());

		yield return new UnityEngine.WaitForSeconds(0.500000F);

		PlaySound(laughSound);

		yield return base.StartCoroutine(CameraMove(Camera2, CAMERA_SPEED_MEDIUM));

		yield return new UnityEngine.WaitForSeconds(1.000000F);

		Stop();
	}
	
	protected override void PostScene()
	{
		CharacterTalk("Sibana");
	}
}
