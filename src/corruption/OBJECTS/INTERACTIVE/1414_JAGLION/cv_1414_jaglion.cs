/*
 * Attacking makes the caged jaglion hostile and moves the party and the jaglion onto the
 * WP_1414_FREE waypoints.
 */
using UnityEngine;

public class cv_1414_jaglion : MonoBehaviour
{
	public void CNX_Attack()
	{
		Script.SetHostile("Jaglion, Caged",true);

		TeleportParty("WP_1414_FREE");
		Script.JumpToWaypoint("Jaglion, Caged","WP_1414_FREE_JAGLION");
	}
	
	/// <summary>
	/// Builds each waypoint name from the prefix, e.g. WP_1414_FREE_PLAYER. The companion and pet
	/// move by their object names and only if present.
	/// </summary>
	private void TeleportParty(string waypointPrefix)
	{
		Script.JumpToWaypoint("Player",waypointPrefix+"_PLAYER");

		if(Party.Companion != null)
		{
			Script.JumpToWaypoint(Party.Companion.name,waypointPrefix+"_COMPANION");
		}
		
		if(Party.Pet != null)
		{
			Script.JumpToWaypoint(Party.Pet.name,waypointPrefix+"_PET");
		}
	}
}
