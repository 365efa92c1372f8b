using UnityEngine;
using System.Collections;

//
// Sandmaw Burrow Emerge (Composite Model)
//
public class mv_2000_sandmaw : Cutscene
{
	// Secondary Camera
	public Camera camera1b = null;
	
	// Sandmaw
	public Enemy sandmaw = null;
	
	// Sounds
	public AudioClip emergeSound = null;

	protected override void PreScene()
	{
		// Stop party movement
		Party.ActionStop(true);
		
		// Hide party
		Party.Show(false);
	}
	
	protected override IEnumerator Scene()
	{
		// Shake the camera
		StartCoroutine(CameraShake(1f, 0.1f));
		
		// Play sand rumble
		PlaySound(this.emergeSound);
		yield return new WaitForSeconds(1f);

		// Activate Sandmaw VFX
		GameObject sandmawVFX = sandmaw.transform.root.FindChild("VFX").gameObject;
		sandmawVFX.SetActive(true);
		VisualEffect.Start(sandmawVFX);
		
		// Show Sandmaw
		sandmaw.Show(true);
		sandmaw.ActionPlayAnimation("c-emerge1_c-hub1");

		// Secondary Camera, Primary Camera Shake
		StartCoroutine(CameraShake(1f, 0.1f));
		StartCoroutine(CameraMove(this.camera1b, CAMERA_SPEED_MEDIUM));
	
		// Wait
		yield return new WaitForSeconds(1f);
		
		// Stop VFX
		VisualEffect.Stop(sandmawVFX);
		
		// Wait for Sandmaw to Finish emerging
		yield return new WaitForSeconds(2.6f);

		// Party Camera Shake
		StartCoroutine(CameraShake(1f, 0.1f));
		
		// Wait
		yield return new WaitForSeconds(3f);
		
		// Stop Scene
		Stop();
		yield break;
	}
	
	protected override void PostScene()
	{
		// Stay facing party direction		
		sandmaw.FaceTowards(Player.Character.transform.position);
		
		// Set hostility
		sandmaw.Hostile = true;
				
		// Enter Combat Mode
		Party.Combat(true);
		
		// Show Party
		Party.Show(true);
	}
}
