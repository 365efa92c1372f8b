/*
 * Keeps the player's single companion and single pet in static slots and drives all party members
 * as a group. Assigning a slot saves and destroys the previous occupant, loads and hires the new
 * one, and records its name on the player character. The teleport methods place the player first
 * and then move each member beside them: offsets around the player are probed for free space,
 * falling back to the requested offset if none is clear. The remaining methods apply one action to
 * the player, then to the companion and pet when present.
 */
using UnityEngine;

public class Party
{
   	private static Companion myCompanion = null;
	public static  Companion Companion
	{
		get
		{
			return myCompanion;
		}
		set 
		{
			// The outgoing companion is unhired and saved before its GameObject is destroyed, so
			// its state is stored while the object still exists.
			if (myCompanion != null)
			{
				myCompanion.Hired = false;
				myCompanion.OnSaveData();
				Object.Destroy(myCompanion.gameObject);
			}
			myCompanion = value;
			if (myCompanion != null)
			{
				myCompanion.OnLoadData();
				myCompanion.Hired = true;
				// The player character keeps only the name; assigning null clears it.
				Player.Character.Companion = myCompanion.name;
			}
			else
			{
				Player.Character.Companion = null;
			}
		}
	}
	
	private static Pet myPet;
	public static Pet Pet
	{
		get
		{
			return myPet;
		}
		set 
		{
			// Same swap sequence as the companion slot: unhire, save, destroy, then load and hire
			// the new pet.
			if (myPet != null)
			{
				myPet.Hired = false;
				myPet.OnSaveData();
				Object.Destroy(myPet.gameObject);
			}
			myPet = value;
			if (myPet != null)
			{
				myPet.OnLoadData();
				myPet.Hired = true;
				Player.Character.Pet = myPet.name;
			}
			else
			{
				Player.Character.Pet = null;
			}
		}
	}
	
	public static void TeleportToWaypoint(string waypointName)
	{
		if (waypointName != null)
		{
			// The leading "/" restricts the lookup to root-level objects with that exact name. A
			// null name does nothing and logs no error.
			var go = GameObject.Find("/" + waypointName);
			if (go != null)
			{
				// Stopping the current action first keeps movement or animation in progress from
				// carrying on after the jump.
				Player.Character.ActionStop(true);		
				Player.Character.transform.position = go.transform.position;	
				Player.Character.transform.rotation = go.transform.rotation;
				TeleportPartyToPlayer();
			}
			else
			{
				Debug.LogError("Invalid Waypoint: " + waypointName);
			}
		}
	}
	
	public static void TeleportToLocation(Location location)
	{
		Player.Character.ActionStop(true);		
		Player.Character.transform.position = location.Position;	
		Player.Character.transform.rotation = location.Rotation;
		TeleportPartyToPlayer();
	}
	
	
	// teleports all party members to be near the player, avoiding obstacles if possible	
	public static void TeleportPartyToPlayer()
	{
		if (Companion != null)
		{
			TeleportPartyMemberToPlayer(Companion, 1.1f, Vector3.right);
		}
	
		if (Pet != null)
		{
			// The pet has its own placement routine rather than the offset search used for the
			// companion.
			Pet.TeleportToPlayer();
		}
	}
	
	// teleports a party member to be near the player, avoiding obstacles if possible	
	public static void TeleportPartyMemberToPlayer(Character member)
	{
		TeleportPartyMemberToPlayer(member, 1.1f, Vector3.right);
	}
	
	// teleports a party member to be near the player, avoiding obstacles if possible	
	public static void TeleportPartyMemberToPlayer(Character member, float offset, Vector3 direction)
	{	
		if (member != null)
		{
			member.ActionStop(true);
			
			// try to position them next to the player
			var bestOffset = offset;
			var success = false;			
			// Each pass tries the requested direction, then right, left, back and forward, all in
			// the player's local space. The distance grows by 1 after each pass, so with offset
			// 1.1 the passes test 1.1, 2.1 and 3.1 units away.
			for (int i = 0; i < 3; i++)
			{
				if (TeleportMember(member, bestOffset * direction)) 				
				{
					success = true;
					break;
				}

				if (TeleportMember(member, bestOffset * Vector3.right)) 				
				{
					success = true;
					break;
				}

				if (TeleportMember(member, bestOffset * -Vector3.right)) 				
				{
					success = true;
					break;
				}

				if (TeleportMember(member, bestOffset * -Vector3.forward)) 				
				{
					success = true;
					break;
				}

				if (TeleportMember(member, bestOffset * Vector3.forward)) 				
				{
					success = true;
					break;
				}

				bestOffset++;
			}
			
			// When all fifteen probes fail, the member is placed at the original offset, snapped
			// to the ground, without any obstacle check.
			if (!success)
			{
				var ppos = Player.Character.transform.position + Player.Character.transform.TransformDirection(offset * direction);
				member.transform.rotation = Player.Character.transform.rotation;
				member.transform.position = GetGroundPosition(ppos);
			}
		}
	}
		
	// tests if this party member can be teleported to an offset next to the player
	// returns true if a teleport was possible
	private static bool TeleportMember(Character member, Vector3 offset)
	{
		bool success = false;
		
		// player is about x feet tall and or radius half x feet;
		var ppos = new Vector3(0, 0.5f, 0) + Player.Character.transform.position + 
			Player.Character.transform.TransformDirection(offset);
		
		if (!IsSphereCollision(ppos))
		{
			RaycastHit rayCast;
			int mask = -3845;
			
			// A blocked line of sight from the player to the probe point rejects spots behind
			// walls even when the spot itself is free.
			if (!Physics.Linecast(Player.Character.transform.position + new Vector3(0, 0.5f, 0), 
				ppos, out rayCast, mask))
			{
				member.transform.rotation = Player.Character.transform.rotation;
				member.transform.position = GetGroundPosition(ppos);
				success = true;
			}
		}		
		return success;
	}	
	
	// see if the specified position has any overlaps with other objects
	private static bool IsSphereCollision(Vector3 position)
	{
		bool isCollision = false;
		// x, z, radius
		int mask = ~(Constants.LAYER_MASK_IGNORERAYS | Constants.LAYER_MASK_WATER | Constants.LAYER_MASK_MAP);
		
		// A 0.5-unit sphere roughly matches the member's body; only non-trigger colliders count as
		// blocking.
		Collider[] hitColliders = Physics.OverlapSphere(position, 0.5f, mask);
		foreach(Collider area in hitColliders)
		{
			if (!area.isTrigger)
			{
				isCollision = true;
				break;
			}
		}	
		return isCollision;
	}
	
	// get ground position based upon arbitrary point in space
	private static Vector3  GetGroundPosition(Vector3 position)
	{
		// shoot a raycast from the position, up and down to test if the ground is there
		RaycastHit rayCast;
		
		int mask = ~(Constants.LAYER_MASK_IGNORERAYS | Constants.LAYER_MASK_WATER | Constants.LAYER_MASK_MAP);
		
		// The ray starts 1 unit above the point, so ground up to 1 unit higher than the point is
		// still found. The returned height is the hit plus the skin width; with no hit the point
		// is returned unchanged.
		if (Physics.Raycast(position + Vector3.up, Vector3.down, out rayCast, Mathf.Infinity, mask))
		{
			return new Vector3(position.x, rayCast.point.y + Constants.SKIN_WIDTH, position.z);
		}
		else
		{
			return position;
		}
	}
	
	public static void ActionStop(bool playIdle)
	{
		Player.Character.ActionStop(playIdle);
		
		if (Companion != null)
		{
			Companion.ActionStop(playIdle);
		}
		if (Pet != null)
		{
			Pet.ActionStop(playIdle);
		}
	}
	
	public static void ApplyHealth(int amount)
	{
		Player.Character.ApplyHealth(amount);
		
		if (Companion != null)
		{
			Companion.ApplyHealth(amount);
		}
		if (Pet != null)
		{
			Pet.ApplyHealth(amount);
		}		
	}
	
	public static void RemoveEffect(EffectType effectType)
	{
		// Each member is checked for the effect before removal, so members without it are left
		// untouched.
		if (Player.Character.GetHasEffect(effectType))
		{
			Player.Character.RemoveEffect(effectType);
		}
		
		if (Companion != null && Companion.GetHasEffect(effectType))
		{
			Companion.RemoveEffect(effectType);
		}
		if (Pet != null && Pet.GetHasEffect(effectType))
		{
			Pet.RemoveEffect(effectType);
		}		
	}
	
	public static void ApplyRest()
	{
		Player.Character.ApplyRest();
		
		if (Companion != null)
		{
			Companion.ApplyRest();
		}
		if (Pet != null)
		{
			Pet.ApplyRest();
		}		
	}	

	public static void ActionStealth(bool isStealthy)
	{
		// Both branches pass the flag on unchanged to the player, the companion and the pet.
		if (isStealthy)
		{
			Player.Character.ActionStealth(true);
			
			if (Companion != null)
			{
				Companion.ActionStealth(true);
			}
			if (Pet != null)
			{
				Pet.ActionStealth(true);
			}
		}
		else
		{
			Player.Character.ActionStealth(false);
			if (Companion != null)
			{
				Companion.ActionStealth(false);
			}
			if (Pet != null)
			{
				Pet.ActionStealth(false);
			}
		}
	}
	
	/// <summary>
	/// Targets are cleared whether combat is being entered or left, so no member keeps an old
	/// target.
	/// </summary>
	public static void Combat(bool b)
	{
		Player.Character.Combat = b;
		Player.Character.Target = null;
		
		if (Companion != null)
		{
			Companion.Combat = b;
			Companion.Target = null;
		}
		if (Pet != null)
		{
			Pet.Combat = b;
			Pet.Target = null;
		}
	}
	
	public static void Show(bool visible)
	{
		Player.Character.Show(visible);
		if (Companion != null)
		{
			Companion.Show(visible);
		}
		if (Pet != null)
		{
			Pet.Show(visible);
		}
	}
	
	/// <summary>
	/// Only the companion and pet are affected; the player is not.
	/// </summary>
	public static void ActionShush()
	{
		if (Companion != null)
		{
			Companion.ActionShush();
		}
		
		if (Pet != null)
		{
			Pet.ActionShush();
		}
	}
}
