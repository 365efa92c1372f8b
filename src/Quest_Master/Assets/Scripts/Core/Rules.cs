using UnityEngine;
using System;

public class Rules
{
	// XP required to obtain the level
	private static int[] experienceLevels =
		new int[]   {0,  // level 0
					 0,  // level 1, you're born with 0
		 			 1000, // level 2x                					
		 			 3000, // level 3x                					
					 6000, // level 4x                					
					 10000, // level 5x                					
					 15000, // level 6x                					
					 21000, // level 7x                					
					 28000, // level 8x                					
					 36000, // level 9x                					
					 45000  // level 10x                					
					};	
	
	
	// ability modifier table
	private static int[] abilityModifers = new int[] { -3, -2, -2, -1, 0, 1, 2, 2, 3, 4, 5, 6, 7, 8, 9 };
	
	// roll nD2 and add
	public static int d2(int n)
	{
		int result = 0;
		for (int i = 0; i < n; i++)
		{
			result += UnityEngine.Random.Range(1, 3);
		}
		return result;
	}

	// roll percentile dice
	public static bool d100(int n)
	{
		return UnityEngine.Random.Range(0, 100) < n;
	}

	// used to display positive affects with a plus sign, while keeping negative signs intact
	public static string GetDisplayValue(int n)
	{
		if (n > 0)
		{
			return "+" + n.ToString();
		}
		else
		{
			return n.ToString();
		}
	}

	// starting values - level 1
	public static int GetStartingAbilityPoints()
	{
		return 5;
	}

	public static int GetStartingAbilityValue()
	{
		return 5;
	}

	public static int GetStartingSkillPoints()
	{
		return 5;
	}

	public static int GetStartingHealthPoints()
	{
		return 20;
	}

	public static int GetStartingManaPoints()
	{
		return 20;
	}

	public static int GetStartingCoins()
	{
		return 1500;
	}
	
	//
	// Level information
	//
	
	// get the xp for a given level
	public static int GetExperienceForLevel(int level)
	{	
		if (level <= 0)
		{
			level = 0;
		}
		
		if (level > 10)
		{
			return Int32.MaxValue;
		}
		return experienceLevels[level];
	}

	// get the current level cap
	public static int GetLevelCap()
	{
		return 10;
	}

	public static int GetMaxAbilityScore()
	{
		return 10;
	}

	public static int GetMinAbilityscore()
	{
		return 3;
	}

	public static int GetLevelupAbilityPoints()
	{
		return 1;
	}

	public static int GetLevelupSkillPoints()
	{
		return 3;
	}

	public static int GetLevelupHealthPoints(int endurance)
	{
		return 10 + GetAbilityModifer(AbilityType.Endurance, endurance);
	}

	public static int GetLevelupManaPoints(int intelligence)
	{
		return 10 + GetAbilityModifer(AbilityType.Intelligence, intelligence);
	}

	// returns if the ability rank can be increased
	public static bool CanIncreaseAbilityRank(AbilityType ability, Character c)
	{
		var rank = c.GetAbility(ability) - c.GetAbilityAdjustment(ability);
		return rank < GetMaxAbilityScore();
	}

	// returns if the ability ranke can be decreased
	public static bool CanDecreaseAbilityRank(AbilityType ability, Character c)
	{
		var rank = c.GetAbility(ability) - c.GetAbilityAdjustment(ability);
		return rank > GetMinAbilityscore();
	}
	
	public static bool CanIncreaseLevel(Character c)
	{
		return c.GetLevel() < Rules.GetLevelCap();
	}
	
	public static int GetAbilityModifer(AbilityType abilityType, int abilityValue)
	{
		if (abilityValue > 15)
		{
			abilityValue = 15;
		}
		if (abilityValue < 1)
		{
			abilityValue = 1;
		}
		return abilityModifers[abilityValue - 1];
	}
	
	// lower the duration by 5% for each positive endurance adjustment
	// increase the duration by 5% for each negative adjustment
	public static int GetPoisonDurationModifier(Character target)
	{
		var enduranceModifier = GetAbilityModifer(AbilityType.Endurance, target.GetAbility(AbilityType.Endurance));
		return -5 * enduranceModifier;
	}
	
	public static int GetMaximumHealthPoints(Character c)
	{
		int level = c.GetLevel();
		return 10 + (level) * 10 + 
		  level * GetAbilityModifer(AbilityType.Endurance, c.GetAbility(AbilityType.Endurance)) +
		  10 * c.GetSkillRank(SkillType.Toughness);
	}
	
	public static int GetMaximumManaPoints(Character c)
	{
		int level = c.GetLevel();
		return 10 + (level) * 10 + 
		  level * GetAbilityModifer(AbilityType.Intelligence, c.GetAbility(AbilityType.Intelligence)) +
		  10 * c.GetSkillRank(SkillType.Gifted);
	}

	public static int GetMaximumSkillRank()
	{
		return 3;
	}
	
	// apply the skill penalty of the armour
	public static int GetArmourSkillPenalty(InventoryItemArmour armour)
	{
		if (armour != null)
		{
			return armour.skillPenalty;
		}
		else
		{
			return 0;
		}
	}

	public static bool RollLuckCheck(Character c, int chance)
	{		                       		
		// if the chance was successful,
		// test for the apportunity of luck
		int luckyRank = c.GetSkillRank(SkillType.Lucky);
		
		if (luckyRank <= 0) 
		{
			return false;
		}
		
		if (UnityEngine.Random.Range(0, 100) > chance)
		{			
			return false;
		}

		int luckyChance = 5 * luckyRank;
		
		return UnityEngine.Random.Range(0, 100) <= luckyChance;
	}

	// get the (buy/sell) price of an item, including the skill rank and the price adjustment modifier
	// price adjustment is a percent
	public static int GetItemPrice(InventoryItem item, int adjustment)
	{
		// get a multiplier, based upon the barter skill of the player		                       
		var barterRank = Player.Character.GetSkillRank(SkillType.Barter);
        var pm = 2.0f;

		if (barterRank >= 3)
		{
			pm = 1.0f;
		}
		else if (barterRank == 2)
		{
			pm = 1.34f;
		}
		else if (barterRank == 1)
		{
			pm = 1.67f;
		}

		var price = (int)(item.cost * pm * adjustment / 100.0f);
		if (price <= 0)
		{
			return 1;
		}
		else
		{
			return price;
		}
	}
	
	// get pickpocket random pocket money
	public static int GetPocketMoney(PocketMoneyType type)
	{
		if (type == PocketMoneyType.Poor)
		{
			return UnityEngine.Random.Range(1, 10);
		}
		else if (type == PocketMoneyType.Common)
		{
			return UnityEngine.Random.Range(10, 100);
		}
		else if (type == PocketMoneyType.Wealthy)
		{
			return UnityEngine.Random.Range(50, 500);
		}
		else
		{
			return 0;
		}
	}
	
	public static bool RollStealingCheck(Character rogue, Character victim)
	{
		if (!victim.GetIsStealingPossible(rogue))
		{
			return false;
		}

		var stealingRank = rogue.GetSkillRank(SkillType.Stealing);						
		int chance = 0;
		
		if (stealingRank == 1)
		{
			chance = 40;
		}
		if (stealingRank == 2)
		{
			chance = 70;
		}
		if (stealingRank >= 3)
		{
			chance = 90;
		}		                      
		
		return UnityEngine.Random.Range(0, 100) <= chance;
	}
	
	public static float GetMovementSpeed(MovementSpeedType type)
	{
		if (type == MovementSpeedType.RunFast)
		{
			return 6.0F;
		}
		else if (type == MovementSpeedType.Run)
		{
			return 4.5f;
		}
		else if (type == MovementSpeedType.RunSlow)
		{
			return 4f;
		}
		else if (type == MovementSpeedType.WalkFast)
		{
			return 3f;
		}
		else if (type == MovementSpeedType.Walk)
		{
			return 1.5f;
		}
		else if (type == MovementSpeedType.WalkSlow)
		{
			return 1f;
		}
		else if (type == MovementSpeedType.WalkPlayer)
		{
			return 1.5f;
		}
		else if (type == MovementSpeedType.RunPlayer)
		{
			return 5.0F;
		}
		else
		{
			return 0f;			
		}
	}
	
	public static float GetPerceptionRange(PerceptionRangeType type)
	{
		if (type == PerceptionRangeType.Medium)
		{
			return 30.0f;
		}
		else if (type == PerceptionRangeType.Long)
		{
			return 40.0f;
		}
		else if (type == PerceptionRangeType.Short)
		{
			return 20.0f;
		}
		else
		{
			return 30.0f;
		}
	}
	
	 
	// weapon skill granted modifiers
	public static int GetWeaponSkillModifier(Combatant attacker, InventoryItemWeapon weapon)
	{
		if (weapon != null)
		{
			var group = weapon.GetWeaponGroup();
		
			if (group == WeaponGroup.Knife)
			{
				return attacker.GetSkillRank(SkillType.Knife);
			}
			else if (group == WeaponGroup.Sword)
			{
				return attacker.GetSkillRank(SkillType.Sword);
			}
			else if (group == WeaponGroup.Axe)
			{
				return attacker.GetSkillRank(SkillType.Axe);
			}
			else if (group == WeaponGroup.Blunt)
			{
				return attacker.GetSkillRank(SkillType.Club);
			}
			else if (group == WeaponGroup.Ranged)
			{
				return attacker.GetSkillRank(SkillType.Bow);
			}
			else if (group == WeaponGroup.Wand)
			{
				return 0;
			}
		}
		return 0;
	}
		
	// weapon ability granted damage bonus
	public static int GetWeaponDamageModifier(Combatant attacker, InventoryItemWeapon weapon)
	{
		if (weapon != null)
		{
			var group = weapon.GetWeaponGroup();		
	
			if (group == WeaponGroup.Knife)
			{
				return Rules.GetAbilityModifer(AbilityType.Dexterity, attacker.GetAbility(AbilityType.Dexterity));			
			}
			else if (group == WeaponGroup.Sword
				|| group == WeaponGroup.Axe
				|| group == WeaponGroup.Blunt)
			{
				return Rules.GetAbilityModifer(AbilityType.Strength, attacker.GetAbility(AbilityType.Strength));			
			}
			else if (group == WeaponGroup.Ranged)
			{
				return Rules.GetAbilityModifer(AbilityType.Perception, attacker.GetAbility(AbilityType.Perception));			
			}
			else if (group == WeaponGroup.Wand)
			{
				return Rules.GetAbilityModifer(AbilityType.Intelligence, attacker.GetAbility(AbilityType.Intelligence));
			}			
		}
		return 0;
	}
	
	// calculate the dodge rating of the defender
	// attacker is not used, since its weapon performance should already be calculated in the weapon skill modifier
	public static int GetDodgeRating(Combatant attacker, Combatant defender)
	{		
		// dodge points is 10 * evasion
		// the armour penalty is already negative, so just add it
		return 10 * (defender.GetSkillRank(SkillType.Evasion) + 
			GetArmourSkillPenalty(defender.Armour));
	}
	
	// calculate the stealth rating of teh attacker
	public static int GetStealthRating(Combatant attacker)
	{
		// the armour penalty is already negative, so just add it
		return attacker.GetSkillRank(SkillType.Stealth) + GetArmourSkillPenalty(attacker.Armour);
	}
	
	// determine the result of the attack, including parry, block, hit, miss
	public static AttackResultType RollAttack(Combatant attacker, AttackInfoType attackInfo, Combatant defender)
	{		
		// test immunity, this is for monsters mainly
		if (!defender.IsDamagePossible(attacker))
		{
			return AttackResultType.Immune;
		}
		
		// if the defender not active, the attack always succeeds
		// defender is not active if they are unconcious or dead
		if (!defender.Active)
		{
			return AttackResultType.Hit;
		}
		
		// if the attacker is stealthy, no parry is possible
		if (attacker.CombatMode == CombatModeType.Stealth)
		{
			return AttackResultType.Hit;
		}
		
		// defender casting spell
		if (defender.Animations.Action == ActionType.Cast)
		{
			return AttackResultType.Hit;
		}
		
		// defender already busy parrying
		if (defender.Animations.Action == ActionType.Parry)
		{
			return AttackResultType.Hit;
		}
		
		// if this is a critical hit, always succeed as well
		if (attackInfo.isCritical)
		{
			return AttackResultType.Hit;
		}
		
		// test for dodge result
		if (RollDodge(attacker, defender))
		{
			return AttackResultType.Dodge;
		}

		if (defender.CombatMode != CombatModeType.Defend)
		{
			return AttackResultType.Hit;
		}
				
		// ranged weapons don't have parry
		if (defender.Weapon.GetIsRanged())
		{
			return AttackResultType.Hit;
		}
		
		// if player not holding weapon, the NPC should of defended anyway
		// but this is for compatibility
		if (defender.race == RacialType.Human && !defender.IsHoldingWeapon())
		{
			return AttackResultType.Hit;
		}
		
		// only shielded defenders block ranged attacks
		if (attackInfo.isRanged && defender.Shield == null)
		{
			return AttackResultType.Hit;
		}
		
		return AttackResultType.Block;
	}

	// get the damage reduction for a parry
	public static int GetParryDamageReduction(Combatant attacker, AttackInfoType attackInfo, Combatant defender)
	{	
		if (attackInfo.isRanged)
		{
			// ranged attacks give shield defense value
			return GetShieldDefenseValue(defender.Shield);
		}
		else
		{		
			return 1 + GetShieldDefenseValue(defender.Shield) +
				2 * GetWeaponSkillModifier(defender, defender.Weapon);
		}
	}

	// get the damage reduction for a block
	public static int GetParryDamageReduction(Combatant defender)
	{
		return 1 + GetShieldDefenseValue(defender.Shield) +
			GetWeaponSkillModifier(defender, defender.Weapon);
	}

	// determine the damage of the attack in hit points        
	public static Damage[] RollDamage(Combatant attacker, AttackInfoType attackInfo, 
	                                  Combatant defender)
	{
		// get the weapon damage for this attacker and defender
		Damage[] damage = attacker.Weapon.GetDamage(attacker, defender);
		
		// add the dice rolls from the attack animation
		damage[0].amount += attackInfo.damageModifier;
		
		// critical bonus
		if (attackInfo.isCritical)
		{
			damage[0].amount *= 2;
		}		
		// sneaky bonus
		
		if (attackInfo.isSneaky)
		{
			damage[0].amount *= attacker.GetSkillRank(SkillType.Stealth);			
		}
		
		// any lucky chances
		if (attackInfo.isLucky)
		{
			damage[0].amount *= 2;
		}
		
		// clamp the lower range if not set yet
		damage[0].amount = Mathf.Clamp(damage[0].amount, 0, damage[0].amount);
		return damage;
	}


	public static int GetCriticalRating(Combatant attacker)
	{
		int modifier = GetWeaponSkillModifier(attacker, attacker.Weapon);
	
		if (modifier >= 3)
		{
			return 50;
		}
		if (modifier == 2)
		{
			return 35;
		}
		if (modifier == 1)
		{
			return 20;
		}
		
		return 0;
	}
	
	// determine if this hit is critical
	public static bool RollCritical(Combatant attacker, Combatant defender)
	{	
		if (attacker.Weapon != null)
		{
			int rating = attacker.GetCriticalRating();
			
			if (rating > 0)
			{
				int roll = UnityEngine.Random.Range(0, 100);
				return roll < rating;
			}
		}
		return false;
	}

	// calculate the dodge probability
	public static bool RollDodge(Combatant attacker, Combatant defender)
	{
		// if the defender not active, they can't defend
		if (!defender.Active)
		{
			return false;
		}
	
		// dodge chance
		if (UnityEngine.Random.Range(0, 100) < defender.GetDodgeRating(attacker))
		{
			return true;
		}		
		
		// no dodge
		return false;
	}

	// determine if this hit was enough to knock back the opponent
	// attack knonck back works during chain combat
	public static bool IsKnockback(Combatant attacker, AttackInfoType attackInfo, Combatant defender)
	{	
		if (!IsKnockbackPossible(attacker, defender))
		{
			return false;
		}

		// a ready defender holds its ground
		if (defender.CombatMode == CombatModeType.Defend)
		{
			return false;
		}

		// knockback only happens when the player is involved
		if (!(attacker is Player) && !(defender is Player))
		{
			return false;
		}
		
		// knockback points
		int knockbackPoints = 50;

		if (attackInfo.chain == 1)
		{
			knockbackPoints = 60;
		}
		else if (attackInfo.chain == 2)
		{
			knockbackPoints = 70;
		}
		else if (attackInfo.chain == 3)
		{
			knockbackPoints = 80;
		}
		
		// increase effectiveness based upon size difference
		knockbackPoints += 25 * GetSizeDifference(attacker, defender);
		knockbackPoints += attackInfo.knockbackModifier;
	
		int roll = UnityEngine.Random.Range(0, 100);
		return roll < knockbackPoints;
	}


	// determine if the opponent can be knocked back at all
	public static bool IsKnockbackPossible(Combatant attacker, Combatant defender)
	{
		// immovable objects can't be knocked back
		if (defender.walkSpeedType == MovementSpeedType.Immobile)
		{
			return false;
		}
		
		return defender.Alive;
	}

	// determine if this hit was enough to knocck the opponent to the ground
	// knockdown works outside of chain combat
	public static bool IsKnockdownPossible(Combatant attacker, Combatant defender)
	{
		// huge creatures don't get knocked down
		if (defender.size == SizeType.Huge)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	public static bool IsCritical(Combatant attacker, AttackInfoType attackInfo)
	{
		return attackInfo.chain >= 3;
	}
	
	// test stealth attack, this is a ShortSword or Dagger if the attacker is in stealth mode
	// this is easier to hit then criticals
	public static bool IsSneakAttack(Combatant attacker)
	{
		if (attacker.CombatMode == CombatModeType.Stealth 
			&& attacker.Weapon != null)
		{
			WeaponType t = attacker.Weapon.weaponType;
	
			// critical hits with ShortSword and Dagger 	
			if (t == WeaponType.ShortSword || t == WeaponType.Dagger)
			{
				return true;
			}
		}
		
		return false;
	}

	// is critical attack possible
	public static bool IsCriticalAttackPossible(Combatant attacker, AttackInfoType attackInfo, Combatant defender)
	{
		if (attacker.Weapon == null)
		{
			return false;
		}
		
		// ranged attacks don't crit
		if (attacker.Weapon.GetIsRanged())
		{
			return false;
		}
		
		// unarmed attacks don't crit		
		if (attacker.Weapon.GetWeaponGroup() == WeaponGroup.None)
		{
			return false;
		}

		// test for critical attack, can only be on first link
		if (attackInfo.chain >= 3)
		{
			return false;
		}
		if (attackInfo.chain == 2)
		{			
			return RollCritical(attacker, defender);
		}
		
		return true;		
	}
	
	// gets if the damage  is possible
	public static bool IsDamagePossible(Combatant attacker, Combatant defender)
	{
		if (defender == null)
		{
			return false;
		}
		
		if (attacker == null)
		{
			return false;
		}
		
		// no damage possible with dead or missing opponent
		if (!defender.Alive)
		{
			return false;
		}

		// this should only be a well timed fatal spell
		if (!attacker.Alive)
		{
			return false;
		}
		
		// immune monsters take no damage
		// this handles monster-wide immunity, like ghosts being immune to normal weapons
		// if attacker is not equipped, the defender should always be able to get hurt
		// (even if it's just 1 point)
		if (!defender.IsDamagePossible(attacker))
		{
			return false;
		}
		
		// determine if both attacker and defender are hostile
		if (!GetIsHostileTowards(attacker, defender))
		{
			return false;
		}
		
		return true;	
	}
	
	// attack speed influences the smoothness of the animation
	// the higher the number, the slower the attack
	public static float GetAttackSpeed(Combatant attacker)
	{		
		var randomSpeed = UnityEngine.Random.Range(0.0f, 0.2f);				
		return attacker.Weapon.GetAnimationSpeed(attacker) + 0.1f - randomSpeed;
	}

	// gets the size difference between the two characters
	public static int GetSizeDifference(Character attacker, Character defender)
	{
		return (int)attacker.size - (int)defender.size;
	}

	// tests if the attacked character is a faction which the attacking character hates
	// any attack is assumed to be hostile
	// Player hates Hostile
	/// (attacker, defender)
	public static bool GetIsHostileTowards(Character attacker, Character defender)
	{		
		if (attacker.Faction == FactionType.Player)
		{
			return (defender.Faction == FactionType.Hostile);
		}
		else if (attacker.Faction == FactionType.Hostile)
		{
			return (defender.Faction == FactionType.Player);
		}
		else
		{
			return false;
		}
	}
	
	// shield defense value
	public static int GetShieldDefenseValue(InventoryItemShield shield)
	{
		if (shield != null)
		{
		    return shield.baseDefense;
		}
		else
		{
			return 0;
		}
	}
	
	// get the maximum melee attackers based upon the attacker size
	public static int GetMaximumMeleeAttackers(Character attacker, Character defender)
	{
		if (attacker.size == SizeType.Tiny)
		{
			return 4;
		}
	   	else if (attacker.size == SizeType.Small)
		{
			return 4;
		}
		else
		{
			return 2;
		}		
	}
	
	
	public static bool IsPerceived(Combatant attacker,
	                        float weight, 
	                        Combatant defender)
	{
		if (defender.CombatMode != CombatModeType.Stealth)
		{
			return true;
		}

		// take into account the stealth encumbrance of the path monged target
		int stealthRating = GetStealthRating(defender);

		// defender well above the attacker's level stays hidden
		if (defender.level + stealthRating - attacker.level >= 2)
		{
			return false;
		}		

		// a weight above what the stealth rating allows gives the defender away
		int maxWeight = stealthRating * 300;
		return weight > maxWeight; 
	}
	
	// return the damage spell in hit points
	public static Damage RollSpellDamage(Combatant attacker, Spell spell, Combatant defender)
	{
		// get spell info
		var diceCount = spell.GetDamageDice();
						
		// gain all the spell bonuses and so forth
		// add the dice roll, skip the adjustment if there are no dice
		var die = d2(diceCount);						  			
		die += die * attacker.GetSpellAdjustment(spell.GetSpellType()) / 100;
		
		// add difficult points for player and lower for enemy
		die = GetDifficultyAdjustedSpellDamage(attacker, die);
		
		// lower damage based upon the shield as well
		if (spell.GetIsDamageReducedByShields() && defender.CombatMode == CombatModeType.Defend)
		{
			die -= GetShieldDefenseValue(defender.Shield);
		}

		if (die <= 0)
		{
			die = 1;
		}
				
		// return adjusted spell damage int hit points
		return new Damage(spell.GetDamageType(), die);
	}
	
	
	// roll spell missile damage
	// return the damage spell in hit points
	public static Damage RollSpellDamage(Combatant attacker, SpellMissile spell, Combatant defender)
	{
		// get spell info
		var diceCount = spell.GetDamageDice(attacker, defender);
						
		// add the dice roll
		var die = d2(diceCount);						  			
		
		
		// adjust for intelligence
		die += Rules.GetAbilityModifer(AbilityType.Intelligence, attacker.GetAbility(AbilityType.Intelligence));
		
		// add difficult points for player and lower for enemy
		die = GetDifficultyAdjustedSpellDamage(attacker, die);

		
		// lower damage based upon the shield as well
		if (defender.CombatMode == CombatModeType.Defend)
		{
			die -= GetShieldDefenseValue(defender.Shield);
		}
			
		if (die <= 0)
		{
			die = 1;
		}
		
		// return adjusted spell damage int hit points
		return new Damage(spell.GetDamageType(), die);
	}
	
	
	// adjust damage amount based upon game difficulty
	static private int GetDifficultyAdjustedSpellDamage(Combatant attacker, int damageAmount)
	{
		if (Settings.Difficulty != SettingsType.Medium && attacker is Enemy)
		{						
			if (Settings.Difficulty == SettingsType.Low)
			{
				// 50 percent normal damage
				return damageAmount -= damageAmount / 2;
			}			
			else if (Settings.Difficulty == SettingsType.High)
			{
				// 150 percent damage
				return damageAmount += damageAmount / 2;
			}
		}					
		return damageAmount;		
	}

}
