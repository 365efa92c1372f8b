/// <summary>
/// Plays a blast scene that is allowed whenever the Exploded flag is nonzero. PreScene hides a map
/// pin, teleports the party and deactivates an exit object. Scene hides the blockade and walks the
/// party forward, then fires dust, a shake, a rock sound and death poses. It restores the blockade,
/// plays awaken animations and waits out the player's. Each companion and pet step is skipped when
/// that member is null.
/// </summary>
public class mv_1412_explosion : Cutscene
{
	
	public UnityEngine.Camera Camera1e;
	public UnityEngine.Camera Camera2;
	public UnityEngine.GameObject dustCloudRef;
	public UnityEngine.AudioClip rocksFallingSound;
	
	protected override bool GetPlayPermit()
	{
		// (flag == 0) == false is the same as flag != 0, so a negative value also allows play.
		return ((PlotTable.GetPlotFlag("SQ005_OLAM", "Exploded")==0)==false);
	}
	
	protected override void PreScene()
	{
		Script.ShowMapPin("MP_1412_AR1413", false);
		
		TeleportParty("WP_1412_BEFORE_EXPLOSION");
		
		Script.SetActive("Exit - 1413", false);
	}
	
	protected override System.Collections.IEnumerator Scene()
	{		
		// The path lookup may return null, so both toggles of rocks are guarded.
		UnityEngine.GameObject rocks=UnityEngine.GameObject.Find("/TSS_AR1412/AR1412/TL_SCH_SewerBlockade");
		
		if(rocks!=null) rocks.SetActive(false);
		
		PartyResetAnimations();
		
		yield return new UnityEngine.WaitForSeconds(CAMERA_SPEED_MEDIUM);
		
		yield return base.StartCoroutine(ScreenFadeIn());
		
		// Not awaited, so the camera move and the footsteps run alongside the walk.
		base.StartCoroutine(CameraMove(Camera1e, CAMERA_SPEED_MEDIUM));
		
		base.StartCoroutine(PlayFootstepSounds(true, true, 5.000000F));
		
		if(Party.Companion!=null)
		base.StartCoroutine(CharacterMove(Party.Companion.name, "WP_1412_AFTER_EXPLOSION_COMPANION", true));
		
        if(Party.Pet!=null) 
		base.StartCoroutine(CharacterMove(Party.Pet.name, "WP_1412_AFTER_EXPLOSION_PET", true));
		
		// Only the player's walk is awaited, so the blast starts when the player arrives, whether
		// or not the companion and pet have.
		yield return base.StartCoroutine(CharacterMove("Player", "WP_1412_AFTER_EXPLOSION_PLAYER", true));
		
		VisualEffect.Start(dustCloudRef);
		
		base.StartCoroutine(CameraShake(1.900000F, 0.100000F));
		
		audio.clip=rocksFallingSound;
		audio.Play();
		
		Player.Character.Animations.PlayDeath(null);
		
		if(Party.Companion!=null) Party.Companion.Animations.PlayDeath(null);
		
        if(Party.Pet!=null) Party.Pet.Animations.PlayDeath(null);
		
		yield return new UnityEngine.WaitForSeconds(1.500000F);
		
		if(rocks!=null) rocks.SetActive(true);
		
		CameraSwitch(Camera2);
		
		yield return new UnityEngine.WaitForSeconds(1.500000F);
		
		VisualEffect.Stop(dustCloudRef);
		
		// Only the player's awaken length sets the wait; the durations for the companion and pet
		// are ignored.
		float dur=Player.Character.Animations.PlayAwaken();
		
		if(Party.Companion!=null) Party.Companion.Animations.PlayAwaken();
		
        if(Party.Pet!=null) Party.Pet.Animations.PlayAwaken();
		
		yield return new UnityEngine.WaitForSeconds(dur);
		
		Player.Character.Animations.PlayConversationAnimation(ConversationAnimationType.DustOff);
		
		if(Party.Companion!=null) Party.Companion.ActionTurnHead(Player.Character);
		
		yield return new UnityEngine.WaitForSeconds(1.000000F);
		
		Player.Character.ActionStop(true);
		
		Stop();
	}
}
