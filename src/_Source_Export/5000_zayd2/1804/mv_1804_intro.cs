/// <summary>
/// Teleports the party and poses the watchman dejected and the Scorpion angry before the fade-in. A
/// taunt plays during the move to Camera2. The two then switch to taunt and plead poses for two
/// seconds before the Scorpion's conversation opens.
/// </summary>
public class mv_1804_intro : Cutscene
{
	public UnityEngine.Camera Camera2;
	public UnityEngine.AudioClip scorpionTaunt1Sound;
	
	protected override void PreScene()
	{
		TeleportParty("WP_1804_CUT1");

		CharacterAnimation("Watchman, Scorpion Inside", ConversationAnimationType.Dejected, true);

		CharacterAnimation("The Scorpion", ConversationAnimationType.Angry, true);
	}
	
	protected override System.Collections.IEnumerator Scene()
	{
		yield return base.StartCoroutine(ScreenFadeIn());

		yield return new UnityEngine.WaitForSeconds(0.500000F);

		PlaySound(scorpionTaunt1Sound);

		yield return base.StartCoroutine(CameraMove(Camera2, 0.500000F));

		// The pose switch waits for the camera move to finish.
		CharacterAnimation("The Scorpion", ConversationAnimationType.Taunt, true);

		CharacterAnimation("Watchman, Scorpion Inside", ConversationAnimationType.Plead, true);

		yield return new UnityEngine.WaitForSeconds(2.000000F);

		Stop();
	}
	
	protected override void PostScene()
	{
		Script.StartConversation("The Scorpion");
	}
}
