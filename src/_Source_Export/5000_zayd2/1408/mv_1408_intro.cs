/// <summary>
/// Teleports the party to a waypoint, fades in and plays a sound. The guard then plays a
/// trap-disarm animation while the view cuts to Camera2 and pans to Camera3, and PostScene opens
/// the guard's conversation.
/// </summary>
public class mv_1408_intro : Cutscene
{
	public UnityEngine.Camera Camera2;
	public UnityEngine.Camera Camera3;
	public UnityEngine.AudioClip meowSound;
	
	protected override void PreScene()
	{
		TeleportParty("WP_1408_CUT1");
	}
	
	protected override System.Collections.IEnumerator Scene()
	{
		yield return base.StartCoroutine(ScreenFadeIn());
		yield return new UnityEngine.WaitForSeconds(1.300000F);
		
		PlaySound(meowSound);
		
		yield return new UnityEngine.WaitForSeconds(3.000000F);
		
		Character guard=Script.GetCharacter("Mercenary Guard 1");
		
		guard.Animations.PlayDisarmTrap();
		
		CameraSwitch(Camera2);
		
		// Awaited, so the 2-second hold starts only once the move to Camera3 has finished.
		yield return base.StartCoroutine(CameraMove(Camera3, CAMERA_SPEED_MEDIUM));
		
		yield return new UnityEngine.WaitForSeconds(2.000000F);
		
		Stop();
	}
	
	protected override void PostScene()
	{
		Script.StartConversation("Mercenary Guard 1");
	}
}
