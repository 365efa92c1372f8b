/*
 * Sibana draws weapons and stabs Jamiya, and a blood effect and a hit reaction play on Jamiya.
 * PostScene records Jamiya as dead in the plot table before Sibana's conversation.
 */
using System.Collections;
using UnityEngine;

public class mv_1404_jamiya : Cutscene
{
	public Camera		Camera1e;
	public AudioClip	stabSound;
	public AudioClip	ouchSound;

	protected override void PreScene()
	{
		// Both turns are started in PreScene without waiting, so they may still be running when
		// the camera move begins.
		StartCoroutine(CharacterFace("Sibana", "Jamiya"));
		StartCoroutine(CharacterFace("Jamiya", "Sibana"));
	}
	
	protected override IEnumerator Scene()
	{
		yield return StartCoroutine(CameraMove(Camera1e, 0.5f));
		Character jamiya = Script.GetCharacter("Jamiya");
		Combatant sibana = Script.GetCombatant("Sibana");
		sibana.DrawWeapons(true, true);

		yield return new WaitForSeconds(1.0f);
		PlaySound(stabSound);
		CharacterAnimation("Sibana", "c-atk3_Sm1h", false);

		// A camera-speed constant is used here as a wait in seconds between the stab and the hit
		// reaction.
		yield return new WaitForSeconds(CAMERA_SPEED_MEDIUM_FAST);

		VisualEffect.ApplyToCreature(jamiya, ModelNodeType.Chest, VisualEffectType.Blood, 0.8f);
		CharacterAnimation("Jamiya", "c-dmgfrnt1_Sm1h", false);		
		PlaySound(ouchSound);

		yield return new WaitForSeconds(CAMERA_SPEED_MEDIUM_FAST);
		CharacterAnimation("Jamiya", ConversationAnimationType.Sick, true);
		yield return new WaitForSeconds(2.0f);
		Stop();
	}

	protected override void PostScene()
	{
		// The plot flag is set before the conversation opens, so that conversation can already
		// read Jamiya as dead.
		PlotTable.SetPlotFlag("MQ102_JAMIYA", "Dead", 1);
		Script.StartConversation("Sibana");
	}
}
