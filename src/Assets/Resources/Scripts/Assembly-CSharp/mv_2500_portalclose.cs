using UnityEngine;
using System.Collections;

//
// Portal Close Cutscene (mv_2500_headrise)
// Gorgoth Encounter
//
public class mv_2500_portalclose : Cutscene
{
	// Cameras
	public Camera Camera1e = null;
	
	public GameObject portalObject = null;

	protected override IEnumerator Scene()
	{
		// Get Gorgoth head
		Character head = Script.GetCharacter("Gorgoth Head");
		
		// Get Gorgoth body
		Character body = Script.GetCharacter("Gorgoth");
		if (body != null) 
		{
			yield return StartCoroutine(WatchEnemyDie(body)); // waitforseconds is inside
		}
		// Get Gorgoth head if the body is gone
		else if (head != null) 
		{
			if (head.transform.position.y > -100f) 
			{
				yield return StartCoroutine(WatchEnemyDie(head)); // waitforseconds is inside
			}
		}
		
		// Camera
		yield return StartCoroutine(CameraMove(Camera1e, CAMERA_SPEED_MEDIUM));
		
		// Wait
		yield return new WaitForSeconds(1f);

		// Shake the camera & destroy portal
		StartCoroutine(CameraShake(4f, 0.1f));
		portalObject.SendMessage("Close");
		
		// Wait
		yield return new WaitForSeconds(4f);
		
		if(Party.Companion != null)
		{
			Party.Companion.Animations.PlayConversationAnimation(ConversationAnimationType.DustOff);
		}
		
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
	}
	
	private IEnumerator WatchEnemyDie(Character enemy) 
	{
		// Look at Character
		Quaternion originalRotation = Camera1.transform.rotation;
		CameraLookAt(enemy.transform.position);
		
		// Wait for death to finish
		yield return new WaitForSeconds(5f);
		
		// Restore camera rotation
		Camera1.transform.rotation = originalRotation;
	}
}
