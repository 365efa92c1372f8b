/// <summary>
/// Places Shouka, the player and any companion or pet on their waypoints and fades in. Shouka's
/// happy greeting plays while the view moves slowly to Camera1e, and PostScene opens Shouka's
/// conversation.
/// </summary>
public class mv_1600_shouka : Cutscene
{
	public UnityEngine.Camera Camera1e;
	public UnityEngine.AudioClip greetingSound;
	
	protected override void PreScene()
	{
		Script.JumpToWaypoint("Shouka", "WP_1600_SHOUKA");
		
		Script.JumpToWaypoint("Player", "WP_1600_CUT1_PLAYER");
		
		// The companion and pet are optional, so each jump is guarded by a null check.
		if(Party.Companion!=null)
		Script.JumpToWaypoint(Party.Companion.name, "WP_1600_CUT1_COMPANION");
        	
        if(Party.Pet!=null) 
        Script.JumpToWaypoint(Party.Pet.name, "WP_1600_CUT1_PET");
	}

	protected override System.Collections.IEnumerator Scene()
	{
		yield return base.StartCoroutine(ScreenFadeIn());

		CharacterAnimation("Shouka", ConversationAnimationType.Happy);
		
		PlaySound(greetingSound);
		
		yield return new UnityEngine.WaitForSeconds(0.100000F);
		yield return base.StartCoroutine(CameraMove(Camera1e, CAMERA_SPEED_SLOW));
		yield return new UnityEngine.WaitForSeconds(0.100000F);

		Stop();
	}
	
	protected override void PostScene()
	{
		Script.StartConversation("Shouka");
	}
}
