/// <summary>
/// Runs when the SQ004_SHAFA Accepted flag is nonzero. PreScene teleports the party, spawns four
/// mercenaries and removes the ambient customer. Scene sets two angry and two taunting looping
/// poses and runs a chain of overlapping taunts alongside the move to Camera2. PostScene stops all
/// four poses before opening Mercenary Guard 4's conversation.
/// </summary>
public class mv_1805_intro : Cutscene
{
	public UnityEngine.Camera Camera2;
	public UnityEngine.GameObject merc3Blueprint;
	public UnityEngine.GameObject merc4Blueprint;
	public UnityEngine.GameObject merc5Blueprint;
	public UnityEngine.GameObject merc6Blueprint;
	public UnityEngine.AudioClip taunt1Sound;
	public UnityEngine.AudioClip taunt2Sound;
	public UnityEngine.AudioClip taunt3Sound;
	public UnityEngine.AudioClip taunt4Sound;
	
	protected override bool GetPlayPermit()
	{
		// Equivalent to flag != 0, so unlike the 1704 check, a negative value also permits play.
		return ((PlotTable.GetPlotFlag("SQ004_SHAFA", "Accepted")==0)==false);
	}
	
	protected override void PreScene()
	{
		TeleportParty("WP_1805_CUT1");

		Script.CreateObject(merc3Blueprint, "WP_1805_MERC3");

		Script.CreateObject(merc4Blueprint, "WP_1805_MERC4");

		Script.CreateObject(merc5Blueprint, "WP_1805_MERC5");

		Script.CreateObject(merc6Blueprint, "WP_1805_MERC6");
		
		Script.DestroyObject("Ambient Customer 1805");
	}
	
	protected override System.Collections.IEnumerator Scene()
	{
		yield return base.StartCoroutine(ScreenFadeIn());

		CharacterAnimation("Mercenary Guard 3", ConversationAnimationType.Angry, true);

		CharacterAnimation("Mercenary Guard 4", ConversationAnimationType.Angry, true);

		CharacterAnimation("Mercenary Guard 5", ConversationAnimationType.Taunt, true);

		CharacterAnimation("Mercenary Guard 6", ConversationAnimationType.Taunt, true);

		// Not awaited, so the taunts run alongside the camera move.
		base.StartCoroutine(PlaySounds());

		yield return base.StartCoroutine(CameraMove(Camera2, CAMERA_SPEED_MEDIUM));

		yield return new UnityEngine.WaitForSeconds(1.000000F);

		Stop();
	}
	
	protected override void PostScene()
	{
		CharacterAnimationStop("Mercenary Guard 3");

		CharacterAnimationStop("Mercenary Guard 4");

		CharacterAnimationStop("Mercenary Guard 5");

		CharacterAnimationStop("Mercenary Guard 6");

		Script.StartConversation("Mercenary Guard 4");
	}
	
	/// <summary>
	/// Starts each taunt a little before the previous one ends by waiting for the clip length that
	/// PlaySound returns minus an overlap. For example, a 2.0-second first taunt lets the second
	/// start after 1.4 seconds.
	/// </summary>
	private System.Collections.IEnumerator PlaySounds()
	{
		float dur1=PlaySound(taunt1Sound);
		yield return new UnityEngine.WaitForSeconds(dur1-0.600000F);

		float dur2=PlaySound(taunt2Sound);
		yield return new UnityEngine.WaitForSeconds(dur2-0.400000F);

		float dur3=PlaySound(taunt3Sound);
		yield return new UnityEngine.WaitForSeconds(dur3-0.300000F);

		PlaySound(taunt4Sound);
	}
}
