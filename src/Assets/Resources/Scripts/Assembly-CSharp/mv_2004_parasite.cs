using UnityEngine;
using System.Collections;

//
// Alien Parasite Birth
//
public class mv_2004_parasite : Cutscene
{
	// Cameras
	public Camera Camera1e = null;
	public Camera Camera2e = null;
	
	// VFX
	public GameObject parasiteBlueprint = null;
	public GameObject gooExplosionRef = null;
	public AudioClip queenHurtSound = null;
	public AudioClip queenDeathSound = null;	
	public AudioClip queenExplodeSound = null;	
	public AudioClip slugRoarSound = null;
	
	protected override void PreScene()
	{
	}
	
	protected override IEnumerator Scene()
	{
		Character queen = Script.GetCharacter("Xerian Queen");
		
		// Camera
		yield return StartCoroutine(CameraMove(Camera1e, CAMERA_SPEED_MEDIUM));

		// Queen Reaction
		PlaySound(this.queenHurtSound);
		queen.ActionPlayAnimation("c-dmgfrnt1");
		yield return new WaitForSeconds(1f);

		// Queen Death
		PlaySound(this.queenDeathSound);
		float animationDur = queen.ActionPlayAnimation("c-death1");
		yield return new WaitForSeconds(animationDur);
		
		// Camera Shake
		StartCoroutine(CameraShake(1f, 0.1f));

		// Explode
		PlaySound(this.queenExplodeSound);
		gooExplosionRef.SetActive(true);
		VisualEffect.Start(gooExplosionRef);
		
		// Remove Queen
		Script.DestroyObject("Xerian Queen");
		
		// Create Parasite
		GameObject go = Script.CreateObject(parasiteBlueprint, "WP_2004_CUT1_PARASITE");
		Character parasite = go.GetComponent(typeof(Character)) as Character;

		yield return new WaitForSeconds(0.1f);

		// Changing plot flag updates the puddle mesh
		PlotTable.SetPlotFlag("NPC_QUEEN", "Puddle", 1);
		Level.CurrentLevel.Events.SendMessage("UpdatePuddleState");

		yield return new WaitForSeconds(0.9f);
		
		// Stop VFX
		VisualEffect.Stop(gooExplosionRef);
		
		yield return new WaitForSeconds(0.2f);
		
		// Parasite battlecry
		parasite.Animations.PlayBattlecry();
		
		// Camera
		yield return StartCoroutine(CameraMove(Camera2e, CAMERA_SPEED_SLOW));

		// Parasite Attack
		animationDur = parasite.ActionPlayAnimation("c-atk3");
		yield return new WaitForSeconds(0.5f);
		
		// Camera Shake
		StartCoroutine(CameraShake(1f, 0.075f));
		
		// Slug Sound
		PlaySound(this.slugRoarSound);

		// Finish attack animation
		yield return new WaitForSeconds(animationDur);
		
		// Wait
		yield return new WaitForSeconds(0.9f);
		
		// Stop Scene
		Stop();
	}
	
	protected override void PostScene()
	{
		// Set Hostility on Alien
		Script.SetHostile("Alien Parasite", true);
	}
	
}
