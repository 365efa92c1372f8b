/// <summary>
/// Stops the party and plays a reaction to Zephus. The player turns to him while he looks confused,
/// and the view moves to Camera1e and then cuts through Camera2 and Camera3. He then turns nervous
/// and faces the player, and PostScene opens his conversation.
/// </summary>
public class mv_1415_zephus : Cutscene
{
	
	public UnityEngine.Camera Camera1e;
	public UnityEngine.Camera Camera2;
	public UnityEngine.Camera Camera3;
	public UnityEngine.Camera Camera3e;
	
	protected override void PreScene()
	{
		Party.ActionStop(true);
	}
	
	protected override System.Collections.IEnumerator Scene()
	{
		// Started without waiting, so the turn overlaps the Confused animation and the 2-second
		// wait.
		base.StartCoroutine(CharacterFace("Player", "Zephus"));
		
		CharacterAnimation("Zephus", ConversationAnimationType.Confused);

		yield return new UnityEngine.WaitForSeconds(2.000000F);

		yield return base.StartCoroutine(CameraMove(Camera1e, 0.500000F));
		
		yield return new UnityEngine.WaitForSeconds(1.000000F);

		CameraSwitch(Camera2);

		yield return new UnityEngine.WaitForSeconds(3.000000F);

		CameraSwitch(Camera3);
		
		yield return new UnityEngine.WaitForSeconds(3.000000F);

		CharacterAnimation("Zephus", ConversationAnimationType.Nervous);
		
		yield return base.StartCoroutine(CameraMove(Camera3e, 0.500000F));
		
		base.StartCoroutine(CharacterFace("Zephus", "Player"));
		
		yield return new UnityEngine.WaitForSeconds(3.000000F);

		Stop();
	}
	
	protected override void PostScene()
	{
		Script.StartConversation("Zephus");
	}
}
