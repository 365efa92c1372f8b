using UnityEngine;

/// <summary>
/// Script of events that a level, trigger, door, placeable, readable, chest or item raises. 
/// The rv_*, tr_*, dv_*, pv_* and iv_* scripts override the events they handle.
/// </summary>
public class EventScript : MonoBehaviour
{
    /// <summary>
    /// The area or trigger was entered. Returning false tells the caller that this script has 
    /// taken over (a cutscene or conversation started) and the usual enter handling should stop.
    /// </summary>
    public virtual bool EventEnter()
    {
        return true;
    }

    /// <summary>
    /// The area or trigger was left
    /// </summary>
    public virtual void EventExit()
    {
    }

    /// <summary>
    /// The door or container was opened
    /// </summary>
    public virtual void EventOpen()
    {
    }

    /// <summary>
    /// The container was closed
    /// </summary>
    public virtual void EventClose()
    {
    }

    /// <summary>
    /// The lock of the door or chest was opened
    /// </summary>
    public virtual void EventUnlock()
    {
    }

    /// <summary>
    /// The readable or text was read
    /// </summary>
    public virtual void EventRead()
    {
    }

    /// <summary>
    /// The placeable or item was used
    /// </summary>
    public virtual void EventUse()
    {
    }

    /// <summary>
    /// The party perceived the secret
    /// </summary>
    public virtual void EventPerceive()
    {
    }
}
