/*
 * A shared base for party members who fight on the player's side. It holds the ability and skill
 * arrays and the ratings that Levelup fills from a per-level table supplied by subclasses. It also
 * holds the hired flag, which makes the character persistent and lets it follow the player, and
 * the command state that CommandAttack and CommandMoveTo write for the subclass's loops to
 * consume. MoveToDestination is called once per frame and counts frames against timeouts. Death
 * turns off collisions and shadow and plays the death animation; AriseFromDead turns them back on
 * with 1 health point.
 */
using UnityEngine;
using System.Collections;

public abstract class Comrade : Follower
{
	public Texture portraitIcon;
	public InventoryItemWeapon weaponBlueprint;
	public int attackMissChance;
	public int attackChainDepth;
	public int attackChainChance;
	public int parryRating;
	public int dodgeRating;

	public bool saveState = true;	
	public float attackDelayTime = 1.0f;
	
	protected bool isHired;
	protected int healthPointRegeneration = 1;
	
	protected int[] abilities = new int[Constants.NUM_ABILITIES];		  
	protected int[] skills = new int[Constants.NUM_SKILLS];

	protected int armourRating;				
	protected int damageRating;								

	protected int influenceValue;
					
	protected CommandType commandType;
	protected Vector3 commandMoveDestination;
	protected Combatant commandAttackTarget;
	protected int commandMoveTimer;
	protected bool commandMoveRecovering;

	protected Comrade()
	{
	}

	public Texture Portrait
	{
		get { return portraitIcon; }
	}
	
	public virtual bool Hired
	{
		get { return isHired; }
		set {
				// Hiring keeps the object across scene loads and levels it to the player's level;
				// dismissing stops saving and halts any action. Afterwards the hire trigger child
				// is turned off while hired.
				isHired = value;
				
				if (isHired)
				{
					saveState = true;
					Object.DontDestroyOnLoad(this);
					Levelup(Player.Character.level);
				}
				else
				{
					saveState = false;
					ActionStop(true);
				}					

				OnHired();

				// Disable hire trigger if hired
				Transform t = transform.Find("Trigger");
				if (t != null)
				{
					t.gameObject.SetActive(!isHired);			
				}

				Player.HUD.AdvertiseAction(HudActionType.None, false);
				
			}
	}

	public int Influence
	{
		get { return influenceValue; }
		set {
				influenceValue = value;
				// The value is kept between -10 and 10; for example, setting 14 stores 10.
				if (influenceValue < -10) { influenceValue = -10; }
				if (influenceValue > 10) { influenceValue = 10; }
			}
	}
	
	public override FactionType Faction
	{
		get { return FactionType.Player; }
		// The faction is fixed, and assignments are ignored.
		set { }
	}

	public override bool Follow
	{
		get { return Hired; }
	}
	
	public override float FollowDistance
	{
		get { return Settings.CompanionDistance; }
	}
	
	public override Vector3 FollowPosition
	{
		get { return Vector3.right; }
	}
	
	public override void Awake()
	{
		base.Awake();
		
		myCharacterController = (CharacterController)GetComponent(typeof(CharacterController));

		if (weaponBlueprint != null) 
		{
			Weapon = (InventoryItemWeapon)weaponBlueprint.GetComponent(typeof(InventoryItemWeapon));
		}
		
		// Saved state is loaded after the base Awake, so a subclass must set anything the load
		// depends on before calling base.Awake.
		OnLoadData();
	}
	
	public override void Start()
	{
		base.Start();
		
	}

	public virtual void CommandAttack(Combatant newTarget)
	{
		if (Alive)
		{
			commandAttackTarget = newTarget;
			commandType = CommandType.Attack;
		}
	}

	public virtual void CommandMoveTo(Vector3 position)
	{
		if (IsCombatMovementPossible())
		{
			myMovementManager.InitializePathwalking();
			commandMoveTimer = 0;
			commandMoveRecovering = false;
			commandMoveDestination = position;
			// The destination is held at the comrade's own height.
			commandMoveDestination.y = transform.position.y;
			commandType = CommandType.Move;
			
			myAnimationManager.Reset();
			myAnimationManager.PlayIdleNow();
		}
	}
	
	protected void MoveToDestination()
	{
		// The timer counts frames, so the limits below convert seconds to frames through Clock.
		commandMoveTimer++;

		if (commandMoveRecovering)
		{
			// After arrival, the comrade waits 1.5 seconds in combat or 3 seconds outside it
			// before the order is cleared.
			float wait = (Combat) ? 1.5f : 3.0f;
			
			int frames = Clock.ConvertSecondsToFrames(wait);
			if (commandMoveTimer > frames)
			{
				myAnimationManager.Reset();	
				myAnimationManager.PlayIdleNow();
				myMovementManager.InitializePathwalking();
			
				commandType = CommandType.None;		
			}
		}
		else
		{
			// A walk that has not arrived within 5 seconds is abandoned and the command is
			// cleared.
			int frames = Clock.ConvertSecondsToFrames(5.0f);
			if (commandMoveTimer > frames)
			{
				myAnimationManager.Reset();				
				myAnimationManager.PlayIdleNow();
				myMovementManager.InitializePathwalking();
				commandType = CommandType.None;
			}
			else
			{
				if (!IsWithinRange(commandMoveDestination, 0.5f))
				{
					MoveTowards(commandMoveDestination, true, 0.5f);
				}
				else
				{
					// Within 0.5 units, the comrade stops, switches to recovering and restarts the
					// timer for the wait above.
					ActionStop(true);
					myAnimationManager.Reset();
					
					commandMoveRecovering = true;
					commandMoveTimer = 0;
					
					if (race == RacialType.Human && !Combat)
					{
						Animations.PlayConversationAnimation(ConversationAnimationType.Confused);
					}
				}
			}
		}
	}

	public override bool Combat
	{
		get {
				return isInCombat;
			}
		set {
		 		// Only transitions do work: entering combat draws weapons, and leaving it clears
		 		// the target and melee attacker count and sheathes weapons, each draw or sheathe
		 		// only when alive.
		 		if (value)
		 		{
		 			if (!isInCombat)
		 			{
		 				isInCombat = true;
		 				if (Alive)
		 				{
		 					DrawWeapons(true);
		 				}
		 			}
		 		}
		 		else if (isInCombat)
		 		{
		 			isInCombat = false;
		 			Target = null;
					MeleeAttackerCount = 0;
		 			if (Alive)
		 			{
		 				DrawWeapons(false);
		 			}
		 		}
			}
	}

	protected virtual IEnumerator AriseFromDead()
	{
		// The comrade waits 3 seconds, plays the awaken animation to its end, and then restores
		// what ApplyDeath turned off.
		yield return new WaitForSeconds(3.0f);

		float delay = Animations.PlayAwaken();
		yield return new WaitForSeconds(delay);

		// Reset flags and properties
		currentHealthPoints = 1;
		SetCollisions(true);
		ShowShadow(true);
		DrawWeapons(false, false);
		OnHealthPointUpdate();
	}

	protected override Combatant AquireTarget(float range)
	{
		Combatant target = base.AquireTarget(range);
		if (target == null)
		{
			// With nothing found nearby, the comrade falls back to the player's current target.
			target = Player.Character.Target;
		}
		return target;
	}
	
	protected override bool IsTargetVisible(Combatant target)
	{
		// Only stealth hides a target here; range and line of sight play no part.
		if (target != null && target.CombatMode != CombatModeType.Stealth)
		{
			return true;
		}
		
		return false;
	}

	protected override bool IsCombatActionPossible()
	{	   
		// No combat actions happen while both the player and the comrade are in stealth, or while
		// a move order runs.
		if (Player.Character.CombatMode == CombatModeType.Stealth && CombatMode == CombatModeType.Stealth)
		{
			return false;
		}
		
		if (commandType == CommandType.Move)
		{
			return false;
		}

		return base.IsCombatActionPossible();
	}
	
	protected virtual bool GetIsRangedAttacker()
	{
		if (Weapon != null)
		{
			return Weapon.GetIsRanged();
		}
		return false;	
	}

	protected override IEnumerator EnterCombatStance(Transform target)
	{
		if (target != null && GetIsRangedAttacker())
		{
			// A ranged attacker within 2 units of its target pushes backward for 0.5 seconds when
			// the path behind is clear, and then stops.
			if (IsCombatMovementPossible() && IsWithinRange(target.position, 2.0f))
			{
				if (!myAnimationManager.Busy && IsPathClear(Vector3.back, 2.0f))
				{
					myAnimationManager.PlayRun();
					
					const float s = 2.0f;
					const float t = 0.5f;
					myMovementManager.AddForce(Vector3.back, s, t);
				
					yield return new WaitForSeconds(t);
					
					ActionStop(true);
				}	
			}
		}
	}

	public override int GetDamageRating()
	{
		// Each rating adds the matching entry of ratingAdjustments to its base value.
		return damageRating + ratingAdjustments[(int)RatingType.Damage];
	}
	
	public override int GetArmourRating()
	{
		return armourRating + ratingAdjustments[(int)RatingType.Armour];
	}

	public override int GetDodgeRating(Combatant attacker)
	{
		return dodgeRating + ratingAdjustments[(int)RatingType.Dodge];
	}

	public override int GetAttackLayer()
	{
		return Constants.LAYER_MASK_ENEMY;
	}
	
	public override int GetAbility(AbilityType type)
	{
		return abilities[(int)type];
	}
	
	public override int GetSkillRank(SkillType type)
	{
		return skills[(int)type];
	}

	public virtual void OnAreaEnter()
	{
		ActionStop(true);
		UpdateLightMap(true);
		commandType = CommandType.None;
	}

	protected virtual void OnHealthPointUpdate()
	{
	}
	
	protected virtual void OnHired()
	{
	}

	public void Levelup(int n)
	{
		// This is the comrade levelup curve

        level = n;
		
		// Column c of the table for level n: 0 is health, 1 is armour, 2 to 7 are abilities, 8 to
		// 10 are skills, and 11 to 18 are combat values. This base returns 0 for every cell.
		maximumHealthPoints = GetLevelupMatrixValue(n, 0);
		armourRating = GetLevelupMatrixValue(n, 1);

		abilities[(int)AbilityType.Strength] = GetLevelupMatrixValue(n, 2);
		abilities[(int)AbilityType.Dexterity] = GetLevelupMatrixValue(n, 3);
		abilities[(int)AbilityType.Endurance] = GetLevelupMatrixValue(n, 4);
		abilities[(int)AbilityType.Intelligence] = GetLevelupMatrixValue(n, 5);
		abilities[(int)AbilityType.Perception] = GetLevelupMatrixValue(n, 6);
		abilities[(int)AbilityType.Charisma] = GetLevelupMatrixValue(n, 7);
		
		skills[(int)SkillType.Unlock] = GetLevelupMatrixValue(n, 8);
		skills[(int)SkillType.Untrap] = GetLevelupMatrixValue(n, 9);
		skills[(int)SkillType.Stealth] = GetLevelupMatrixValue(n, 10);
		
        attackDelayTime = GetLevelupMatrixValue(n, 11);
        SetAttackRating(GetLevelupMatrixValue(n, 12));
        attackChainDepth = GetLevelupMatrixValue(n, 13);
        attackChainChance = GetLevelupMatrixValue(n, 14);
		attackMissChance = GetLevelupMatrixValue(n, 15);
		parryRating = GetLevelupMatrixValue(n, 16);
		dodgeRating = GetLevelupMatrixValue(n, 17);		
		damageRating = GetLevelupMatrixValue(n, 18);		
			
		// Regeneration is one-sixtieth of maximum health, at least 1; for example, 300 gives 5,
		// while 40 gives 0 and becomes 1.
		healthPointRegeneration = GetMaxHealthPoints()/60;
		if (healthPointRegeneration <= 0)
		{
			healthPointRegeneration = 1;
		}	
	}

	protected virtual int GetLevelupMatrixValue(int n, int c)
	{
		return 0;
	}
	
    protected virtual void SetAttackRating(int n)
    {
    }
	
	protected override bool CanFollowPlayer()
	{
		// The comrade does not follow when unhired, inactive, or holding a move or stay order.
		if (!Hired)
		{
			return false;
		}
		
		if (!Active)
		{
			return false;
		}
		
		if (commandType == CommandType.Move)
		{
			return false;
		}
		
		if (commandType == CommandType.Stay)
		{
			return false;
		}
		
		return base.CanFollowPlayer();
	}

	protected void SetCollisions(bool isColliding)
	{
		if (myCharacterController != null)
		{
			myCharacterController.enabled = isColliding;
		}
		
		// A child named Bumper, if present, has its collider toggled as well.
		Transform t = transform.Find("Bumper");
		if (t != null)
		{
			t.collider.enabled = isColliding;
		}
	}
								
	public override void ApplyDeath(Combatant attacker, DeathType deathType)
	{
		// Death clears health, target, effects and stealth and turns off collisions and shadow
		// before the death animation plays.
		currentHealthPoints = 0;
		Target = null;
		if (effectList != null)
		{
			effectList.Clear();
		}
		ActionStealth(false);
		SetCollisions(false);
		ShowShadow(false);

		StartCoroutine(ApplyDeathCoroutine(attacker));		
	}

	private IEnumerator ApplyDeathCoroutine(Combatant attacker)
	{
		// The fall sound plays once the death animation's length has passed.
		float dur = myAnimationManager.PlayDeath(attacker);
		
		yield return new WaitForSeconds(dur);

		if (soundSet != null)
		{
			ActionPlaySound(soundSet.GetFallSound());
		}
	}

	public void ApplyLevelUp()
	{
		Levelup(Player.Character.level);
	}

	protected override void ApplyDamageAmount(int n)
	{
		// Damage numbers appear only in verbose mode and only when a billboard exists.
		if (Settings.Verbose && myBillboard != null)
		{
       		myBillboard.PostDamagePlayer(n);
		}
	}
	
	public override void ApplyHealth(int amount)
	{
		base.ApplyHealth(amount);

		if (Settings.Verbose && myBillboard != null)
		{
			myBillboard.PostHealth(amount);
		}
	}
}
