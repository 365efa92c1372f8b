using UnityEngine;

// This class uses the HUD system to advertise how to initiate an action
public class TriggerHudAction : MonoBehaviour 
{
	public HudActionType actionType;
	public bool showDuringCombat;
	
	// Scene object
	private SceneObject mySceneObject;
	
	// By default, the SceneObject.DisplayName is presented, if this flag is true
	public bool displayMessage = true;
	
	//--------
	// Unity
	//--------
	
	//----------------------------------------------------------------------------
	// Set the layer to trigger from layermask (needs to be done in code)
	//	- Same for all triggers
	//----------------------------------------------------------------------------
	public void Start()
	{
		// Get object reference
    	mySceneObject = base.gameObject.transform.root.GetComponent(typeof(SceneObject)) as SceneObject;
		
		//Set to Trigger Layer
    	gameObject.layer = Constants.LAYER_TRIGGER;
	}
	
	//----------------------------------------------------------------------------
	// Detect collisions
	//	- Fire when anything triggers
	//----------------------------------------------------------------------------
	public virtual void OnTriggerEnter(Collider collisionInfo)
	{
		if(Player.IsPlayer(collisionInfo.gameObject) && mySceneObject != null && (mySceneObject.SceneState == SceneStateType.Default || mySceneObject.SceneState == SceneStateType.Active))
			FireTrigger(true);
	}
	
	public virtual void OnTriggerExit(Collider collisionInfo)
	{
		if(Player.IsPlayer(collisionInfo.gameObject) && mySceneObject != null && (mySceneObject.SceneState == SceneStateType.Default || mySceneObject.SceneState == SceneStateType.Active))
			FireTrigger(false);
	}
	
	public virtual void OnTriggerStay(Collider collisionInfo)
	{
		if(Player.IsPlayer(collisionInfo.gameObject) && mySceneObject != null && (mySceneObject.SceneState == SceneStateType.Default || mySceneObject.SceneState == SceneStateType.Active))
			FireTrigger(true);
	}
	
	
	//----------------------------------------------------------------------------
	// Detect collisions
	//----------------------------------------------------------------------------
	
	// Send the trigger effect to the HUD/Camera
	protected virtual void FireTrigger(bool isInsideTrigger)
	{
		if(isInsideTrigger)
		{
			if(!ConversationEngine.Playing && Player.HUD.AdvertiseAction(actionType, showDuringCombat, gameObject.transform.parent.gameObject))
			{
				DisplayMessage(true);		
			}
		}
		else
		{
			Player.HUD.AdvertiseAction(HudActionType.None, showDuringCombat, null);
			DisplayMessage(false);
		}	
	}
	
	//----------------------------------------------------------------------------
	// Display message to screen, if any (if DisplayMessage is set to true)
	//----------------------------------------------------------------------------
	 protected void DisplayMessage(bool show)
	{
		if(displayMessage)
		{
			if(show)
			{
				if(!Player.Character.Combat || Player.Character.CombatMode == CombatModeType.Stealth)
				{
					if(mySceneObject != null)
						Player.HUD.DisplayMessage(mySceneObject.DisplayName, HudMessageType.Normal);
				}
			}
			else
			{
				Player.HUD.DisplayMessage(null, HudMessageType.Normal);
			}
		}
	}
}
