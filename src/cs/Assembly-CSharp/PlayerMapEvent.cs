/*
 * Default map travel hook: leaves the destination unchanged and returns false.
 */
using UnityEngine;

public class PlayerMapEvent : MonoBehaviour
{
	public virtual bool EventMapTravel (ref string areaName, ref string waypointName)
	{
		return false;
	}

}
