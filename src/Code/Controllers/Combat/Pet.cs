/*
 * Drives a party pet through three coroutines started in Start that run for its lifetime. A
 * one-second upkeep loop ticks effects, regenerates health out of combat, plays ambient shouts and
 * revives the pet. A per-frame loop handles movement. A one-second targeting loop hands off to a
 * per-frame combat loop and a single-attack sequence. Target, commandType and commandAttackTarget
 * are shared between these loops. The name and Stay flag live in game globals and plot flags,
 * saved state goes through a byte stream, and health changes are mirrored to the player HUD.
 */
using System.Collections;
using UnityEngine;

public abstract class Pet : Comrade
{
	public Texture mode1UnselectedIcon = null;
	public Texture mode1SelectedIcon = null;
	public Texture mode2UnselectedIcon = null;
	public Texture mode2SelectedIcon = null;

	public AudioClip ambientSound = null;
	
	/// <summary>
	/// Time.time of the last played shout; zero means none yet, which lets the first environment
	/// shout through CanShout.
	/// </summary>
	private float lastShoutTime = 0f;
	
	/// <summary>
	/// Counts IsRetreatRequired calls so that its distance check runs only once per second's worth
	/// of frames.
	/// </summary>
	private int combatMovementCounter = 0;
	
	public static bool Stay
	{
		// Stored as plot flag 1 or -1; on reading, any negative value is false and zero or above
		// is true.
		get
		{
			int value = PlotTable.GetPlotFlag("_PET", "Stay");
			return (value < 0) ? false : true;
		}
		set
		{
			int result = value ? 1 : -1;
			PlotTable.SetPlotFlag("_PET", "Stay", result);
		}
	}
	
	public override	float FollowDistance
	{
		// Keeps the pet 0.75 units closer than the companion distance setting.
		get { return Settings.CompanionDistance - 0.75f; }
	}
	
	public override Vector3 FollowPosition
	{
		get { return -Vector3.right; }
	}

	public override void Awake() 
	{
		// Defaults to Attack mode; a name stored by SetName, if any, replaces DisplayName before
		// base.Awake runs.
		combatMode = CombatModeType.Attack;

		string petName = Game.GetGlobal("_PET_NAME_DOG");

		if (petName != null)
		{
			DisplayName = petName;
		}

		base.Awake();
	}

	public override void Start() 
	{
		base.Start();

		// These loops run side by side and never exit on their own.
		StartCoroutine(OneSecondLoop());
		StartCoroutine(AmbientMovementLoop());
		StartCoroutine(TargetingLoop());
	}
	
	private IEnumerator OneSecondLoop()
	{
		while (true)
		{
			if (!Game.Paused && !Cutscene.Playing && !ConversationEngine.Playing)
			{
				if (effectList != null)
				{
		            effectList.Tick();
				}
				
				if (currentHealthPoints > 0)
				{
					if (!Combat)
					{
						if (currentHealthPoints != GetMaxHealthPoints())
						{
							// The lower clamp bound is the current health, so this step never
							// lowers it; e.g. 40 + 5 with a max of 42 gives 42.
							int heal = healthPointRegeneration;
							currentHealthPoints = Mathf.Clamp(currentHealthPoints + heal, currentHealthPoints, GetMaxHealthPoints());
							OnHealthPointUpdate();
						}

						if (Hired)
						{
							// Environment Shouts - 2 shouts / 5 minutes
							if (Random.Range(0, 150) <= 1)
							{
								// The integer Random.Range(0, 150) returns 0 to 149, so 2 of 150
								// values pass each second; CanShout then enforces a 30 second gap.
								ActionShout(ShoutType.Environment);
							}

							if (GetIsIdle())
							{
								ActionPlayRandomIdleAnimation();
								ResetIdleTimer();
							}
						}
					}
				}
				else 
				{
					if (!Combat)
					{
						// A dead pet outside combat revives through AriseFromDead, and this tick
						// waits for that to finish before its one-second wait.
						yield return StartCoroutine(AriseFromDead());	
					}
				}
			}
			
			yield return new WaitForSeconds(1f);
		}
	}
	
	private IEnumerator AmbientMovementLoop()
	{
		while (true)
		{
			if (Alive && Active && !Game.Paused && !Cutscene.Playing) 
			{
				// An explicit move command wins over following; if following isn't allowed, the
				// pet is stopped every frame.
				if (commandType == CommandType.Move)
				{
					MoveToDestination();
				}
				else if (CanFollowPlayer())
				{
					if (!Combat)
					{ 
						// Follow but don't break off pairings
						FollowPlayer();
					}
					else if (Target == null || CombatMode == CombatModeType.Stealth)
					{ 
						// Break off of combat pairings and follow
						FollowPlayer();
					}
				}
				else
				{
					// Do not move
					ActionStop(false);
				} 
			}
			
			yield return null;
		}
	}
	
	private IEnumerator TargetingLoop()
	{
		while (true)
		{
			if (Alive && Combat)
			{
				if (Target == null)
				{
					// Targets are searched at most once per second, and a found target is kept
					// until CombatLoop clears it.
					Target = AquireTarget(GetPerceptionRange());
				}

				if (Target != null)
				{
					// Targeting waits until CombatLoop ends, then stops whatever movement combat
					// left running.
					yield return StartCoroutine(CombatLoop());
					ActionStop(false);
				}
			}

			yield return new WaitForSeconds(1f);
		}
	} 
	
	private IEnumerator CombatLoop()
	{
		while (Alive)
		{
			// Checks run in order: retreat, pending attack command, target validity, visibility,
			// then range; an early failure clears Target and leaves the loop so TargetingLoop can
			// pick again.
			if (IsCombatActionPossible())
			{
				if (IsRetreatRequired())
				{
					Target = null;
					break;
				}
					
				// A queued attack command replaces the current target once and is consumed here.
				if (commandType == CommandType.Attack)
				{
					Target = commandAttackTarget;
					commandType = CommandType.None;
					commandAttackTarget = null;
				}
				
				if (!IsTargetValid(Target))
				{
					Target = null;
					break;
				}
				
				if (!IsObjectVisible(TargetTransform))
				{
					// Entity is NOT visible, break off and try to aquire a new target
					Target = null;
					break;
				}
				
				if (IsTargetInRange(Target))
				{
					RotateTowards(TargetTransform.position);

					if (IsAttackPossible())
					{
						yield return StartCoroutine(AttackTarget());
					}
				}
				else
				{
					// Approaches until within the weapon's combat distance for this target.
					MoveTowards(TargetTransform.position, true, Weapon.GetCombatDistance(Target));
				}
			}
			
			yield return null;
		}
	}
	
	private IEnumerator AttackTarget()
	{
		// The unconditional break at the end makes this while a guarded block: at most one attack
		// per call.
		while (IsTargetValid(Target))
		{
			yield return StartCoroutine(TurnTowards(TargetTransform.position, Constants.ROTATION_SPEED_NORMAL));
				
			if (!Alive || !Active)
			{
				break;	
			}
			
			AttackInfoType attackInfo = Weapon.Attack(this, null, Target, 0, false);
			float animTime = Weapon.Animate(this, Target, attackInfo);
										
			ShoutAttack(attackInfo);
				
			float impactTime = Weapon.GetAnimationContactTime(attackInfo);
				
			// Keeps facing the target until the animation's contact moment, and only then applies
			// the hit with Fire.
			yield return StartCoroutine(TrackTarget(TargetTransform, impactTime)); 
				
			if (!Alive || !Active)
			{
				break;	
			}
			
			attackInfo.result = Weapon.Fire(this, attackInfo, Target);
			OnAttackImpactPoint();

			// Animation time left after impact, less 0.1 seconds; e.g. 1.2 total with contact at
			// 0.5 tracks for 0.6 more.
			float animDur = animTime - impactTime - 0.1f;
				
			yield return StartCoroutine(TrackTarget(TargetTransform, animDur));
				
			break;
		}

		// Started without yielding, so control returns to CombatLoop at once while the delay runs.
		StartCoroutine(PauseBetweenAttacks(attackDelayTime));
		
		yield break;
	}

	private float GetPerceptionRange()
	{
		// In Attack mode the pet looks only 5 units out, the same radius IsRetreatRequired keeps
		// from the player.
		if (CombatMode == CombatModeType.Attack)
		{
			return 5f;
		}

		return Rules.GetPerceptionRange(perceptionType);
	}

	private bool IsRetreatRequired()
	{
		if (CombatMode != CombatModeType.Attack)
		{
			return false;	
		}

		// Called on each combat frame; e.g. if one second converts to 30 frames, the distance
		// check runs on every 30th call.
		if (++combatMovementCounter < Clock.ConvertSecondsToFrames(1f))
		{
			return false;	
		}

		combatMovementCounter = 0;

		// Retreat once the pet is no longer within 5 units of the player character.
		if (!IsWithinRange(Player.Character.transform.position, 5f))
		{
			return true;
		}

		return false;
	}
	
	public void TeleportToPlayer()
	{
		StartCoroutine(TeleportPet());
	}
	
	private IEnumerator TeleportPet()
	{
		// Teleports only after the end of the frame; the (-1, 0, 0) offset matches
		// FollowPosition's -Vector3.right.
		yield return new WaitForEndOfFrame();
		Party.TeleportPartyMemberToPlayer(Party.Pet, 1.1f, new Vector3(-1f, 0f, 0f));
	}
	
	public void SetName(string newName)
	{
		DisplayName = newName;
		// Persists the name to the same global that Awake reads.
		Game.SetGlobal("_PET_NAME_DOG", newName);
	}

	public override void OnSaveData()
	{
		if (saveState)
		{
			// Fields must be written in the same order OnLoadData reads them.
			ByteStream objectData = new ByteStream();
			
			objectData.WriteInt((int)SceneState);										// SceneState
			objectData.WriteByteArray(effectList.ToArray());							// EffectList
			objectData.WriteInt(currentHealthPoints);									// CurrentHealthPoints
			objectData.WriteInt((int)combatMode);										// CombatMode
			objectData.WriteBool(isActive);												// IsActive
			objectData.WriteInt(influenceValue);
			
			Game.SetObjectData(guid, objectData.ToArray());
		}
	}

	public override void OnLoadData()
	{
		int version = 0;
		byte[] objectData = null;
		bool hasSavedData = false;
		
		if (saveState)
		{
			hasSavedData = Game.GetObjectData(gameObject, guid, out version, out objectData);

			if (hasSavedData)
			{
				ByteStream stream = new ByteStream(objectData);
				
				SceneState = (SceneStateType)stream.ReadInt();							// SceneState
				if (effectList != null)
				{
					effectList.FromArray(stream.ReadByteArray());						// EffectList
				}
				currentHealthPoints = stream.ReadInt();									// CurrentHealthPoints
				CombatMode = (CombatModeType)stream.ReadInt();							// CombatMode
				isActive = stream.ReadBool();											// IsActive
				influenceValue = stream.ReadInt();
			}
			
			// Applied even without saved data, so the pet always loads active with at least 1
			// health; a pet saved dead comes back alive.
			SceneState = SceneStateType.Active;
			currentHealthPoints = Mathf.Clamp(currentHealthPoints, 1, GetMaxHealthPoints());	
		}
	}

	public void ActionShout(ShoutType shoutType)
	{
		if (CanShout(shoutType))
		{
			lastShoutTime = Time.time;
			ActionPlaySound(ambientSound);			
		}
	}
	
	private bool CanShout(ShoutType shoutType)
	{
		// Only environment shouts have a 30 second cooldown; other types, and the first shout,
		// always pass.
		if (shoutType == ShoutType.Environment && lastShoutTime > 0f)
		{
			return (Time.time - lastShoutTime > 30f);
		}
		
		return true;
	}
	
	private void ActionPlayRandomIdleAnimation()
	{
	}

	protected override void OnHired()
	{
		// Hiring fully rests the pet and posts it to the HUD; unhiring clears the HUD pet slot
		// with null.
		if (isHired)
		{
			ApplyRest();
			Player.HUD.PostPet(name);
			Player.HUD.UpdatePetHealth(currentHealthPoints, GetMaxHealthPoints());
		}
		else
		{
			Player.HUD.PostPet(null);
		}
	}

	protected override void OnHealthPointUpdate()
	{
		if (Hired)
		{
			Player.HUD.UpdatePetHealth(currentHealthPoints, GetMaxHealthPoints());
		}
	}

	public override void ApplyDamage(Combatant attacker, Damage[] damage, DeathType deathType)
	{
		base.ApplyDamage(attacker, damage, deathType);

        // After the base applies the change, these overrides refresh the HUD pet health; damage
        // also flashes the portrait.
        Player.HUD.UpdatePetHealth(currentHealthPoints, GetMaxHealthPoints());
		Player.HUD.FlashPetPortrait();
	}

	public override void ApplyHealth(int amount)
	{
		base.ApplyHealth(amount);

		Player.HUD.UpdatePetHealth(currentHealthPoints, GetMaxHealthPoints());
	}

	public override void ApplyDeath(Combatant attacker, DeathType deathType)
	{
		base.ApplyDeath(attacker, deathType);

        Player.HUD.UpdatePetHealth(currentHealthPoints, GetMaxHealthPoints());
		Stats.PegDeath(this);
	}

	public override void ApplyRest()
	{
		base.ApplyRest();
       
		Player.HUD.UpdatePetHealth(currentHealthPoints, GetMaxHealthPoints());
	}
}
