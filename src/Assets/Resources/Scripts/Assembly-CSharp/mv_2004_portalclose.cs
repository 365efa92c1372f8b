using UnityEngine;
using System.Collections;

//
// Portal Close Cutscene
//
public class mv_2004_portalclose : Cutscene
{
	// Cameras
	public Camera Camera1e = null;
	
	public GameObject portalObject = null;
	
	protected override IEnumerator Scene()
	{
		// If the Alien Parasite is still alive, watch it die
		Character alien = Script.GetCharacter("Alien Parasite");
		if (alien != null) 
		{
			// Look at Alien Parasite
			Quaternion originalRotation = Camera1.transform.rotation;
			CameraLookAt(alien.transform.position);
			
			// Pause for effect
			float animationDur = alien.ActionPlayAnimation("c-atk5");
			yield return new WaitForSeconds(animationDur);
	
			// Begin death animation
			animationDur = alien.Animations.PlayDeath(null);
			
			// Finish death animation
			yield return new WaitForSeconds(animationDur);
			
			// Wait a few seconds
			yield return new WaitForSeconds(1f);
			
			// Restore camera rotation
			Camera1.transform.rotation = originalRotation;
		}
		
		// Camera
		yield return StartCoroutine(CameraMove(Camera1e, CAMERA_SPEED_MEDIUM));
		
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
		
		// Destroy Parasite
		if (alien != null) 
		{
			Object.Destroy(alien.gameObject);
		}
		
		// Exit scene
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
		
		// Collapse the puddle mesh
		PlotTable.SetPlotFlag("NPC_QUEEN", "Puddle", 0);
		Level.CurrentLevel.Events.SendMessage("UpdatePuddleState");
		
		// Check to see if the xerian portal buttons need removed
		if (GameObject.Find("Events - Area Enter") != null) 
		{
			rv_2004_events events = (GameObject.Find("Events - Area Enter")).GetComponent(typeof(rv_2004_events)) as rv_2004_events;
			if (events != null) 
			{
				events.UpdatePortalState();
			}
		}
		
		// Start Hisham conversation
		if (Party.Companion != null)
		{
			Party.Companion.InterjectionCurrent = InterjectionID.PortalTrigger2;
			Script.StartConversation(Party.Companion.name);
		}
	}
	
}
