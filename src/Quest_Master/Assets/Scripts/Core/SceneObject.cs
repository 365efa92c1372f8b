using UnityEngine;

public abstract class SceneObject : MonoBehaviour
{
	// this is the unique content id
	public string guid;
	
	// the preview, as viewable in the quest builder
	public string DisplayName;	
	
	// this is the script of events which causes this scene object to play
	public EventScript Events;
	
	public SceneStateType SceneState;

	// this is the transform used for rendering
	protected Transform myModel;
		
	public virtual void Awake()
	{			
		// get a link to the model object
		myModel = transform.Find("Model");

		SetSceneState(SceneState);
	}
	
	public virtual void SetSceneState(SceneStateType newState)
	{
		SceneState = newState;
		
		var beacon = transform.Find("Beacon");
        if (beacon)
        {   
		    beacon.gameObject.SetActive(newState == SceneStateType.Active);
        }
	}

	public virtual void Show(bool visible)
	{
	}

	// load any information saved
	public virtual void OnLoadData()
	{
	}

	// save any information 
	public virtual void OnSaveData()
	{
	}
	
	public virtual void OnGuidChanged(string newGuid)
	{		
		if (guid != newGuid)
		{
			guid = newGuid;
			OnLoadData();
		}

	}	
}
