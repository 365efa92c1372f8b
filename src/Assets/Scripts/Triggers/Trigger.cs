using UnityEngine;

// This class provides the logic shared by every trigger: a volume that raises the EventEnter and EventExit
// of its event script when the player walks in and out, as long as it is activated. A trigger that has been
// switched off stays off when the area is entered again (it is remembered in the plot table).
public class Trigger : MonoBehaviour 
{
	// Script of events raised by this trigger (the event script on this object when not set)
	public EventScript Events;
	
	// Whether the trigger still fires
	private bool isActivated = true;
	
	/// <summary>
	/// Whether the trigger still fires; switching it off is remembered with the game
	/// </summary>
	public bool activated
	{
		get { return isActivated; }
		set
		{
			isActivated = value;
			PlotTable.SetPlotFlag(GetFlagName(), GetKey(), value ? 0 : 1);
		}
	}
	
	//----------------------------------------------------------------------------
	// Init object in starting condition
	//	- Set shared parameters: trigger layer, event script, remembered state
	//----------------------------------------------------------------------------
	public virtual void Awake()
	{
		gameObject.layer = Constants.LAYER_TRIGGER;
		
		if (Events == null)
		{
			Events = (EventScript)GetComponent(typeof(EventScript));
		}
		
		isActivated = (PlotTable.GetPlotFlag(GetFlagName(), GetKey()) == 0);
	}
	
	//----------------------------------------------------------------------------
	// Detect collisions
	//	- The player entering raises EventEnter
	//----------------------------------------------------------------------------
	public virtual void OnTriggerEnter(Collider collisionInfo)
	{
		if (activated && Events && Player.IsPlayer(collisionInfo.gameObject))
		{
			Events.EventEnter();
		}
	}
	
	//----------------------------------------------------------------------------
	// Detect collisions
	//	- The player leaving raises EventExit
	//----------------------------------------------------------------------------
	public virtual void OnTriggerExit(Collider collisionInfo)
	{
		if (activated && Events && Player.IsPlayer(collisionInfo.gameObject))
		{
			Events.EventExit();
		}
	}
	
	//----------------------------------------------------------------------------
	// Plot table variable holding the switched off triggers of this area
	//----------------------------------------------------------------------------
	private string GetFlagName()
	{
		return "_TRIGGER_" + Application.loadedLevelName;
	}
	
	//----------------------------------------------------------------------------
	// Name of the trigger in that table: a trigger inside an object (a secret's)
	// goes by that object's name too, as such triggers share their own name
	//----------------------------------------------------------------------------
	private string GetKey()
	{
		return (transform.parent != null) ? transform.root.name + "/" + name : name;
	}
}
