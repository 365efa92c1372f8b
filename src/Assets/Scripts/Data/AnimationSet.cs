/*
 * Inspector-set component that maps AnimationType values to clip names and to contact times for
 * attack, chain, leap, parry and block animations. GetName is a plain lookup. GetAttackContactTime
 * first picks an attack type from AttackInfoType, testing leap, then chain 1–5, then number 1–3.
 * It reads that type's base time and scales it by attack speed. Any type without a timing field
 * gives a time of 0.
 */
using UnityEngine;

public class AnimationSet : MonoBehaviour
{	
	// Animation names
	public string Run;
	public string Idle1;
	public string Idle2;
	public string Idle3;
	public string Walk;
	public string Shuffle;
	public string Attack1;
	public string Attack2;
	public string Attack3;
	public string Reload;
	public string Chain1;
	public string Chain2;
	public string Chain3;
	public string Chain4;
	public string Chain5;
	public string Leap1;
	public string Leap2;
	public string Damage1;
	public string Damage2;
	public string Knockback1;
	public string Knockback2;
	public string Parry1;
	public string Block1;
	public string Dodge;
	public string Death1;
	public string Death2;
	public string Awaken1;
	public string Awaken2;
	public string Sheath;
	public string Unsheath;

	// Animation timing	
	public float TimeAttack1;
	public float TimeAttack2;
	public float TimeAttack3;
	public float TimeChain1;
	public float TimeChain2;
	public float TimeChain3;
	public float TimeChain4;
	public float TimeChain5;
	public float TimeLeap1;
	public float TimeLeap2;
	public float TimeParry1;
	public float TimeBlock1;
	public float TimeSheath;
	public float TimeUnsheath;

	// Get attack contact time
	public float GetAttackContactTime(AttackInfoType info)
	{
		// Info that maps to None gets a base time of 0, so the result is 0.
		AnimationType type = GetAttackAnimationType(info);
		// Speed scales the time: base 0.4 at speed 1.5 gives 0.4 + 0.4 × (−0.5) = 0.2, and at
		// speed 0.5 it gives 0.6. A speed above 2 goes negative, and Max clamps it to 0.
		float baseTime = GetBaseTime(type);
		
		// Adjust for speed (higher speed = lower time)
		baseTime += baseTime * (1 - info.speed);
		
		// Clean it up
		return Mathf.Max(0, baseTime);
	}
	
	// Get sheath contact time
	public float GetSheathContactTime()
	{
		// Returned as set, with no speed scaling.
		return TimeSheath;
	}
	
	// Get unsheath contact time
	public float GetUnsheathContactTime()
	{
		return TimeUnsheath;
	}
	
	// Get parry contact time
	public float GetParryContactTime(AnimationType type)
	{
		// Any type is accepted, but only Parry1, Block1 and the attack types have times; all
		// others give 0.
		return GetBaseTime(type);
	}
	
	// Get name by animation type
	public string GetName(AnimationType type)
	{
		// Get name
		if (type == AnimationType.Run)
		{
			return Run;
		}
		else if (type == AnimationType.Idle1)
		{
			return Idle1;
		}
		else if (type == AnimationType.Idle2)
		{
			return Idle2;
		}
		else if (type == AnimationType.Idle3)
		{
			return Idle3;
		}
		else if (type == AnimationType.Walk)
		{
			return Walk;
		}
		else if (type == AnimationType.Shuffle)
		{
			return Shuffle;
		}
		else if (type == AnimationType.Attack1)
		{
			return Attack1;
		}
		else if (type == AnimationType.Attack2)
		{
			return Attack2;
		}
		else if (type == AnimationType.Attack3)
		{
			return Attack3;
		}
		else if (type == AnimationType.Damage1)
		{
			return Damage1;
		}
		else if (type == AnimationType.Damage2)
		{
			return Damage2;
		}
		else if (type == AnimationType.Reload)
		{
			return Reload;
		}
		else if (type == AnimationType.Chain1)
		{
			return Chain1;
		}
		else if (type == AnimationType.Chain2)
		{
			return Chain2;
		}
		else if (type == AnimationType.Chain3)
		{
			return Chain3;
		}
		else if (type == AnimationType.Chain4)
		{
			return Chain4;
		}
		else if (type == AnimationType.Chain5)
		{
			return Chain5;
		}
		else if (type == AnimationType.Leap1)
		{
			return Leap1;
		}
		else if (type == AnimationType.Leap2)
		{
			return Leap2;
		}
		else if (type == AnimationType.Knockback1)
		{
			return Knockback1;
		}
		else if (type == AnimationType.Knockback2)
		{
			return Knockback2;
		}
		else if (type == AnimationType.Parry1)
		{
			return Parry1;
		}
		else if (type == AnimationType.Block1)
		{
			return Block1;
		}
		else if (type == AnimationType.Dodge)
		{
			return Dodge;
		}
		else if (type == AnimationType.Sheath)
		{
			return Sheath;
		}
		else if (type == AnimationType.Unsheath)
		{
			return Unsheath;
		}
		else if (type == AnimationType.Death1)
		{
			return Death1;
		}
		else if (type == AnimationType.Death2)
		{
			return Death2;
		}
		else if (type == AnimationType.Awaken1)
		{
			return Awaken1;
		}
		else if (type == AnimationType.Awaken2)
		{
			// Any type not matched above, such as None, yields null, so callers get no name for
			// it.
			return Awaken2;
		}

		// Not valid name
		return null;
	}
	
	// Get attack type from info
	AnimationType GetAttackAnimationType(AttackInfoType info)
	{
		// Get attack time
		if (info.isLeap)
		{
			// Leap wins over chain and number, and any number other than 1 picks Leap2.
			if (info.number == 1)
			{
				return AnimationType.Leap1;
			}
			else
			{
				return AnimationType.Leap2;
			}
		}
		else if (info.chain == 1)
		{
			// Chain is checked before number, so chain 2 with number 1 gives Chain2; chain 0 or
			// above 5 falls through to number.
			return AnimationType.Chain1;
		}
		else if (info.chain == 2)
		{
			return AnimationType.Chain2;
		}
		else if (info.chain == 3)
		{
			return AnimationType.Chain3;
		}
		else if (info.chain == 4)
		{
			return AnimationType.Chain4;
		}
		else if (info.chain == 5)
		{
			return AnimationType.Chain5;
		}
		else if (info.number == 1)
		{
			return AnimationType.Attack1;
		}
		else if (info.number == 2)
		{
			return AnimationType.Attack2;
		}
		else if (info.number == 3)
		{
			return AnimationType.Attack3;
		}
		else
		{
			// None has no timing, so GetBaseTime returns 0 for it.
			return AnimationType.None;
		}	
	}
	
	// Get base time for animation
	float GetBaseTime(AnimationType type)
	{
		// Sheath and unsheath times are not here; their own getters read those fields directly.
		if (type == AnimationType.Attack1)
		{
			return TimeAttack1;
		}
		else if (type == AnimationType.Attack2)
		{
			return TimeAttack2;
		}
		else if (type == AnimationType.Attack3)
		{
			return TimeAttack3;
		}
		else if (type == AnimationType.Chain1)
		{
			return TimeChain1;
		}
		else if (type == AnimationType.Chain2)
		{
			return TimeChain2;
		}
		else if (type == AnimationType.Chain3)
		{
			return TimeChain3;
		}
		else if (type == AnimationType.Chain4)
		{
			return TimeChain4;
		}
		else if (type == AnimationType.Chain5)
		{
			return TimeChain5;
		}
		else if (type == AnimationType.Leap1)
		{
			return TimeLeap1;
		}
		else if (type == AnimationType.Leap2)
		{
			return TimeLeap2;
		}
		else if (type == AnimationType.Parry1)
		{
			return TimeParry1;
		}
		else if (type == AnimationType.Block1)
		{
			return TimeBlock1;
		}
		
		// Types with no timing field, such as movement and damage animations, give 0.
		return 0;
	}
}
