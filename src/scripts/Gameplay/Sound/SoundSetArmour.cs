/*
 * Armour sound set that picks a hit clip from the attacking weapon and a random rustle clip, using
 * SoundSet's random pickers for the paired clips.
 */
using UnityEngine;

public class SoundSetArmour : SoundSet
{
	//
	// Members
	//

	public AudioClip HitFist1;
	public AudioClip HitFist2;
	public AudioClip HitBlunt1;
	public AudioClip HitBlunt2;
	public AudioClip HitSlash1;
	public AudioClip HitSlash2;
	public AudioClip HitPierce1;
	public AudioClip HitPierce2;
	public AudioClip HitArrow1;
	public AudioClip HitArrow2;
	public AudioClip HitCritical1;

	public AudioClip Rustle1;
	public AudioClip Rustle2;
	public AudioClip Rustle3;
	public AudioClip Rustle4;
	public AudioClip Rustle5;
	
	
	//
	// Methods
	//

	public AudioClip GetHitSound(InventoryItemWeapon weapon, AttackInfoType info)
	{
		// A critical hit always plays HitCritical1, whatever the weapon.
		if (info.isCritical)
		{
			return HitCritical1;
		}

		// choose sound based on attacker and victim
		if (weapon != null)
		{
			WeaponType style = weapon.weaponType;
			
			// handle natural weapons appropriately
			if (style == WeaponType.None)
			{
				// Natural weapons (WeaponType.None) go by damage type: piercing uses the fist
				// clips, bludgeoning uses the blunt clips, and anything else uses the slash clips.
				if (weapon.damageType == DamageType.Piercing)
				{
					return GetRandomSound(HitFist1, HitFist2);
				}
				else if (weapon.damageType == DamageType.Bludgeoning)
				{
					return GetRandomSound(HitBlunt1, HitBlunt2);
				}
				
				return GetRandomSound(HitSlash1, HitSlash2);
			}
			
			// handle wielded weapons appropriately
			if (style == WeaponType.Fist)
			{
				return GetRandomSound(HitFist1, HitFist2);
			}
			else if (style == WeaponType.LongBow || style == WeaponType.CrossBow)
			{
				return GetRandomSound(HitArrow1, HitArrow2);
			}
			else if (style == WeaponType.Club || style == WeaponType.Mace || style == WeaponType.Flintlock)
			{
				return GetRandomSound(HitBlunt1, HitBlunt2);
			}
			else if (style == WeaponType.Dagger || style == WeaponType.ShortSword)
			{
				return GetRandomSound(HitPierce1, HitPierce2);
			}
			
			// Weapon types not listed above fall back to the slash clips.
			return GetRandomSound(HitSlash1, HitSlash2);
		}

		// A non-critical hit with no weapon gives no sound.
		return null;
	}

	public AudioClip GetRustleSound()
	{
		AudioClip result = null;
		
		// choose either sound a fifth of the time each
		int choice = Random.Range(1, 6);
		// Random.Range(1, 6) yields 1 to 5, one rustle slot each with a chance of 1 in 5; an empty
		// slot returns null with no fallback to another clip.
		if (choice == 1)
		{
			result = Rustle1;
		}
		else if (choice == 2)
		{
			result = Rustle2;
		}
		else if (choice == 3)
		{
			result = Rustle3;
		}
		else if (choice == 4)
		{
			result = Rustle4;
		}
		else
		{
			result = Rustle5;
		}

		return result;
	}
}
