/// <summary>
/// Teleports the party and poses Bibish pleading and Caleb angry before the fade-in. It then plays
/// a plea, holds for two seconds, moves to Camera2 and opens Caleb's conversation.
/// </summary>
public class mv_1807_intro : Cutscene
{
	public UnityEngine.Camera Camera2;
	public UnityEngine.AudioClip pleadSound;
	
	protected override void PreScene()
	{
		TeleportParty("WP_1807_CUT1");

		CharacterAnimation("Bibish", ConversationAnimationType.Plead, true);

		CharacterAnimation("Caleb", ConversationAnimationType.Angry, true);
	}
	
	protected override System.Collections.IEnumerator Scene()
	{
		yield return base.StartCoroutine(ScreenFadeIn());

		yield return new UnityEngine.WaitForSeconds(0.500000F);

		PlaySound(pleadSound);

		yield return new UnityEngine.WaitForSeconds(2.000000F);

		// Awaited, so the last 1-second hold follows the move.
		yield return base.StartCoroutine(CameraMove(Camera2, 0.500000F));

		yield return new UnityEngine.WaitForSeconds(1.000000F);

		Stop();
	}
	
	protected override void PostScene()
	{
		Script.StartConversation("Caleb");
	}
}
