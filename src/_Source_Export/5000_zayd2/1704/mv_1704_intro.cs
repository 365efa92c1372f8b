/// <summary>
/// Requires the SQ004_SHAFA Accepted flag to be above zero, then places the guard, Gulzar and the
/// party. The guard's looping angry pose starts before the fade-in, Gulzar welcomes the party with
/// a sound, and the view moves to Camera2 before the guard's conversation opens.
/// </summary>
public class mv_1704_intro : Cutscene
{
	public UnityEngine.Camera Camera2;
	public UnityEngine.AudioClip helloSound;
	
	protected override bool GetPlayPermit()
	{
		// A strictly positive check, so a negative flag blocks this scene.
		return (PlotTable.GetPlotFlag("SQ004_SHAFA", "Accepted") > 0);
	}
	
	protected override void PreScene()
	{
		CharacterTeleport("Mercenary Guard 2", "WP_1704_CUT1_MERC");

		CharacterTeleport("Gulzar", "WP_1704_CUT1_GULZAR");

		TeleportParty("WP_1704_CUT1");
		
		CharacterAnimation("Mercenary Guard 2", ConversationAnimationType.Angry, true);
	}
	
	protected override System.Collections.IEnumerator Scene()
	{
		yield return base.StartCoroutine(ScreenFadeIn());
		yield return new UnityEngine.WaitForSeconds(CAMERA_SPEED_MEDIUM);

		CharacterAnimation("Gulzar", ConversationAnimationType.Welcome, false);

		PlaySound(helloSound);
		
		yield return new UnityEngine.WaitForSeconds(2.500000F);

		yield return base.StartCoroutine(CameraMove(Camera2, 0.500000F));
		
		yield return new UnityEngine.WaitForSeconds(1.000000F);

		Stop();
	}
	
	protected override void PostScene()
	{
		Script.StartConversation("Mercenary Guard 2");
	}
}
