/*
 * Creature sound set: it picks randomly among three attack, battle or damage clips, returns a
 * single death or fall clip, and chooses a hit clip from the weapon and critical flag the same way
 * the armour set does.
 */
using UnityEngine;

public class SoundSetCreature : SoundSet
{
	//
	// Members
	//

	public AudioClip Attack1;
	public AudioClip Attack2;
	public AudioClip Attack3;

	public AudioClip Battle1;
	public AudioClip Battle2;
	public AudioClip Battle3;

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

	public AudioClip Damage1;
	public AudioClip Damage2;
	public AudioClip Damage3;

	public AudioClip Death1;

	public AudioClip Fall1;
	

	//
	// Methods
	//

	public AudioClip GetDamageSound()
	{
		// The three-clip picker chooses a slot at random and, if that slot is empty, falls back to
		// the first filled one in a, b, c order.
		return GetRandomSound(Damage1, Damage2, Damage3);
	}

	public AudioClip GetDeathSound()
	{
		return Death1;
	}

	public AudioClip GetAttackSound()
	{
		return GetRandomSound(Attack1, Attack2, Attack3);
	}

	public AudioClip GetBattleSound()
	{
		return GetRandomSound(Battle1, Battle2, Battle3);
	}

	public AudioClip GetHitSound(InventoryItemWeapon weapon, AttackInfoType info)
	{
		// Criticals return HitCritical1 before the weapon is inspected, even when weapon is null.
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
				// With no wielded weapon type, piercing damage uses the fist clips and bludgeoning
				// uses the blunt clips; other damage types use the slash clips.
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
				// Flintlock shares the blunt clips with club and mace.
				return GetRandomSound(HitBlunt1, HitBlunt2);
			}
			else if (style == WeaponType.Dagger || style == WeaponType.ShortSword)
			{
				return GetRandomSound(HitPierce1, HitPierce2);
			}
			
			return GetRandomSound(HitSlash1, HitSlash2);
		}

		// No weapon and no critical means no hit sound.
		return null;
	}
	
	public AudioClip GetFallSound()
	{
		return Fall1;
	}
}
