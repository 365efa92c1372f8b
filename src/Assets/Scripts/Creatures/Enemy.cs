/*
 * Drives a hostile or neutral creature from spawn to corpse. Awake builds the health bar, target
 * circle, held prop and damage tables, then restores saved state; Start launches coroutines for
 * effect ticking, target acquisition and ambient wandering or idling. TargetAquireLoop runs
 * CombatLoop while a target holds, which dispatches on the combatAction state, either to a
 * CombatAI component or to the built-in melee or ranged routine. Target selection keeps each
 * target's MeleeAttackerCount in step with whether this enemy is actually attacking it in melee.
 * ApplyDeath awards XP, saves the dead state and hands off to CreateCorpse for death effects, loot
 * and cleanup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Combatant whose ratings come straight from inspector fields rather than from equipment or
/// levels; combatAction, Target and MeleeAttackerCount are the shared state that most of the
/// private methods read and change.
/// </summary>
public class Enemy : Combatant
{
	public string				codexEntry;
	public CorpseType			corpseType;
	public int					xp;
	/// <summary>
	/// Backing value for Hostile; also written by OnLoadData, and used at Start to set layer, tag
	/// and weapons.
	/// </summary>
	public bool					isHostile 			= true;
	public bool					sheathWeapons 		= true;
	public bool					intelligentCombat 	= true;
	public float				attackDelayTime		= 1.0F;
	public InventoryItemWeapon	weaponBlueprint;
	public InventoryItemShield	shieldBlueprint;
	public InventoryItemHelm	helmBlueprint;
	public Hide					hideBlueprint;
	public GameObject			holdableBlueprint;
	public int					armourRating;
	public int					parryRating;
	public int					dodgeRating;
	public int					attackRating;
	public int					damageRating;
	public int					magicRating;
	public int					rogueRating;
	/// <summary>
	/// Percent chance (0 to 100) that an attack is launched as a deliberate miss.
	/// </summary>
	public int					attackMissChance;
	/// <summary>
	/// Maximum number of extra chained attacks after the first; any value above zero also makes
	/// Awake start in Attack mode.
	/// </summary>
	public int					attackChainDepth;
	public int					attackChainChance;

	/// <summary>
	/// Counts down only while PlayRandomConfusedAnimation runs for a human that is not already
	/// animating, so confused gestures are spaced out rather than played every frame.
	/// </summary>
	private int									randomAnimationCounter 	= 100;
	protected WaypointRoute						myWaypointRoute;
	protected FloatingHealthBar					myHealthBar;
	private CombatAI							myCombatAI;
	private AmbientAI							myAmbientAI;
	private GameObject							myTargetCircleVfx;
	private GameObject							myHoldableItem;
	/// <summary>
	/// Perception weight against a stealthed target: grows by one per check within 10 units and is
	/// reset whenever the target changes or is being re-found.
	/// </summary>
	private float								combatWeight;
	private CombatActionType					combatAction;
	/// <summary>
	/// Frames spent in the Rest action; reset to zero by CombatActionTaunt.
	/// </summary>
	private int									restCounter;
	
	/// <summary>
	/// Faction is derived from Hostile alone, and the empty setter discards any assignment.
	/// </summary>
	public override FactionType Faction
	{
		get
		{
			if (Hostile == true)
				return FactionType.Hostile;
			else
				return FactionType.Commoner;
		}
		set {}
	}

	public FloatingHealthBar HealthBar
	{
		get {return myHealthBar;}
	}

	/// <summary>
	/// Prepares everything that later coroutines and UI calls expect to exist; OnLoadData runs last
	/// because it may destroy this object.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		
		if (attackChainDepth > 0)
			combatMode = CombatModeType.Attack;

		GameObject prefab 	= Game.Instance.GetResource(GameResourceType.CharacterHealthBar);
		GameObject go 		= (GameObject)Instantiate(prefab, transform.position, transform.rotation);
		
		myHealthBar						= (FloatingHealthBar)go.GetComponent(typeof(FloatingHealthBar));
		myHealthBar.name 				= prefab.name;
		myHealthBar.transform.parent 	= transform;
		// The bar stays hidden until ShowNamePlate shows it.
		myHealthBar.gameObject.SetActive(false);
		myHealthBar.Initialize(this);
		
		// Copies per-type reduction and vulnerability from the hide into the base class arrays, so
		// the hide's values replace the arrays' earlier values for these ten types.
		if (hideBlueprint != null)
		{
			damageReduction[(int)DamageType.Acid] 		= hideBlueprint.DamageReductionAcid;
			damageReduction[(int)DamageType.Bludgeoning] 	= hideBlueprint.DamageReductionBludgeoning;
			damageReduction[(int)DamageType.Cold] 		= hideBlueprint.DamageReductionCold;
			damageReduction[(int)DamageType.Curse] 		= hideBlueprint.DamageReductionCurse;
			damageReduction[(int)DamageType.Earth] 		= hideBlueprint.DamageReductionEarth;
			damageReduction[(int)DamageType.Electric] 		= hideBlueprint.DamageReductionElectric;
			damageReduction[(int)DamageType.Fire] 		= hideBlueprint.DamageReductionFire;
			damageReduction[(int)DamageType.Piercing] 		= hideBlueprint.DamageReductionPiercing;
			damageReduction[(int)DamageType.Poison] 		= hideBlueprint.DamageReductionPoison;
			damageReduction[(int)DamageType.Slashing] 		= hideBlueprint.DamageReductionSlashing;
			
			damageVulnerability[(int)DamageType.Acid] 	= hideBlueprint.DamageVulnerabilityAcid;
			damageVulnerability[(int)DamageType.Bludgeoning] 	= hideBlueprint.DamageVulnerabilityBludgeoning;
			damageVulnerability[(int)DamageType.Cold] 		= hideBlueprint.DamageVulnerabilityCold;
			damageVulnerability[(int)DamageType.Curse] 	= hideBlueprint.DamageVulnerabilityCurse;
			damageVulnerability[(int)DamageType.Earth] 	= hideBlueprint.DamageVulnerabilityEarth;
			damageVulnerability[(int)DamageType.Electric] 	= hideBlueprint.DamageVulnerabilityElectric;
			damageVulnerability[(int)DamageType.Fire] 		= hideBlueprint.DamageVulnerabilityFire;
			damageVulnerability[(int)DamageType.Piercing] 	= hideBlueprint.DamageVulnerabilityPiercing;
			damageVulnerability[(int)DamageType.Poison] 	= hideBlueprint.DamageVulnerabilityPoison;
			damageVulnerability[(int)DamageType.Slashing] 	= hideBlueprint.DamageVulnerabilitySlashing;
		}
		
		if (weaponBlueprint != null)
			Weapon = (InventoryItemWeapon)weaponBlueprint.GetComponent(typeof(InventoryItemWeapon));

		if (shieldBlueprint != null)
			Shield = (InventoryItemShield)shieldBlueprint.GetComponent(typeof(InventoryItemShield));

		if (helmBlueprint != null)
			Helm = (InventoryItemHelm)helmBlueprint.GetComponent(typeof(InventoryItemHelm));

		// The held prop is purely visual: it is placed at a fixed offset in the hand and destroyed
		// by OnWeaponsDrawn once weapons come out.
		if (holdableBlueprint != null)
		{
			Transform node = GetModelNode(ModelNodeType.Hand);
			
			if (node != null)
			{
				myHoldableItem = Instantiate(holdableBlueprint, node.position, Quaternion.identity) as GameObject;
				
				if (myHoldableItem != null)
				{
					myHoldableItem.transform.parent 		= node;
					myHoldableItem.transform.localPosition 	= new Vector3(-0.06F, 0.07F, -0.09F);
					myHoldableItem.transform.localRotation 	= Quaternion.Euler(270.0F, 200.0F, 0.0F);
				}
			}
		}

		GameObject prefabVfx 		= Game.Instance.GetResource(GameResourceType.CharacterTargetCircle);
		myTargetCircleVfx 			= (GameObject)Instantiate(prefabVfx, transform.position, transform.rotation);
		myTargetCircleVfx.SetActive(false);
		
		// On low animation detail the circle stays static.
		if (Settings.AnimationDetail == SettingsType.Low)
			myTargetCircleVfx.animation.enabled = false;
		
		myTargetCircleVfx.transform.parent 	= transform;
		// Put on the ignore-rays layer, which SetLayerRecursively leaves untouched when hostility
		// changes.
		myTargetCircleVfx.layer 			= Constants.LAYER_IGNORERAYS;

		// Large creatures get a 1.5x circle, huge ones 3x; other sizes keep the prefab scale.
		if (size == SizeType.Large)
			myTargetCircleVfx.transform.localScale = new Vector3(1.5F, 1.0F, 1.5F);
			
		if (size == SizeType.Huge)
			myTargetCircleVfx.transform.localScale = new Vector3(3.0F, 1.0F, 3.0F);
		
		myWaypointRoute = (WaypointRoute)GetComponent(typeof(WaypointRoute));
		myCombatAI 		= (CombatAI)GetComponent(typeof(CombatAI));
		myAmbientAI 	= (AmbientAI)GetComponent(typeof(AmbientAI));

		if (myShaderManager.maxMaterialDepth > 1)
			Geometry.CreateUnifiedSubmesh(myModel.gameObject);

		// Allocated here, before OnLoadData, since every rating getter indexes into it.
		ratingAdjustments = new int[Constants.NUM_RATINGS];

		OnLoadData();
	}
	
	public override void Start()
	{
		base.Start();

		// SetHostile runs without weapon animations so the spawn state is applied instantly.
		UpdateBeacon();
		SetHostile(isHostile, false);
		StartCoroutine(OneSecondUpdateLoop());
		StartCoroutine(TargetAquireLoop());
		
		// Wandering and idle animation loops only start when the matching component was found in
		// Awake.
		if (myWaypointRoute != null)
			StartCoroutine(AmbientMovementLoop());

		if (myAmbientAI != null)
			StartCoroutine(AmbientAnimationLoop());
	}

	/// <summary>
	/// Switching to or from Stealth toggles visibility: leaving it shows the model, entering it
	/// hides the model and forces Active true; setting the current mode again does nothing.
	/// </summary>
	public override CombatModeType CombatMode
	{
		get {return base.CombatMode;}
		set
		{
			if (value != combatMode)
			{
				if (combatMode == CombatModeType.Stealth)
					Show(true);
				
				if (value == CombatModeType.Stealth)
				{
					Show(false);
					Active = true;
				}
				
				base.CombatMode = value;
			}
		}
	}

	/// <summary>
	/// Ticks status effects once per second while play is not paused or in a cutscene or
	/// conversation, and while this enemy fights keeps the player flagged as in combat.
	/// </summary>
	private IEnumerator OneSecondUpdateLoop()
	{
		while (Alive == true)
		{
			if (Game.Paused == false &&
				Cutscene.Playing == false &&
				ConversationEngine.Playing == false)
			{
				if (effectList != null)
					effectList.Tick();
				
				if (Combat == true)
					Player.Character.Combat = true;
			}
			
			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// Polls once per second for a target; on success waits a random 0 to 1 seconds (plus 2 with
	/// SlowReaction) before running CombatLoop to completion, then leaves combat and resumes
	/// polling.
	/// </summary>
	private IEnumerator TargetAquireLoop()
	{
		while (Alive == true)
		{
			if (Game.Paused == false &&
				Hostile == true && 
				AquireTarget() == true)
			{
				Combat = true;
				ActionStop(false);
			
				float delay = UnityEngine.Random.Range(0.0F, 1.0F);
			
				if (GetHasEffect(EffectType.SlowReaction))
					delay += 2.0F;
			
				yield return new WaitForSeconds(delay);
				yield return StartCoroutine(CombatLoop());
				
				ActionStop(false);
				Combat = false;
			}
						
			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// Advances the waypoint route every frame that ambient behaviour is allowed.
	/// </summary>
	private IEnumerator AmbientMovementLoop()
	{
		while (Alive == true)
		{
			if (IsAmbientAnimationAllowed() == true)
				myWaypointRoute.WalkWaypoints();
			
			yield return null;
		}	
	}

	/// <summary>
	/// Fires the ambient AI roughly every 4.1 to 5.1 seconds when allowed.
	/// </summary>
	private IEnumerator AmbientAnimationLoop()
	{
		while (Alive == true)
		{
			if (IsAmbientAnimationAllowed() == true)
				myAmbientAI.Invoke(this);
			
			float delay = 4.0F + UnityEngine.Random.Range(0.1F, 1.1F);
			yield return new WaitForSeconds(delay);
		}
	}

	/// <summary>
	/// Ambient behaviour needs the enemy alive, active, on screen and not in a pause, conversation
	/// or cutscene; combat only blocks it while a target exists and is not stealthed.
	/// </summary>
	private bool IsAmbientAnimationAllowed()
	{	
		if (Alive == false)
			return false;
		
		if (Active == false)
			return false;

		if (Game.Paused == true)
			return false;

		if (ConversationEngine.Playing == true)
			return false;

		if (Cutscene.Playing == true)
			return false;

		if (Combat == true && Target && IsTargetHidden(Target) == false)
			return false;
		
		if (myRenderer.isVisible == false)
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Runs one combat decision per frame until the enemy dies, stops being hostile, or no living
	/// target can be found; each branch either yields a whole sub-action coroutine or a single
	/// frame.
	/// </summary>
	private IEnumerator CombatLoop()
	{
		while (Alive)
		{
			if (Hostile == false) break;

			// AquireTarget first drops the current target, so a dead or missing target is replaced
			// or the loop ends.
			if (!Target && AquireTarget() == false) break;

			if (Target.Alive == false && AquireTarget() == false) break;
			
			if (IsCombatActionPossible() == true)
			{
				// A stealthed target is rolled for perception each frame; while unperceived the
				// enemy fidgets and drops the target.
				if (IsTargetHidden(Target))
				{
					if (IsTargetPerceived(Target) == false)
					{
						PlayRandomConfusedAnimation();
						AbandonTarget(Target);
					}
				}
				else if (IsObjectVisible(TargetTransform) == false)
				{
					yield return StartCoroutine(ReaquireTarget());

					if (IsObjectVisible(TargetTransform) == false)
						AbandonTarget(Target);
				}
				else if (combatAction == CombatActionType.Wait)
				{
					yield return StartCoroutine(CombatActionWait());
				}
				else if (combatAction == CombatActionType.Retreat)
				{
					yield return StartCoroutine(CombatActionRetreat());
				}
				else if (combatAction == CombatActionType.Taunt)
				{
					yield return StartCoroutine(CombatActionTaunt());
				}
				else if (combatAction == CombatActionType.Rest)
				{
					yield return StartCoroutine(CombatActionRest());
				}
				else if (combatAction == CombatActionType.Battlecry)
				{
					yield return StartCoroutine(CombatActionBattlecry());
				}
				else if (combatAction == CombatActionType.Attack)
				{
					// When the CombatAI accepts this target it handles range, mode choice and the
					// attack itself; otherwise the built-in routine below runs.
					Boolean runStandardAI = true;

					if (myCombatAI != null && myCombatAI.CheckInvoke(this, Target) == true)
					{
						runStandardAI = false;
						
						if (myCombatAI.IsTargetInRange(this, Target) == true)
						{
							RotateTowards(TargetTransform.position);
						
							if (IsAttackPossible() == true)
							{
								SelectCombatMode(parryRating);
								CombatMode = myCombatAI.SelectCombatMode(this, CombatMode);

								if (CombatMode == CombatModeType.Attack ||
									CombatMode == CombatModeType.Stealth)
								{
									yield return StartCoroutine(myCombatAI.AttackTarget(this, Target));
								}
								else if (CombatMode == CombatModeType.Defend)
								{
									yield return StartCoroutine(EnterCombatStance(TargetTransform));
								}

								// The pause is started but not awaited, so the next action is
								// chosen immediately.
								StartCoroutine(PauseBetweenAttacks(attackDelayTime));
								combatAction = SelectCombatAction();
							}
						}
						else
						{
							if (IsAttackPossible() == true)
								MoveTowards(TargetTransform.position, true, Weapon.GetCombatDistance(Target));
							else
								RotateTowards(TargetTransform.position);
						}
					}

					if (runStandardAI == true)
					{
						if (IsTargetInRange(Target) == true)
						{
							RotateTowards(TargetTransform.position);
						
							if (IsAttackPossible() == true)
							{
								SelectCombatMode(parryRating);

								if (CombatMode == CombatModeType.Attack ||
									CombatMode == CombatModeType.Stealth)
								{
									yield return StartCoroutine(AttackTarget());
								}
								else if (CombatMode == CombatModeType.Defend)
								{
									yield return StartCoroutine(EnterCombatStance(TargetTransform));
								}

								StartCoroutine(PauseBetweenAttacks(attackDelayTime));
								combatAction = SelectCombatAction();
							}
						}
						else
						{
							if (IsAttackPossible() == true)
								MoveTowards(TargetTransform.position, true, Weapon.GetCombatDistance(Target));
							else
								RotateTowards(TargetTransform.position);
						}
					}
				}
			}
			
			yield return null;
		}
	}

	private Boolean IsAdvancedCombatPossible()
	{
		return intelligentCombat;
	}

	/// <summary>
	/// Chooses the opening action for a newly selected target. Stealth and non-intelligent enemies
	/// always attack; a melee enemy waits if the target already has its maximum melee attackers;
	/// otherwise a human melee enemy rests 25% of the time and a non-human shouts a battlecry 25%
	/// of the time.
	/// </summary>
	private CombatActionType SelectCombatAction(Combatant newTarget)
	{
		if (CombatMode == CombatModeType.Stealth)
			return CombatActionType.Attack;

		if (IsAdvancedCombatPossible() == false)
			return CombatActionType.Attack;

		if (Weapon.GetIsRanged() == false && newTarget.MeleeAttackerCount >= Rules.GetMaximumMeleeAttackers(this, Target))
			return CombatActionType.Wait;

		if (race == RacialType.Human && Weapon.GetIsRanged() == false && UnityEngine.Random.Range(0, 100) < 25)
			return CombatActionType.Rest;

		if (race != RacialType.Human && UnityEngine.Random.Range(0, 100) < 25)
			return CombatActionType.Battlecry;

		return CombatActionType.Attack;
	}

	/// <summary>
	/// Picks the follow-up action after one has finished. A waiting melee enemy takes a free melee
	/// slot (incrementing the count) and attacks; an attacking melee enemy that can move and think
	/// retreats on 50 of 1000 rolls (5%); otherwise the action is kept.
	/// </summary>
	private CombatActionType SelectCombatAction()
	{
		if (CombatMode == CombatModeType.Stealth)
			return combatAction;
		
		if (Target != null)
		{
			if (combatAction == CombatActionType.Wait && 
				Weapon.GetIsRanged() == false &&
				Target.MeleeAttackerCount < Rules.GetMaximumMeleeAttackers(this, Target))
			{
				Target.MeleeAttackerCount++;
				return CombatActionType.Attack;
			}
			
			if (combatAction == CombatActionType.Attack &&
				IsAdvancedCombatPossible() &&
				walkSpeedType != MovementSpeedType.Immobile &&
				Weapon.GetIsRanged() == false &&
				UnityEngine.Random.Range(0, 1000) < 50)
			{
				return CombatActionType.Retreat;
			}
		}
			
		return combatAction;
	}

	/// <summary>
	/// Holds within 6 units, facing the target; each call has a 1% chance to shuffle back 0.75
	/// units and, failing that, a 1% chance to taunt. Outside 6 units it walks closer without
	/// re-choosing an action.
	/// </summary>
	private IEnumerator CombatActionWait()
	{
		float dist = 6.0F;

		if (Geometry.IsWithinDistance(transform.position, TargetTransform.position, dist))
		{
			RotateTowards(TargetTransform.position);

			if (UnityEngine.Random.Range(0, 1000) < 10)
			{
				float shuffleDist 	= 0.75F;
				float dur 			= myAnimationManager.PlayWalk();

				myMovementManager.AddForce(Vector3.back, shuffleDist, dur);
				yield return new WaitForSeconds(dur);
			}
			else
			{
				if (UnityEngine.Random.Range(0, 1000) < 10)
					yield return StartCoroutine(CombatActionTaunt());
			}
			
			combatAction = SelectCombatAction();
		}
		else
		{
			MoveTowards(TargetTransform.position, true, dist);
		}
	}
	
	/// <summary>
	/// Backs off 1 unit while the run animation plays, then normally taunts; below a quarter of max
	/// health it instead returns to attack on about 79% of rolls (21 to 99 of 0 to 99).
	/// </summary>
	private IEnumerator CombatActionRetreat()
	{
		float dist 	= 1.0F;
		float dur 	= myAnimationManager.PlayRun();
		
		myMovementManager.AddForce(Vector3.back, dist, dur);
		yield return new WaitForSeconds(dur);

		combatAction = CombatActionType.Taunt;

		if (GetHealthPoints() < GetMaxHealthPoints() / 4 && UnityEngine.Random.Range(0, 100) > 20)
			combatAction = CombatActionType.Attack;
	}

	/// <summary>
	/// Forces Attack mode, which also ends stealth through the CombatMode setter; after the shout
	/// and animation it moves to Rest with a fresh counter.
	/// </summary>
	private IEnumerator CombatActionTaunt()
	{
		CombatMode = CombatModeType.Attack;

		if (Target != null)
			yield return StartCoroutine(TurnTowards(TargetTransform.position, Constants.ROTATION_SPEED_SLOW));

		ShoutBattlecry();
		
		float dur = PlayRandomCombatAnimation();
		
		if (dur > 0)
			yield return new WaitForSeconds(dur);
		
		restCounter 	= 0;
		combatAction 	= CombatActionType.Rest;
	}
	
	/// <summary>
	/// Each call covers one frame; once the counter reaches the frame count for 1.5 seconds the
	/// enemy attacks again.
	/// </summary>
	private IEnumerator CombatActionRest()
	{
		CombatMode = CombatModeType.Attack;
		RotateTowards(TargetTransform.position);
		
		yield return null;
		
		if (++restCounter >= Clock.ConvertSecondsToFrames(1.5F))
			combatAction = CombatActionType.Attack;
	}

	private IEnumerator CombatActionBattlecry()
	{
		if (Target != null)
			yield return StartCoroutine(TurnTowards(TargetTransform.position, Constants.ROTATION_SPEED_SLOW));
		
		ShoutBattlecry();
		
		float dur = myAnimationManager.PlayBattlecry();
		
		if (dur > 0)
			yield return new WaitForSeconds(dur);
	
		combatAction = CombatActionType.Attack;
	}
	
	/// <summary>
	/// Humans pick evenly among taunt, happy, angry or battlecry; other races always use the
	/// battlecry; returns the animation length.
	/// </summary>
	private float PlayRandomCombatAnimation()
	{
		float dur;
		
		if (race == RacialType.Human)
		{
			int roll = UnityEngine.Random.Range(0, 100);
			
			if (roll < 25)
				dur = myAnimationManager.PlayConversationAnimation(ConversationAnimationType.Taunt);
			else if (roll < 50)
				dur = myAnimationManager.PlayConversationAnimation(ConversationAnimationType.Happy);
			else if (roll < 75)
				dur = myAnimationManager.PlayConversationAnimation(ConversationAnimationType.Angry);
			else
				dur = myAnimationManager.PlayBattlecry();
		}
		else
			dur = myAnimationManager.PlayBattlecry();
		
		return dur;
	}
	
	/// <summary>
	/// When the counter runs out it resets to 150 to 199 calls, then plays Confused on rolls 0 to
	/// 24, Nervous on 25 to 49, and nothing otherwise; returns 0 when no animation started.
	/// </summary>
	private float PlayRandomConfusedAnimation()
	{
		if (myAnimationManager.Busy == false && race == RacialType.Human)
		{
			if (--randomAnimationCounter <= 0)
			{
				randomAnimationCounter = UnityEngine.Random.Range(150, 200);
				
				int roll = UnityEngine.Random.Range(0, 100);
			
				if (roll < 25)
					return myAnimationManager.PlayConversationAnimation(ConversationAnimationType.Confused);
				else if (roll < 50)
					return myAnimationManager.PlayConversationAnimation(ConversationAnimationType.Nervous);
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Always drops the current target first, then prefers player or companion (a 50/50 pick when
	/// both are visible) and falls back to the pet. Returns whether a target is set afterwards.
	/// </summary>
	private Boolean AquireTarget()
	{
		combatWeight = 0.0F;

		AbandonTarget(Target);

		Boolean checkPlayer = IsTargetPossible(Player.Character);
		Boolean checkCompanion = IsTargetPossible(Party.Companion);
		Boolean checkPet = IsTargetPossible(Party.Pet);

		if (checkPlayer == true && checkCompanion == true)
		{
			if (UnityEngine.Random.Range(1, 3) == 1)
				SelectTarget(Party.Companion);
			else
				SelectTarget(Player.Character);
		}
		else if (checkPlayer == true)
		{
			SelectTarget(Player.Character);
		}
		else if (checkCompanion == true)
		{
			SelectTarget(Party.Companion);
		}
		else if (checkPet == true)
		{
			SelectTarget(Party.Pet);
		}

		// An enemy already in combat gets one more check on the player, with companion, bumper and
		// water layers left out of the visibility test.
		if (Combat == true && Target == null)
		{
			int mask = ~(Constants.LAYER_MASK_COMPANION | Constants.LAYER_MASK_BUMPER | Constants.LAYER_MASK_WATER);
			
			if (IsObjectVisible(Player.Character.transform, mask) == true)
				SelectTarget(Player.Character);
		}
		
		return (Target != null);
	}

	/// <summary>
	/// Does nothing for null or the current target. The new action is chosen before the old target
	/// is released, and the target's melee count goes up only for a melee enemy whose action is not
	/// Wait, matching the decrement in AbandonTarget.
	/// </summary>
	private void SelectTarget(Combatant newTarget)
	{
		if (Target != newTarget && newTarget != null)
		{
			CombatActionType newAction = SelectCombatAction(newTarget);
			
			AbandonTarget(Target);
			combatAction = newAction;
			
			if (combatAction != CombatActionType.Wait && Weapon.GetIsRanged() == false)
				newTarget.MeleeAttackerCount++;
			
			Target = newTarget;
			
			// Runs a perception check at once against a stealthed new target, which also raises
			// combatWeight.
			if (Target.CombatMode == CombatModeType.Stealth)
				IsTargetPerceived(Target);
		}
	}

	/// <summary>
	/// Undoes the melee count added by SelectTarget or the Wait-to-Attack step under the same
	/// condition, then clears the target and perception weight.
	/// </summary>
	private void AbandonTarget(Combatant oldTarget)
	{
		if (oldTarget != null)
		{
			if (combatAction != CombatActionType.Wait && Weapon.GetIsRanged() == false)
				oldTarget.MeleeAttackerCount--;
			
			combatWeight = 0.0F;
			Target = null;
		}
	}

	private Boolean IsTargetPossible(Combatant target)
	{
		if (target == null)
			return false;

		if (target.Alive == false)
			return false;

		if (IsObjectVisible(target.transform) == false)
			return false;

		return true;
	}
	
	/// <summary>
	/// Chases the target's last position for up to five seconds of frame time, stopping early once
	/// it is visible; immobile enemies skip this.
	/// </summary>
	private IEnumerator ReaquireTarget()
	{
		if (walkSpeedType != MovementSpeedType.Immobile && Target != null)
		{
			combatWeight = 0.0F;

			float timeout = 5.0F;

			while (timeout > 0.0F)
			{
				if (TargetTransform != null)
				{
					MoveTowards(TargetTransform.position, true, Weapon.GetWeaponRange());

					if (IsObjectVisible(TargetTransform) == true)
						break;
				}

				timeout -= Time.deltaTime;
				yield return null;
			}
		}
	}

	private Boolean IsTargetHidden(Combatant target)
	{
		if (target != null)
			return target.CombatMode == CombatModeType.Stealth;
		
		return false;
	}

	/// <summary>
	/// On success the target is notified through EventPerceived.
	/// </summary>
	private Boolean IsTargetPerceived(Combatant target)
	{
		if (target != null)
		{
			if (IsWithinRange(target.transform.position, 10.0F))
				combatWeight++;

			if (Rules.IsPerceived(this, combatWeight, target) == true)
			{
				target.EventPerceived(this);
				return true;
			}
		}

		return false;
	}
	
	private Boolean IsAttackOnTarget()
	{
		if (UnityEngine.Random.Range(0, 100) < attackMissChance)
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Performs one attack and any chain that follows it. Each swing enters stance, launches the
	/// attack, tracks the target until contact, fires, then tracks for the rest of the animation;
	/// death or deactivation at any wait breaks out.
	/// </summary>
	private IEnumerator AttackTarget()
	{
		int chainAttackNumber	= 0;
		
		while (Alive == true)
		{
			yield return StartCoroutine(EnterCombatStance(TargetTransform));
			
			if (Alive == false || Active == false)
				break;
		
			Boolean isChainAttackPending = false;
			
			// The last argument is true when IsAttackOnTarget rolls a miss, making the swing a
			// deliberate miss.
			AttackInfoType attackInfo = Weapon.Attack(this, null, Target, chainAttackNumber, IsAttackOnTarget() == false);
			
			float animTime = Weapon.Animate(this, Target, attackInfo);
			ShoutAttack(attackInfo);
			
			float impactTime = Weapon.GetAnimationContactTime(attackInfo);
			
			if (weaponModel != null)
				weaponModel.Animate(this, Target, impactTime);
			
			yield return StartCoroutine(TrackTarget(TargetTransform, impactTime));
			
			if (Alive == false || Active == false)
				break;
			
			attackInfo.result = Weapon.Fire(this, attackInfo, Target);
			
			if (weaponModel != null)
				weaponModel.Fire(this, Target);
			
			// Only hits can chain. With attackChainDepth 2 the first hit sets the counter to 1 and
			// rolls, the second sets it to 2 and rolls, and a third hit finds 2 not below 2, so at
			// most three swings occur. The roll is inclusive: a chance of 30 passes on 31 of 100
			// values.
			if (attackInfo.result == AttackResultType.Hit)
			{
				if (chainAttackNumber < attackChainDepth)
				{
					if (++chainAttackNumber <= attackChainDepth)
					{
						if (UnityEngine.Random.Range(0, 100) <= attackChainChance)
							isChainAttackPending = true;
					}
				}
			}

			OnAttackImpactPoint();
			
			// Remaining animation time after the contact point.
			float animDur = animTime - impactTime;
			yield return StartCoroutine(TrackTarget(TargetTransform, animDur));
			
			if (Alive == false || Active == false)
				break;
				
			if (Weapon.GetIsReloadRequired() == true)
				yield return StartCoroutine(Weapon.Reload(this, weaponModel));
			
			if (isChainAttackPending == false)
				break;
		}
	}

	/// <summary>
	/// Any weapon draw, or sheathing, removes the held prop for good.
	/// </summary>
	protected override void OnWeaponsDrawn(Boolean isDrawn)
	{
		if (myHoldableItem != null)
		{
			Destroy(myHoldableItem);
			myHoldableItem = null;
		}
	}
	
	/// <summary>
	/// Low difficulty halves the rating, keeping the larger half (7 becomes 4); high adds half
	/// rounded down (7 becomes 10); bonuses from ratingAdjustments are added afterwards.
	/// </summary>
	public override int GetDamageRating()
	{
		int baseRating = damageRating;

		if (Settings.Difficulty == SettingsType.Low)
			baseRating = Mathf.Max(0, baseRating - baseRating / 2);
		else if (Settings.Difficulty == SettingsType.High)
			baseRating += baseRating / 2;

		return baseRating + ratingAdjustments[(int)BonusType.DamageRating];
	}
	
	public override int GetArmourRating()
	{
		return armourRating + ratingAdjustments[(int)BonusType.ArmourRating];
	}
	
	public override int GetDodgeRating(Combatant attacker)
	{
		return dodgeRating + ratingAdjustments[(int)BonusType.DodgeRating];
	}
	
	public override Boolean Hostile
	{
		get {return isHostile;}
		set {SetHostile(value, true);}
	}

	/// <summary>
	/// Hostile enemies join the enemy layer and hostile tag and draw weapons; non-hostile ones
	/// become commoners, leave combat and sheathe only when sheathWeapons is set.
	/// </summary>
	public void SetHostile(Boolean hostile, Boolean playWeaponAnimations)
	{
		isHostile = hostile;
		
		if (isHostile == true)
		{
			SetLayerRecursively(gameObject, Constants.LAYER_ENEMY);
			tag = Constants.TAG_HOSTILE;

			DrawWeapons(true, playWeaponAnimations);
		}
		else
		{
			SetLayerRecursively(gameObject, Constants.LAYER_COMMONER);
			tag = Constants.TAG_NONE;
			Combat = false;

			if (sheathWeapons == true)
				DrawWeapons(false, playWeaponAnimations);
		}
	}
	
	/// <summary>
	/// Beacon and ignore-rays objects keep their layers, so the beacon and target circle are
	/// unaffected.
	/// </summary>
	void SetLayerRecursively(GameObject go, int newLayer)
	{
		if (go.layer != Constants.LAYER_BEACON && go.layer != Constants.LAYER_IGNORERAYS)
			go.layer = newLayer;
		
		for (int i = 0; i < go.transform.childCount; i++)
			SetLayerRecursively(go.transform.GetChild(i).gameObject, newLayer);
	}

	/// <summary>
	/// Enemies only strike objects on the player and companion layers.
	/// </summary>
	public override int GetAttackLayer()
	{
		return Constants.LAYER_MASK_PLAYER | Constants.LAYER_MASK_COMPANION;
	}
	
	public override int GetSpellRank(SpellType spellID)
	{
		return magicRating;
	}
	
	/// <summary>
	/// Fixed at 1000 regardless of spending.
	/// </summary>
	public override int GetManaPoints()
	{
		return 1000;
	}
	
	/// <summary>
	/// All listed weapon skills share attackRating, stealth uses rogueRating, and every other skill
	/// is 0.
	/// </summary>
	public override int GetSkillRank(SkillType type)
	{
		if (type == SkillType.Axe || 
			type == SkillType.Bow || 
			type == SkillType.Club || 
			type == SkillType.Knife || 
			type == SkillType.Sword)
			return attackRating;
		
		if (type == SkillType.Stealth)
			return rogueRating;
		
		return 0;
	}
	
	/// <summary>
	/// Field order here must match the read order in OnLoadData exactly.
	/// </summary>
	public override void OnSaveData()
	{
		ByteStream writer = new ByteStream();

		writer.WriteInt((int)SceneState);
		writer.WriteInt(currentHealthPoints);
		writer.WriteBool(isHostile);
		writer.WriteVector3(transform.position);
		writer.WriteVector3(transform.eulerAngles);
		writer.WriteByteArray(effectList.ToArray());
		writer.WriteBool(isActive);
		writer.WriteBool(canStealItem);
		writer.WriteBool(canStealMoney);
		writer.WriteInt(lastStealRank);

		Level.SetObjectData(guid, writer.ToArray());
	}
	
	/// <summary>
	/// Restores saved state if the level has any for this guid, then destroys the object if it is
	/// dead or marked destroyed, so a killed enemy does not reappear.
	/// </summary>
	public override void OnLoadData()
	{
		int objectVersion;
		byte[] objectData;
		
		if (Level.GetObjectData(gameObject, guid, out objectVersion, out objectData))
		{
			ByteStream reader = new ByteStream(objectData);
			
			SceneState = (SceneStateType)reader.ReadInt();
			currentHealthPoints = reader.ReadInt();
			isHostile = reader.ReadBool();
			transform.position = reader.ReadVector3();
			transform.rotation = Quaternion.Euler(reader.ReadVector3());
			
			if (effectList != null)
				effectList.FromArray(reader.ReadByteArray());
			
			isActive = reader.ReadBool();
			canStealItem = reader.ReadBool();
			canStealMoney = reader.ReadBool();
			lastStealRank = reader.ReadInt();
		}
		
		if (currentHealthPoints <= 0)
			Destroy(gameObject);

		if (SceneState == SceneStateType.Destroyed)
			Destroy(gameObject);
	}
	
	/// <summary>
	/// Target is released before Hostile goes false so melee counts are undone with the current
	/// action. Health is zeroed and effects cleared before saving, so a reload destroys this enemy
	/// in OnLoadData.
	/// </summary>
	public override void ApplyDeath(Combatant attacker, DeathType deathType)
	{
		AbandonTarget(Target);
		currentHealthPoints = 0;
		Hostile = false;

		Stats.PegDeath(this);

		ShowNamePlate(false, false, 0.0F);
		ShowTargetCircle(false);
		ShowBeacon(BeaconMode.Disabled);
		ShowShadow(false);

		TriggerHudAction hudAction = (TriggerHudAction)GetComponentInChildren(typeof(TriggerHudAction));
		
		if (hudAction != null)
		{
			hudAction.gameObject.SetActive(false);
			hudAction.enabled = false;
		}

		Player.Character.ApplyExperiencePoints(xp);
		
		if (visualSet != null && visualSet.Death != null)
		{
			Transform effect = (Transform)Instantiate(visualSet.Death, transform.position, transform.rotation);
			DestroyObject(effect.gameObject, 1.0F);
		}
		
		effectList.Clear();
		OnSaveData();
		
		// Items 1 and 2 of the codex entry list supply the file and title keys.
		if (codexEntry != null)
		{
			string fileKey		= Script.GetListItem(codexEntry, 1);
			string titleKey 	= Script.GetListItem(codexEntry, 2);
			
			CodexEngine.AddCodexEntry(fileKey, titleKey);
		}
		
		SendMessage("EventDeath", SendMessageOptions.DontRequireReceiver);
		
		// With no corpse type the object is never destroyed here and stays in the scene.
		if (corpseType != CorpseType.None)
			StartCoroutine(CreateCorpse(attacker, deathType));
	}
	
	/// <summary>
	/// Plays the death-type visuals, drops loot, fades out the model and removes equipment; only
	/// the Actual corpse type destroys the object.
	/// </summary>
	private IEnumerator CreateCorpse(Character attacker, DeathType deathType)
	{
		if (deathType == DeathType.Incinerate && corpseType == CorpseType.Actual && myShaderManager != null)
		{
			ActionStop(false);
			myAnimationManager.Freeze(true);
			HideEquipment();
			myShaderManager.Incinerate = true;

			float t = 0.0F;
			
			// Fades material alpha from 1 to 0 over three seconds.
			while (t < 1.0F)
			{
				t += Time.deltaTime / 3.0F;
				
				for (int i = 0; i < myRenderer.materials.Length; i++)
				{
					Color c		= myRenderer.materials[i].color;
					c.a			= 1.0F - t;
					myRenderer.materials[i].color = c;
				}
				
				yield return null;
			}
		}

		if (deathType == DeathType.Shatter)
		{
			SkinEffect.Add(this, GameMaterialType.Frozen);
			GameObject vfx = VisualEffect.ApplyToCreature(this, ModelNodeType.Feet, VisualEffectType.Shatter);
			
			// Large and huge creatures get a doubled shatter effect.
			if (size == SizeType.Large || size == SizeType.Huge)
			{
				if (vfx != null)
					vfx.transform.localScale = new Vector3(2.0F, 2.0F, 2.0F);
			}
			
			if (corpseType == CorpseType.Actual)
			{
				ActionStop(false);
				myAnimationManager.Freeze(true);
				HideEquipment();
				Show(false);
			}

			yield return new WaitForSeconds(1);
			VisualEffect.Stop(vfx);
			yield return new WaitForSeconds(0.5F);
		}
		
		if (deathType == DeathType.Vampire)
		{
			GameObject vfx 		= VisualEffect.ApplyToCreature(this, ModelNodeType.Chest, VisualEffectType.DeathDrain);
			
			if (attacker != null && vfx != null)
				vfx.transform.LookAt(attacker.transform.position);
			
			float time 			= myAnimationManager.PlayDeath(attacker);
			yield return new WaitForSeconds(time);
			
			VisualEffect.Stop(vfx);
			
			if (collider)
				collider.enabled = false;
			
			yield return new WaitForSeconds(2);
			HideEquipment();
		}
		
		if (deathType == DeathType.Normal)
		{
			float time = myAnimationManager.PlayDeath(attacker);
			yield return new WaitForSeconds(time);
			
			if (collider)
				collider.enabled = false;
			
			yield return new WaitForSeconds(2);
			HideEquipment();
		}
		
		Inventory inventory = (Inventory)GetComponent(typeof(Inventory));
		
		if (inventory != null && inventory.GetInventorySize() > 0)
		{
			// The bag guid combines this object's guid and instance ID.
			string bagGuid 		= guid + "_lootbag_" + GetInstanceID();
			
			GameObject bagGo	= Level.CreateSceneObject(bagGuid, "Placeables/pl_xx_lootbag", transform.position, Quaternion.identity);
			Container bag		= (Container)bagGo.GetComponent(typeof(Container));
			
			// Copies this enemy's inventory into the new bag when the bag has a Container.
			if (bag != null)
				bag.Inventory.CopyInventoryFrom(inventory);
		}
		
		if (deathType == DeathType.Normal || deathType == DeathType.Vampire)
		{
			if (corpseType == CorpseType.Actual && myShaderManager != null)
			{
				myShaderManager.Transparent = true;
				
				float t = 0.0F;
				
				// Normal and vampire deaths fade out over two seconds.
				while (t < 1.0F)
				{
					t += Time.deltaTime / 2.0F;
					
					for (int i = 0; i < myRenderer.materials.Length; i++)
					{
						Color c		= myRenderer.materials[i].color;
						c.a			= 1.0F - t;
						myRenderer.materials[i].color = c;
					}
					
					yield return null;
				}
			}
		}

		if (weaponModel != null)
			Destroy(weaponModel.gameObject);

		if (shieldModel != null)
			Destroy(shieldModel);

		if (helmModel != null)
			Destroy(helmModel);
		
		if (corpseType == CorpseType.Actual)
			Destroy(gameObject);
	}

	private void HideEquipment()
	{
		if (weaponModel != null)
			weaponModel.Show(false);

		if (shieldModel != null)
			shieldModel.SetActive(false);

		if (helmModel != null)
			helmModel.SetActive(false);
	}
	
	/// <summary>
	/// After base damage handling, decides whether to switch to the attacker: always while waiting
	/// or targetless, when the current target is out of weapon range but the attacker is in it, or
	/// when the player hits in melee. Hits from the current target or with no attacker change
	/// nothing.
	/// </summary>
	public override void ApplyHit(Combatant attacker, InventoryItemWeapon weapon, AttackInfoType info)
	{
		base.ApplyHit(attacker, weapon, info);

		if (attacker == null)
			return;
		
		if (attacker == Target)
			return;

		if (combatAction == CombatActionType.Wait)
		{
			SelectTarget(attacker);
			return;
		}

		if (Target == null)
		{
			SelectTarget(attacker);
			return;
		}
		
		float weaponRange = Weapon.GetWeaponRange();
		
		if (Geometry.IsWithinDistance(transform.position, Target.transform.position, weaponRange) == false && 
			Geometry.IsWithinDistance(transform.position, attacker.transform.position, weaponRange) == true)
		{
			SelectTarget(attacker);
			return;
		}

		if (Player.IsPlayer(attacker.gameObject) == true && info.isRanged == false)
		{
			SelectTarget(attacker);
			return;
		}
	}

	/// <summary>
	/// Records damage in stats and shows the number on the billboard if one exists.
	/// </summary>
	protected override void ApplyDamageAmount(int n)
	{
		Stats.PegDamage(this, n);

		if (myBillboard != null)
			myBillboard.PostDamage(n);
	}

	/// <summary>
	/// A timed hide is scheduled only when the bar was hidden before this call, so repeated shows
	/// do not stack timers.
	/// </summary>
	public override void ShowNamePlate(Boolean visible, Boolean fade, float seconds)
	{
		if (myHealthBar != null)
		{			
			if (visible == true)
			{
				if (seconds > 0.0F && myHealthBar.IsVisible() == false)
					StartCoroutine(HideNamePlate(seconds));
							
				myHealthBar.Show(fade);
			}
			else
			{
				myHealthBar.Hide();
			}
		}
	}

	/// <summary>
	/// Only shows the level; passing false does nothing.
	/// </summary>
	public void ShowLevelPlate(Boolean visible)
	{
		if (visible == true)
			myHealthBar.ShowLevel();
	}

	public override void ShowTargetCircle(Boolean isVisible)
	{
		if (myTargetCircleVfx != null)
			myTargetCircleVfx.SetActive(isVisible);
	}
	
	/// <summary>
	/// Keeps the plate up if the player has targeted this enemy in the meantime.
	/// </summary>
	private IEnumerator HideNamePlate(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		if (Player.Character.Target != this)
			ShowNamePlate(false, false, 0.0F);
	}

	/// <summary>
	/// Touching the enemy makes it the player's target and turns the player toward it.
	/// </summary>
	public override void EventTouch()
	{
		Player.Character.Target = this;
		StartCoroutine(Player.Character.TurnTowards(myTransform.position, Constants.ROTATION_SPEED_NORMAL));
	}
}
