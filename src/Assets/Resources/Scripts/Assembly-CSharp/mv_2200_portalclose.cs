using UnityEngine;
using System.Collections;

//
// Portal Close Cutscene (mv_2200_lich)
// Jagharam Lich Burial Chamber, where player makes the Risen
//
public class mv_2200_portalclose : Cutscene
{
	// Cameras
	public Camera Camera2 = null;
	public Camera Camera2e = null;
	
	public GameObject portalObject = null;
	
	// VFX
	public GameObject lichDeathVfx = null;
	
	protected override IEnumerator Scene()
	{
		// Focus on Lich
		Vector3 offset = new Vector3(0.75f, 1.5f, 0.75f);
		CameraFocusOn("Jagharam Lich", offset, true);
		
		// If the Lich is still alive, watch it die
		Character lich = Script.GetCharacter("Jagharam Lich");
		if (lich != null) 
		{
			// Boom!
			Vector3 lichPosition = lich.transform.position;
			GameObject vfx = Instantiate(this.lichDeathVfx, lichPosition, Quaternion.identity) as GameObject;
			
			// Pause
			yield return new WaitForSeconds(3f);
			
			// Stop VFX
			VisualEffect.Stop(vfx);
			
			// Pause
			yield return new WaitForSeconds(1f);
			
			// Destroy VFX
			Destroy(vfx);
		}
		
		// Switch to the top-down shot
		CameraSwitch(Camera2);
		yield return new WaitForSeconds(1f);
		
		// View the main portal
		yield return StartCoroutine(CameraMove(Camera2e, CAMERA_SPEED_MEDIUM));
		
		// Wait
		yield return new WaitForSeconds(1f);
		
		// Companion awakens
		if (Party.Companion != null && Party.Companion.Animations.IsLyingDown()) 
		{
			Party.Companion.Animations.PlayAwaken();
		}
		
		// Shake the camera & destroy portal
		StartCoroutine(CameraShake(4f, 0.1f));
		portalObject.SendMessage("Close");
		
		// Wait
		yield return new WaitForSeconds(4f);
		
		// Stop scene
		Stop();
	}
	
	protected override void PostScene()
	{
		// Destroy the portal and remove from scene table
		Placeable placeable = portalObject.GetComponent(typeof(Placeable)) as Placeable;
		if (placeable != null) 
		{
			Level.DestroySceneObject(placeable.gameObject, 0.0f);
		}
		
		// Start Hisham conversation
		if (Party.Companion != null)
		{
			Party.Companion.InterjectionCurrent = InterjectionID.PortalTrigger3;
			Script.StartConversation(Party.Companion.name);
		}
	}
}
