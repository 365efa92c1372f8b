/// <summary>
/// Runs when the SQ007_LUZATEP Accepted flag is nonzero. It teleports the party, places Shirksine
/// and spawns Derval from a blueprint. It then loops listening and laughing animations with a laugh
/// sound, moves to Camera2 and opens Shirksine's conversation.
/// </summary>
public class mv_1702_intro : Cutscene
{
	public UnityEngine.GameObject dervalBlueprint;
	public UnityEngine.Camera Camera2;
	public UnityEngine.AudioClip maleLaughingSound;
	
	protected override bool GetPlayPermit()
	{
		// The same as flag != 0, so any nonzero value, negative included, permits the scene.
		return ((PlotTable.GetPlotFlag("SQ007_LUZATEP", "Accepted")==0)==false);
	}
	
	protected override void PreScene()
	{
		TeleportParty("WP_1702_CUT1");
		
		Script.JumpToWaypoint("Shirksine", "WP_1702_SHIRKSINE");
		
		Script.CreateObject(dervalBlueprint, "WP_1702_DERVAL");
	}
	
	protected override System.Collections.IEnumerator Scene()
	{
		yield return base.StartCoroutine(ScreenFadeIn());

		CharacterAnimation("Shirksine", ConversationAnimationType.Listening, true);
		
		CharacterAnimation("Derval", ConversationAnimationType.Laugh, true);

		yield return new UnityEngine.WaitForSeconds(0.500000F);

		PlaySound(maleLaughingSound);

		yield return new UnityEngine.WaitForSeconds(1.000000F);

		yield return base.StartCoroutine(CameraMove(Camera2, 0.500000F));

		yield return new UnityEngine.WaitForSeconds(1.000000F);

		Stop();
	}
	
	protected override void PostScene()
	{
		Script.StartConversation("Shirksine");
	}
}
