/// <summary>
/// Spawns Kaz, teleports the party and prepares the player and Kaz for scripted walking. It then
/// fades in, walks both to stop points with footsteps, turns Kaz to the player and opens his
/// conversation.
/// </summary>
public class mv_1800_kaz : Cutscene
{
	public UnityEngine.GameObject kazBlueprint;
	
	protected override void PreScene()
	{
		Script.CreateObject(kazBlueprint, "WP_1800_CUT2_KAZ");
		
		TeleportParty("WP_1800_CUT2");
        
		CharacterMoveInitialize("Player", false);
		
		CharacterMoveInitialize("Kaz", false);
	}
	
	protected override System.Collections.IEnumerator Scene()
	{
		yield return base.StartCoroutine(ScreenFadeIn());
		
		base.StartCoroutine(PlayFootstepSounds(true, false, 5.000000F));
		
		base.StartCoroutine(CharacterMove("Player", "WP_1800_CUT2_PLAYER_STOP", false));

		// Only Kaz's walk is awaited, so the facing turn starts as soon as Kaz arrives.
		yield return base.StartCoroutine(CharacterMove("Kaz", "WP_1800_CUT2_KAZ_STOP", false));

		yield return base.StartCoroutine(CharacterFace("Kaz", "Player"));

		yield return new UnityEngine.WaitForSeconds(1.000000F);

		Stop();
	}
	
	protected override void PostScene()
	{
		Script.StartConversation("Kaz");
	}
}
