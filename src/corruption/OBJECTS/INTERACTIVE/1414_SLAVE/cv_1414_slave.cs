/*
 * Attacking turns the slave leader and both slaves hostile, then moves the party and each slave
 * onto its own WP_1414_FREE waypoint.
 */
using UnityEngine;

public class cv_1414_slave : MonoBehaviour
{
	public void CNX_Attack()
	{
		Script.SetHostile("Slave Leader",true);
		Script.SetHostile("Slave 1",true);
		Script.SetHostile("Slave 2",true);

		TeleportParty("WP_1414_FREE");

		// The leader takes SLAVE1, so each slave's waypoint number is one higher than its name
		// number.
		Script.JumpToWaypoint("Slave Leader","WP_1414_FREE_SLAVE1");
		Script.JumpToWaypoint("Slave 1","WP_1414_FREE_SLAVE2");
		Script.JumpToWaypoint("Slave 2","WP_1414_FREE_SLAVE3");
	}
	
	/// <summary>
	/// Appends _PLAYER, _COMPANION or _PET to the prefix; a missing companion or pet is skipped.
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
