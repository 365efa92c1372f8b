/*
 * A hired sidekick that fights, follows and talks alongside the player. Start launches three
 * endless coroutines: a one-second loop for effects, regeneration, idle chatter and reviving; a
 * targeting loop that hands control to CombatLoop while a target exists; and a per-frame movement
 * loop that runs move orders or follows the player. CombatLoop picks CombatActionMode1 or
 * CombatActionMode2 by companion mode, and subclasses may override both; by default both run
 * AttackTarget, which plays, fires and chains weapon attacks. Health changes, hiring and mode
 * switches are mirrored to the player's HUD, and state is saved through Game object data when
 * saveState is set.
 */
using UnityEngine;
using System.Collections;

public abstract class Companion : Comrade
{
	public Texture mode1UnselectedIcon;
	public Texture mode1SelectedIcon;
	public Texture mode2UnselectedIcon;
	public Texture mode2SelectedIcon;

	public VoiceSetCompanion voiceSet;

	protected CompanionModeType companionMode;
	private int interjectionCurrentValue;
	private int interjectionPendingValue;
	private float lastShoutTime;

	protected Companion()
	{
	}

	public int InterjectionCurrent
	{
		get { return interjectionCurrentValue; }
		set { interjectionCurrentValue = value; }	
	}

	public int InterjectionPending
	{
		get { return interjectionPendingValue; }
		set { interjectionPendingValue = value; }	
	}

	public CompanionModeType CompanionMode
	{
		get { return companionMode; }
		set 
		{
			// Setting the same mode again does nothing, so no message or shout repeats.
			if (value != companionMode)
			{
				companionMode = value;
				OnCompanionModeChanged();
			}	
		}
	}

	public virtual string Description
	{
		get { return string.Empty; }
	}

	public virtual string DescriptionAttack
	{
		get { return string.Empty; }
	}

	public virtual string DescriptionSupport
	{
		get { return string.Empty; }
	}
	
	public override void Awake()
	{
		// Levelup runs before base.Awake, which loads saved data, so the maximum health exists
		// before OnLoadData clamps the loaded health against it.
		Levelup(1);

		companionMode = CompanionModeType.Attack;
		combatMode = CombatModeType.Attack;
		
		base.Awake();
	}
	
	public override void Start()
	{
		base.Start();
		
		UpdateBeacon();

		DrawWeapons(false, false);

		StartCoroutine(OneSecondLoop());
		StartCoroutine(AmbientMovementLoop());
		StartCoroutine(TargetingLoop());
		
	}

	private IEnumerator OneSecondLoop()
	{
		while (true)
		{
			// While paused, in a cutscene or in conversation, the loop does no work but still
			// waits a second each pass.
			if (!Game.Paused && !Cutscene.Playing && !ConversationEngine.Playing)
			{
				if (effectList != null)
				{
					effectList.Tick();
				}

				if (Alive)
				{
					if (!Combat)
					{
						if (currentHealthPoints != GetMaxHealthPoints())
						{
							int hp = healthPointRegeneration;
							// Out of combat, health rises by healthPointRegeneration each second,
							// capped at the maximum; for example 50 of 60 with regeneration 1
							// becomes 51.
							currentHealthPoints = Mathf.Clamp(currentHealthPoints + hp, currentHealthPoints, GetMaxHealthPoints());
							OnHealthPointUpdate();
						}

						if (Hired)
						{
							// Integer Random.Range excludes 150, so only 0 or 1 passes: about a 2
							// in 150 chance each second of an environment remark, further limited
							// by CanShout.
							if (Level.CurrentLevel != null && Level.CurrentLevel.environment != EnvironmentType.None && UnityEngine.Random.Range(0, 150) <= 1)
							{
								ActionShout(ShoutType.Environment);
							}

							if (GetIsIdle())
							{
								ActionPlayRandomIdleAnimation();
								ResetIdleTimer();
							}
						}
					}
	
					// This is checked in and out of combat; resetting the player's idle timer
					// keeps the same shout from firing again the next second.
					if (Hired && Player.Character.GetIsIdle())
					{
						ActionShout(ShoutType.PlayerIdle);
						Player.Character.ResetIdleTimer();
					}
				}
				else
				{
					if (!Combat)
					{
						// Reviving is awaited, so the one-second loop pauses until AriseFromDead
						// finishes.
						yield return StartCoroutine(AriseFromDead());
					}
				}
			}

			yield return new WaitForSeconds(1.0f);
		}
	}

	private IEnumerator TargetingLoop()
	{
		while (true)
		{
			if (Alive)
			{
				if (Combat)
				{				
					if (Target == null)
					{
						Target = AquireTarget(Rules.GetPerceptionRange(perceptionType));
					}

					if (Target != null)
					{
						// CombatLoop returns when no target can be found or the companion dies;
						// the companion then stops whatever action was under way.
						yield return StartCoroutine(CombatLoop());
						ActionStop(false);
					}
				}
			}
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	private IEnumerator AmbientMovementLoop()
	{
		while (true)
		{
			if (Alive && Active && !Game.Paused && !Cutscene.Playing)
			{
				// A move order takes priority over following; in combat the companion keeps
				// following only when it has no target or is in stealth mode.
				if (commandType == CommandType.Move)
				{
					MoveToDestination();
				}
				else if (CanFollowPlayer()) 
				{
					if (!Combat)
					{
						FollowPlayer();
					}
					else if (Target == null || CombatMode == CombatModeType.Stealth)		
					{
						FollowPlayer();
					}
				}
				else
				{
					ActionStop(false);
				}
			}
			yield return null;
		}
	}

	private IEnumerator CombatLoop()
	{
		while (Alive)
		{
			if (IsCombatActionPossible())
			{ 
				// An explicit attack order replaces the current target once and is then cleared.
				if (commandType == CommandType.Attack)
				{
					Target = commandAttackTarget;
					commandType = CommandType.None;
					commandAttackTarget = null;
				}
	
				if (!IsTargetValid(Target))
				{
					Target = AquireTarget(Rules.GetPerceptionRange(perceptionType));
				}
			
				if (Target == null)
				{
					break;
				}
			
				if (IsObjectVisible(TargetTransform))
				{
					if (IsTargetInRange(Target))
					{
						RotateTowards(TargetTransform.position);
							
						// An attack happens only when SelectCombatMode, given the parry rating,
						// does not choose Defend.
						if (IsAttackPossible() && SelectCombatMode(parryRating) != CombatModeType.Defend)
						{
							if (companionMode == CompanionModeType.Attack)
							{
								yield return StartCoroutine(CombatActionMode1());
							}
							else
							{
								yield return StartCoroutine(CombatActionMode2());
							}
						}
					}
					else
					{
						// When out of reach, the companion closes in to the weapon's combat
						// distance for this target.
						MoveTowards(TargetTransform.position, true, Weapon.GetCombatDistance(Target));
					}
				}
				else
				{
					// A hidden target is dropped; the next pass acquires a new one or leaves the
					// loop.
					Target = null;
				}
			}
			yield return null;
		}
	}

	protected virtual IEnumerator CombatActionMode1()
	{
		yield return StartCoroutine(AttackTarget());
	}

	protected virtual IEnumerator CombatActionMode2()
	{
		yield return StartCoroutine(AttackTarget());
	}
	
	private bool IsAttackOnTarget()
	{
		if (Weapon == null)
		{
			return false;
		}

		if (!Weapon.GetIsRanged())
		{
			return true;
		}

		// Melee always counts as on target. For ranged, Range(0,100) yields 0 to 99, so an
		// attackMissChance of 20 succeeds on 21 to 99, that is 79 in 100.
		return UnityEngine.Random.Range(0, 100) > attackMissChance;
	}
			
    private IEnumerator AttackTarget()
	{
		int chainAttackNumber = 0;

		while (IsTargetValid(Target))
		{
			if (Weapon.GetIsRanged())
			{
				// With a ranged weapon, the companion may first step back from a close target.
				yield return StartCoroutine(EnterCombatStance(TargetTransform));
			}

			if (!Alive || !Active)
			{
				break;
			}
			
			if (Target != null)
			{
				yield return StartCoroutine(TurnTowards(TargetTransform.transform.position, Constants.ROTATION_SPEED_NORMAL));  
			}

			if (!Alive || !Active)
			{
				break;
			}
			
			bool chainAttackPending = false;
	
            // The negation of IsAttackOnTarget is passed as the fifth argument.
            AttackInfoType attackInfo = Weapon.Attack(this, null, Target, chainAttackNumber, !IsAttackOnTarget());
            float animTime = Weapon.Animate(this, Target, attackInfo);
			float impactTime = Weapon.GetAnimationContactTime(attackInfo);

			ShoutAttack(attackInfo);

			if (weaponModel != null)
			{
				weaponModel.Animate(this, Target, impactTime);
			}

			// The companion tracks the target until the contact moment, and only then is the hit
			// resolved with Fire.
			yield return StartCoroutine(TrackTarget(TargetTransform, impactTime));
			
			if (!Alive || !Active)
			{
				break;
			}
			
			attackInfo.result = Weapon.Fire(this, attackInfo, Target);

			if (weaponModel != null)
			{
				weaponModel.Fire(this, Target);
			}
			
			// On a hit with chain depth left, another swing follows with a chance of
			// attackChainChance + 1 in 100, because the bound is inclusive; for example, a depth
			// of 2 allows at most three attacks in a row.
			if (attackInfo.result == AttackResultType.Hit && chainAttackNumber < attackChainDepth) 
	        { 
		    	if (++chainAttackNumber <= attackChainDepth && UnityEngine.Random.Range(0, 100) <= attackChainChance)
		        {
		            chainAttackPending = true;
		        }
			}
			
			OnAttackImpactPoint();

			// The rest of the animation after contact: animTime minus impactTime.
			float animDur = animTime - impactTime;
			
			yield return StartCoroutine(TrackTarget(TargetTransform, animDur));
			
			if (!Alive || !Active)
			{
				break;
			}
	
			if (Weapon.GetIsReloadRequired())
			{
				yield return StartCoroutine(Weapon.Reload(this, weaponModel));
			}
			
			if (!chainAttackPending)
			{
				break;
			}
		}
		
		// The pause is not awaited, so it runs alongside whatever the caller does next.
		StartCoroutine(PauseBetweenAttacks(attackDelayTime));
    }

	public virtual string GetAttackMode()
	{
		return string.Empty;
	}

	public virtual string GetDefendMode()
	{
		return string.Empty;
	}

	public virtual string GetDamageDescription()
	{
		if (Weapon != null)
		{
			return Weapon.GetDamageDescription(this);
		}
		return string.Empty;
	}
	
	/// <summary>
	/// The field order must match OnLoadData; the trailing two ints and two bools are written as
	/// fixed values and are read back and discarded to keep the layout aligned.
	/// </summary>
	public override void OnSaveData()
	{
		if (saveState)
		{
			ByteStream stream = new ByteStream();

			stream.WriteInt((int)SceneState);
			stream.WriteByteArray(effectList.ToArray());
			stream.WriteInt(currentHealthPoints);
			stream.WriteInt((int)combatMode);
			stream.WriteInt((int)companionMode);
			stream.WriteBool(isActive);
			stream.WriteInt(influenceValue);
			stream.WriteInt(0);
			stream.WriteInt(0);
			stream.WriteBool(false);
			stream.WriteBool(false);
			
			Game.SetObjectData(guid, stream.ToArray());
		}
	}

	public override void OnLoadData()
	{
		int version;
		byte[] data;
		bool success = false;
		
		if (saveState)
		{
			success = Game.GetObjectData(gameObject, guid, out version, out data);
			if (success)
			{ 
				ByteStream stream = new ByteStream(data);

				SceneState = (SceneStateType)stream.ReadInt();
				if (effectList != null)
				{
					effectList.FromArray(stream.ReadByteArray());
				}
				currentHealthPoints = stream.ReadInt();
				CombatMode = (CombatModeType)stream.ReadInt();
				companionMode = (CompanionModeType)stream.ReadInt();
				isActive = stream.ReadBool();
				influenceValue = stream.ReadInt();
				stream.ReadInt();
				stream.ReadInt();
				stream.ReadBool();
				stream.ReadBool();
			}
			
			// Whatever was loaded, the companion comes back active with at least 1 health point.
			SceneState = SceneStateType.Active;
			currentHealthPoints = Mathf.Clamp(currentHealthPoints, 1, GetMaxHealthPoints());
		}
	}

	public void ActionShout(ShoutType shoutType)
	{
		if (voiceSet != null)
		{
			if (CanShout(shoutType))
			{
				if (SoundManager.IsSpeechPossible(this, 100))
				{ 
					lastShoutTime = Time.time;
					ActionPlayVoice(voiceSet.GetVoiceFile(shoutType));
				}
			}
		}
	}
	
	private bool CanShout(ShoutType shout)
	{
		if (shout == ShoutType.Environment || shout == ShoutType.PlayerHurt || shout == ShoutType.PlayerIdle)
		{
			if (lastShoutTime > 0)
			{
				// The three chatter types share one 30-second cooldown, measured from the last
				// successful shout of any type; a time of zero means no shout has happened yet, so
				// the first is allowed.
				return Time.time - lastShoutTime > 30.0f;
			}
		}	
		
		return true;
	}

	public override void ActionStealth(bool isStealthy)
	{
		base.ActionStealth(isStealthy);

		if (CombatMode == CombatModeType.Stealth)
		{
			ActionShout(ShoutType.Stealth);
		}
	}
		
	private  void ActionPlayRandomIdleAnimation()
	{
		// The integer range 1 to 4 excludes 4, giving 1, 2 or 3, and each maps to one animation.
		int id = UnityEngine.Random.Range(1, 4);
		if (id == 1)
		{
			Animations.PlayConversationAnimation(ConversationAnimationType.Confused);
		}
		else if (id == 2)
		{
			Animations.PlayConversationAnimation(ConversationAnimationType.Yawn);
		}
		else if (id == 3)
		{
			Animations.PlayConversationAnimation(ConversationAnimationType.DustOff);
		}
	}
	
	protected override void OnHealthPointUpdate()
	{
		if (Hired)
		{
			Player.HUD.UpdateCompanionHealth(currentHealthPoints, GetMaxHealthPoints());
		}
	}

	protected override void OnHired()
	{
		if (isHired)
		{
			if (!saveState)
			{
				// When saveState is off, it is switched on and stored data is loaded before
				// ApplyRest runs.
				saveState = true;
				OnLoadData();
			}
			
			ApplyRest();

			// Hiring posts the companion's name to the HUD; dismissing clears it by posting null.
			Player.HUD.PostCompanion(name);	
			Player.HUD.UpdateCompanionHealth(currentHealthPoints, GetMaxHealthPoints());
		}
		else
		{
			Player.HUD.PostCompanion(null);
		}
	}

	protected virtual void OnCompanionModeChanged()
	{
		// Only Attack and Support have a status message, but every change still triggers an
		// acknowledgement shout.
		if (companionMode == CompanionModeType.Attack)
		{
			Player.HUD.DisplayStatusMessage("Companion: Attack Mode");
		}
		
		if (companionMode == CompanionModeType.Support)
		{
			Player.HUD.DisplayStatusMessage("Companion: Support Mode");
		}

		ActionShout(ShoutType.Acknowledge);
	}

	public override void ApplyDamage(Combatant attacker, Damage[] damage, DeathType deathType)
	{
		base.ApplyDamage(attacker, damage, deathType);

		Player.HUD.UpdateCompanionHealth(currentHealthPoints, GetMaxHealthPoints());
		// Besides refreshing the health display, damage flashes the companion's portrait.
		Player.HUD.FlashCompanionPortrait();
	}
	
	public override void ApplyHealth(int amount)
	{
		base.ApplyHealth(amount);

		Player.HUD.UpdateCompanionHealth(currentHealthPoints, GetMaxHealthPoints());
	}
				
	public override void ApplyDeath(Combatant attacker, DeathType deathType)
	{
		base.ApplyDeath(attacker, deathType);

		Player.HUD.UpdateCompanionHealth(currentHealthPoints, GetMaxHealthPoints());
		
		// The death shout and death statistics follow the base death handling.
		ActionShout(ShoutType.Dead);
		Stats.PegDeath(this);
	}
	
	public override void ApplyRest()
	{
		base.ApplyRest();
		
		Player.HUD.UpdateCompanionHealth(currentHealthPoints, GetMaxHealthPoints());
	}
}
