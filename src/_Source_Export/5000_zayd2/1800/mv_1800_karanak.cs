/// <summary>
/// Places the player, and the companion and pet where present, at start waypoints before the scene
/// begins. The scene fades in, moves the cameras and walks the party to their marks while footsteps
/// play. It then poses the party by the MQ301_KARANAK plot flags. Afterwards two rope items are
/// taken, the party is teleported and the companion's conversation starts.
/// </summary>
public class mv_1800_karanak : Cutscene
{
	public UnityEngine.Camera Camera1e;
	public UnityEngine.Camera Camera2;
	public UnityEngine.Camera Camera2e;
	
	protected override void PreScene()
	{
		Script.JumpToWaypoint("Player", "WP_1800_CUT3_PLAYER_START");
		
		if(Party.Companion!=null)
		Script.JumpToWaypoint(Party.Companion.name, "WP_1800_CUT3_COMPANION_START");
			
		if(Party.Pet!=null) 
        Script.JumpToWaypoint(Party.Pet.name, "WP_1800_CUT3_PET_START");
	}
	
	protected override System.Collections.IEnumerator Scene()
	{
		PartyResetAnimations();
		
		yield return base.StartCoroutine(ScreenFadeIn());

		yield return base.StartCoroutine(CameraMove(Camera1e, CAMERA_SPEED_MEDIUM));
		
		yield return new UnityEngine.WaitForSeconds(1.000000F);

		CameraSwitch(Camera2);
        	
		// Started without yield, so the slow pan runs alongside the footsteps and walking below.
		base.StartCoroutine(CameraMove(Camera2e, CAMERA_SPEED_SLOW));

		base.StartCoroutine(PlayFootstepSounds(true, false, 5.000000F));

		if(Party.Companion!=null)
		base.StartCoroutine(CharacterMove(Party.Companion.name, "WP_1800_CUT3_COMPANION", false));
		
        if(Party.Pet!=null) 
		base.StartCoroutine(CharacterMove(Party.Pet.name, "WP_1800_CUT3_PET", false));
        	
		// Only the player's walk is awaited, so the companion and pet may still be moving when the
		// poses are set.
		yield return base.StartCoroutine(CharacterMove("Player", "WP_1800_CUT3_PLAYER", false));
		
		if(PlotTable.GetPlotFlag("MQ301_KARANAK", "Deal")!=0)
		{
			CharacterAnimation("Player", ConversationAnimationType.DustOff);
			
			if(Party.Companion!=null)
			CharacterAnimation(Party.Companion.name, ConversationAnimationType.ArmsCrossed);
		}
		
		// Checked separately from Deal, so if both flags are nonzero both blocks run and these
		// calls come second.
		if(PlotTable.GetPlotFlag("MQ301_KARANAK", "Fight")!=0)
		{
			CharacterAnimation("Player", ConversationAnimationType.Nervous);
			
			if(Party.Companion!=null)
			CharacterAnimation(Party.Companion.name, ConversationAnimationType.ArmsCrossed);
		}

		yield return new UnityEngine.WaitForSeconds(2.000000F);

		Stop();
	}
	
	protected override void PostScene()
	{
		Player.Inventory.TakeInventoryItem("it_qu_mq301_rope");
		
		Player.Inventory.TakeInventoryItem("it_qu_mq301_rope");
		
		TeleportParty("WP_1800_CUT3");
		
		if(Party.Companion!=null)
		Script.StartConversation(Party.Companion.name);
	}
}
