/// <summary>
/// Teleports the party and reveals the quatnoots with a move to Camera1e and a cut to Camera2,
/// followed by nervous and confused party reactions. Five quatnoots then run in staggered order
/// with squeak and attack sounds, ending on a battlecry. PostScene marks eight quatnoots hostile,
/// three more than the scene moves.
/// </summary>
public class mv_2000_quatnoots : Cutscene
{
	public UnityEngine.Camera Camera1e;
	public UnityEngine.Camera Camera2;
	public UnityEngine.AudioClip quatnootSqueak;
	public UnityEngine.AudioClip quatnootAttack;
	public UnityEngine.AudioClip quatnootBattlecry;
	
	protected override void PreScene()
	{
		TeleportParty("WP_2000_CUT1");
	}
	
	protected override System.Collections.IEnumerator Scene()
	{
		yield return base.StartCoroutine(ScreenFadeIn());

		yield return new UnityEngine.WaitForSeconds(1.000000F);

		yield return base.StartCoroutine(CameraMove(Camera1e, CAMERA_SPEED_MEDIUM));

		yield return new UnityEngine.WaitForSeconds(2.000000F);

		CameraSwitch(Camera2);

		CharacterAnimation("Player", ConversationAnimationType.Nervous);

		yield return new UnityEngine.WaitForSeconds(CAMERA_SPEED_MEDIUM);

		// The companion's reaction and facing are skipped when there is no companion; the pet is
		// not handled.
		if(Party.Companion!=null)
		CharacterAnimation(Party.Companion.name, ConversationAnimationType.Confused);

		yield return new UnityEngine.WaitForSeconds(1.250000F);

		base.StartCoroutine(CharacterFace("Player", "Quatnoot 3"));
		
		if(Party.Companion!=null)
		base.StartCoroutine(CharacterFace(Party.Companion.name, "Quatnoot 3"));

		PlaySound(quatnootSqueak);

		// None of the runs are awaited, so they overlap. Counting from here, Quatnoot 2 starts at
		// 3 s, Quatnoot 3 at 4 s, Quatnoot 4 at 4.75 s and Quatnoot 5 at 5.75 s, with the
		// battlecry at 7 s and Stop at 9.25 s.
		base.StartCoroutine(CharacterMove("Quatnoot 1", "WP_2000_CUT1_Q1", false));

		yield return new UnityEngine.WaitForSeconds(3.000000F);

		PlaySound(quatnootAttack);

		base.StartCoroutine(CharacterMove("Quatnoot 2", "WP_2000_CUT1_Q2", false));

		yield return new UnityEngine.WaitForSeconds(1.000000F);

		base.StartCoroutine(CharacterMove("Quatnoot 3", "WP_2000_CUT1_Q3", false));

		PlaySound(quatnootSqueak);

		yield return new UnityEngine.WaitForSeconds(0.750000F);

		base.StartCoroutine(CharacterMove("Quatnoot 4", "WP_2000_CUT1_Q4", false));

		yield return new UnityEngine.WaitForSeconds(1.000000F);

		PlaySound(quatnootAttack);

		base.StartCoroutine(CharacterMove("Quatnoot 5", "WP_2000_CUT1_Q5", false));

		yield return new UnityEngine.WaitForSeconds(1.250000F);

		PlaySound(quatnootBattlecry);
		
		yield return new UnityEngine.WaitForSeconds(2.250000F);

		Stop();
	}
	
	protected override void PostScene()
	{
		CharacterHostile("Quatnoot 1");
		
		CharacterHostile("Quatnoot 2");
		
		CharacterHostile("Quatnoot 3");
		
		CharacterHostile("Quatnoot 4");
		
		CharacterHostile("Quatnoot 5");
		
		CharacterHostile("Quatnoot 6");
		
		CharacterHostile("Quatnoot 7");
		
		CharacterHostile("Quatnoot 8");
	}
}
