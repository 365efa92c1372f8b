/*
 * Combatant is an abstract Character that holds the health and mana pools, the tables of stat
 * adjustments, the equipped items with their models, the current target and the combat mode. Awake
 * fills health and mana from their maxima, builds the effect list and billboard, and creates
 * hidden impact effects under the chest node. An attack passes through ApplyHit for text, effects
 * and sound, then through ApplyDamage, which reduces health and may trigger death. The equipment
 * setters swap models and renderers, and DrawWeaponsCoroutine moves those models between hand and
 * stow nodes in step with the animations. The isShowingImpactVfx flag lets only one impact effect
 * play at a time, and most hostile events drop Stealth back to Attack.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public abstract class Combatant : Character
{
	public int level = 0;
	/// <summary>
	/// Base health before adjustments; GetMaxHealthPoints adds healthPointAdjustment to it.
	/// </summary>
	public int maximumHealthPoints = 20;
	/// <summary>
	/// Kept between 0 and the adjusted maximum by the heal and damage paths; Alive is true only
	/// while it is above zero.
	/// </summary>
	protected int currentHealthPoints;
	public int maximumManaPoints = 0;
	protected int currentManaPoints;
	protected bool isInvulnerable = false;
	/// <summary>
	/// The CombatMode setter compares against this field and plays the stealth effect on every
	/// transition into or out of Stealth.
	/// </summary>
	protected CombatModeType combatMode = CombatModeType.Attack;
	public VisualSet visualSet = null;
	public SoundSetCreature soundSet = null;

	public Transform ChestNode;
	public Transform CrownNode;
	public Transform HandRightNode;
	public Transform HandLeftNode;
	public Transform HandShieldNode;
	public Transform StowShieldNode;
	public Transform StowBackNode;
	public Transform StowHipNode;

	/// <summary>
	/// Cached transform of combatTargetCharacter, kept in step by the Target setter.
	/// </summary>
	protected Transform combatTarget = null;
	protected Combatant combatTargetCharacter = null;
	protected bool isInCombat = false;
	protected EffectList effectList;
	protected int manaPointAdjustment;
	protected int healthPointAdjustment;
	protected float healingAdjustment;
	/// <summary>
	/// Each of these arrays is indexed by casting the matching enum to int, so its length must
	/// cover every value of that enum.
	/// </summary>
	protected int[] ratingAdjustments = new int[Constants.NUM_RATINGS];
	/// <summary>
	/// Flat amounts subtracted from each hit of the matching damage type in ApplyDamage.
	/// </summary>
	protected int[] damageReduction = new int[Damage.NumDamageTypes];
	/// <summary>
	/// Percent of the raw hit added back in ApplyDamage, so 50 makes a 10-point hit deal 5 extra
	/// points.
	/// </summary>
	protected int[] damageVulnerability = new int[Damage.NumDamageTypes];
	protected int[] spellAdjustments = new int[Constants.NUM_SPELLS];

	protected WeaponModel weaponModel;
	protected GameObject shieldModel = null;
	protected GameObject helmModel = null;
	/// <summary>
	/// Setting it through MeleeAttackerCount never lets it drop below zero.
	/// </summary>
	private int meleeAttackerCount = 0;
	/// <summary>
	/// Only Stun, Curse and AbilityChange have reduction counters; GetEffectReduction returns 0 for
	/// every other effect type.
	/// </summary>
	private int effectReductionStun = 0;
	private int effectReductionCurse = 0;
	private int effectReductionAbility = 0;

	// combat
	private Transform myHitVfx;
	private Transform myHitCritVfx;
	private Transform myBlockVfx;
	private Transform myHitFireVfx;
	private Transform myHitAcidVfx;
	private Transform myHitPoisonVfx;
	/// <summary>
	/// Four splatter variants; ShowImpactVfx picks one of them at random for each bleeding hit.
	/// </summary>
	private Transform[] myBloodVfx;
	private bool isAttackPossible = true;
	/// <summary>
	/// Set while ShowImpactVfx runs; new hit, block and blood effects are skipped until it clears.
	/// </summary>
	private bool isShowingImpactVfx = false;
	private SoundPool mySoundPool;

	// items
	private InventoryItemWeapon myWeapon = null;
	private InventoryItemShield myShield = null;
	private WeaponCoating myWeaponCoating = null;
	private InventoryItemArmour myArmour = null;
	private InventoryItemRing myRing = null;
	private InventoryItemHelm myHelm = null;
	private InventoryItemNecklace myNecklace = null;

	protected Combatant() : base() { }

	public override void Awake()
	{
		// Runs base setup first, because the sound pool below uses the audio component and the
		// later steps rely on the base state.
		base.Awake();

		mySoundPool = new SoundPool(audio, 5);

		// The adjustment fields are still zero here, so a combatant starts at its base maxima.
		currentHealthPoints = GetMaxHealthPoints();
		currentManaPoints = GetMaxManaPoints();
		effectList = new EffectList(this);

		// create the billboards
		GameObject billboardPrefab = Game.Instance.GetResource(GameResourceType.CharacterBillBoard);
		GameObject billboardObject = (GameObject)GameObject.Instantiate(billboardPrefab, transform.position, transform.rotation);
		// The billboard is parented to the combatant so it follows the model, and it takes the
		// prefab's name instead of the instance name.
		myBillboard = (HudBillboard)billboardObject.GetComponent(typeof(HudBillboard));
		myBillboard.name = billboardPrefab.name;
		myBillboard.transform.parent = transform;
		myBillboard.Initialize();

		// create the vfx nodes
		CreateVfxNodes();
	}

	/// <summary>
	/// Each effect is instantiated at the chest, hidden, and parented to the chest so it moves with
	/// the body until ShowImpactVfx switches it on. Any effect whose prefab or chest node is
	/// missing stays null, and the show code checks for that.
	/// </summary>
	private void CreateVfxNodes()
	{
		if (visualSet != null)
		{
			if (visualSet.Hit != null && ChestNode != null)
			{
				myHitVfx = (Transform)Instantiate(visualSet.Hit, ChestNode.position, ChestNode.rotation);
				myHitVfx.gameObject.SetActive(false);
				myHitVfx.parent = ChestNode;
			}
			if (visualSet.Critical != null && ChestNode != null)
			{
				myHitCritVfx = (Transform)Instantiate(visualSet.Critical, ChestNode.position, ChestNode.rotation);
				myHitCritVfx.gameObject.SetActive(false);
				myHitCritVfx.parent = ChestNode;
			}
			if (visualSet.HitFire != null && ChestNode != null)
			{
				myHitFireVfx = (Transform)Instantiate(visualSet.HitFire, ChestNode.position, ChestNode.rotation);
				myHitFireVfx.gameObject.SetActive(false);
				myHitFireVfx.parent = ChestNode;
			}
			if (visualSet.HitAcid != null && ChestNode != null)
			{
				myHitAcidVfx = (Transform)Instantiate(visualSet.HitAcid, ChestNode.position, ChestNode.rotation);
				myHitAcidVfx.gameObject.SetActive(false);
				myHitAcidVfx.parent = ChestNode;
			}
			if (visualSet.HitPoison != null && ChestNode != null)
			{
				myHitPoisonVfx = (Transform)Instantiate(visualSet.HitPoison, ChestNode.position, ChestNode.rotation);
				myHitPoisonVfx.gameObject.SetActive(false);
				myHitPoisonVfx.parent = ChestNode;
			}
			if (visualSet.Block != null && ChestNode != null)
			{
				myBlockVfx = (Transform)Instantiate(visualSet.Block, ChestNode.position, ChestNode.rotation);
				myBlockVfx.gameObject.SetActive(false);
				myBlockVfx.parent = ChestNode;
			}
			// Only Splatter1 is checked; the loop instantiates all four splatter prefabs and
			// activates each one it creates, so Splatter2 to Splatter4 must also be set.
			if (visualSet.Splatter1 != null && ChestNode != null)
			{
				myBloodVfx = new Transform[4];
				for (int i = 0; i < myBloodVfx.Length; i++)
				{
					if (i == 0)
					{
						myBloodVfx[i] = (Transform)Instantiate(visualSet.Splatter1, ChestNode.position, ChestNode.rotation);
					}
					if (i == 1)
					{
						myBloodVfx[i] = (Transform)Instantiate(visualSet.Splatter2, ChestNode.position, ChestNode.rotation);
					}
					if (i == 2)
					{
						myBloodVfx[i] = (Transform)Instantiate(visualSet.Splatter3, ChestNode.position, ChestNode.rotation);
					}
					if (i == 3)
					{
						myBloodVfx[i] = (Transform)Instantiate(visualSet.Splatter4, ChestNode.position, ChestNode.rotation);
					}
					myBloodVfx[i].gameObject.SetActive(false);
					myBloodVfx[i].parent = ChestNode;
				}
			}
		}
	}

	public override void Start()
	{
		base.Start();
	}

	public override int GetLevel()
	{
		return level;
	}

	public override bool Alive
	{
		get
		{
			// Health is the only test, so a combatant whose health is clamped to zero by any path
			// counts as dead.
			return currentHealthPoints > 0;
		}
	}

	public virtual Combatant Target
	{
		get
		{
			return combatTargetCharacter;
		}
		set
		{
			// Assigning the current target again does nothing; otherwise the cached transform is
			// updated or cleared along with the character.
			if (Target != value)
			{
				combatTargetCharacter = value;
				if (combatTargetCharacter != null)
				{
					combatTarget = combatTargetCharacter.transform;
				}
				else
				{
					combatTarget = null;
				}
			}
		}
	}

	protected virtual Transform TargetTransform
	{
		get
		{
			return combatTarget;
		}
	}

	public int MeleeAttackerCount
	{
		get
		{
			return meleeAttackerCount;
		}
		set
		{
			meleeAttackerCount = value;
			// Extra decrements past zero are absorbed here, so the count stays zero instead of
			// going negative.
			if (meleeAttackerCount < 0)
			{
				meleeAttackerCount = 0;
			}
		}
	}

	public override bool Combat
	{
		get
		{
			return isInCombat;
		}
		set
		{
			isInCombat = value;
			// Leaving combat also forgets the target and resets the melee attacker count.
			if (!isInCombat)
			{
				Target = null;
				MeleeAttackerCount = 0;
			}
		}
	}

	public override CombatModeType CombatMode
	{
		get
		{
			return combatMode;
		}
		set
		{
			if (value != combatMode)
			{
				// set the mode
				if (combatMode == CombatModeType.Stealth)
				{
					VisualEffect.ApplyToCreature(this, ModelNodeType.Feet, VisualEffectType.Stealth, 0.8f);
					if (myShaderManager)
					{
						myShaderManager.Ghost = false;
					}
				}
				if (value == CombatModeType.Stealth)
				{
					VisualEffect.ApplyToCreature(this, ModelNodeType.Feet, VisualEffectType.Stealth, 0.8f);
					if (myShaderManager)
					{
						myShaderManager.Ghost = true;
					}
				}
				combatMode = value;
			}
		}
	}

	public float CombatDistance
	{
		get
		{
			// Returns how far the controller radius exceeds 0.75: radius 1.0 gives 0.25, and any
			// radius below 0.75 gives 0.
			if (myCharacterController.radius < 0.75f)
			{
				return 0;
			}
			return myCharacterController.radius - 0.75f;
		}
	}

	public bool Invulnerable
	{
		get
		{
			return isInvulnerable;
		}
		set
		{
			isInvulnerable = value;
		}
	}

	public override int GetHealthPoints()
	{
		return currentHealthPoints;
	}

	public override int GetMaxHealthPoints()
	{
		return maximumHealthPoints + healthPointAdjustment;
	}

	public override int GetMaxManaPoints()
	{
		return maximumManaPoints + manaPointAdjustment;
	}

	public override int GetManaPoints()
	{
		return currentManaPoints;
	}

	public override int GetSpellAdjustment(SpellType type)
	{
		return spellAdjustments[(int)type];
	}

	public override int GetDamageReduction(DamageType type)
	{
		return damageReduction[(int)type];
	}

	public override int GetDamageVulnerability(DamageType type)
	{
		return damageVulnerability[(int)type];
	}

	public override int GetCriticalRating()
	{
		return Rules.GetCriticalRating(this);
	}

	public override int GetEffectReduction(EffectType type)
	{
		if (type == EffectType.Curse)
		{
			return effectReductionCurse;
		}
		else if (type == EffectType.AbilityChange)
		{
			return effectReductionAbility;
		}
		else if (type == EffectType.Stun)
		{
			return effectReductionStun;
		}
		else
		{
			return 0;
		}
	}

	public override Transform GetModelNode(ModelNodeType nodeType)
	{
		if (nodeType == ModelNodeType.Chest)
		{
			if (ChestNode != null)
			{
				return ChestNode;
			}
		}
		else if (nodeType == ModelNodeType.Crown)
		{
			if (CrownNode != null)
			{
				return CrownNode;
			}
		}
		else if (nodeType == ModelNodeType.Hand)
		{
			if (HandRightNode != null)
			{
				return HandRightNode;
			}
		}
		else if (nodeType == ModelNodeType.Feet)
		{
			return transform;
		}

		return base.GetModelNode(nodeType);
	}

	public virtual float GetAttackRange()
	{
		return Weapon.GetWeaponRange();
	}

	public bool GetIsNearDeath()
	{
		// Integer division rounds the quarter down: a maximum of 20 means 5 or fewer points is
		// near death, and a maximum of 3 gives a threshold of 0.
		return GetHealthPoints() <= (GetMaxHealthPoints() / 4);
	}

	public override InventoryItemWeapon Weapon
	{
		get
		{
			return myWeapon;
		}
		set
		{
			// remove the old weapon
			myShaderManager.SetRenderer(RendererType.Weapon, null);
			if (weaponModel != null)
			{
				weaponModel.UnGrasp(this, myWeapon);
				Destroy(weaponModel.gameObject);
			}

			// assign the new weapon
			myWeapon = value;
			if (myWeapon != null)
			{
				// add the new weapon
				weaponModel = myWeapon.Grasp(HandRightNode, HandLeftNode);
				if (weaponModel != null)
				{
					weaponModel.Grasp(this, myWeapon);
					myShaderManager.SetRenderer(RendererType.Weapon, weaponModel.Model);
					UpdateLightMap(true);
				}
			}
		}
	}

	public override InventoryItemShield Shield
	{
		get
		{
			return myShield;
		}
		set
		{
			myShaderManager.SetRenderer(RendererType.Shield, null);
			// The old model is destroyed only when a shield was equipped before.
			if (myShield != null)
			{
				Destroy(shieldModel);
			}

			// assign the new shield
			myShield = value;
			if (myShield != null)
			{
				shieldModel = myShield.Grasp(HandShieldNode);
				if (shieldModel != null)
				{
					// Copies the character's layer onto the new model so it is treated the same
					// way as the body.
					shieldModel.gameObject.layer = gameObject.layer;
					myShaderManager.SetRenderer(RendererType.Shield, shieldModel);
					UpdateLightMap(true);
				}
			}
		}
	}

	public override WeaponCoating WeaponCoating
	{
		get
		{
			return myWeaponCoating;
		}
		set
		{
			myWeaponCoating = value;
			// The coating is applied to the model that exists now; without a weapon model it is
			// only stored.
			if (weaponModel != null)
			{
				weaponModel.Coating(value);
			}
		}
	}

	public override InventoryItemArmour Armour
	{
		get
		{
			return myArmour;
		}
		set
		{
			myArmour = value;
		}
	}

	public override InventoryItemRing Ring
	{
		get
		{
			return myRing;
		}
		set
		{
			myRing = value;
		}
	}

	public override InventoryItemHelm Helm
	{
		get
		{
			return myHelm;
		}
		set
		{
			myShaderManager.SetRenderer(RendererType.Helm, null);
			if (myHelm != null)
			{
				Destroy(helmModel);
			}

			// assign the new helm
			myHelm = value;
			if (myHelm != null)
			{
				helmModel = myHelm.Wear(this);
				if (helmModel != null)
				{
					helmModel.gameObject.layer = gameObject.layer;
					myShaderManager.SetRenderer(RendererType.Helm, helmModel);
					UpdateLightMap(true);
				}
			}
		}
	}

	public override InventoryItemNecklace Necklace
	{
		get
		{
			return myNecklace;
		}
		set
		{
			myNecklace = value;
		}
	}

	public override Transform GetModel(ModelItemType modelType)
	{
		if (modelType == ModelItemType.Weapon)
		{
			if (weaponModel != null)
			{
				return weaponModel.transform;
			}
			return null;
		}

		if (modelType == ModelItemType.Shield)
		{
			if (shieldModel != null)
			{
				return shieldModel.transform;
			}
			return null;
		}
		
		// Unlike the weapon and shield cases, a missing helm model falls through and returns the
		// body model.
		if (modelType == ModelItemType.Helm && helmModel != null)
		{
			return helmModel.transform;
		}

		return myModel;
	}

	public override void ApplyEffect(Effect e)
	{
		// effectList is created in Awake, so any call before that is ignored, and GetHasEffect
		// then reports false.
		if (effectList != null)
		{
			effectList.Add(e);
		}
	}

	public override void RemoveEffect(EffectType type)
	{
		if (effectList != null)
		{
			effectList.Remove(type);
		}
	}

	public override bool GetHasEffect(EffectType type)
	{
		if (effectList != null)
		{
			return effectList.Contains(type);
		}
		return false;
	}

	public override void ApplyRatingAdjustment(RatingType type, int adjustment)
	{
		// Adjustments add up, so an item or effect that applies +n must later apply -n to undo it.
		ratingAdjustments[(int)type] += adjustment;
	}

	public override void ApplyDamageAdjustment(DamageType type, int adjustment)
	{
		damageReduction[(int)type] += adjustment;
	}

	public override void ApplySpellAdjustment(SpellType type, int adjustment)
	{
		spellAdjustments[(int)type] += adjustment;
	}

	public override void ApplyHealingAdjustment(float adjustment)
	{
		healingAdjustment += adjustment;
	}

	public override void ApplyEffectAdjustment(EffectType type, int adjustment)
	{
		if (type == EffectType.Curse)
		{
			effectReductionCurse += adjustment;
		}
		if (type == EffectType.Stun)
		{
			effectReductionStun += adjustment;
		}
		if (type == EffectType.AbilityChange)
		{
			effectReductionAbility += adjustment;
		}
	}

	public override void ApplyHealthAdjustment(int adjustment)
	{
		healthPointAdjustment += adjustment;
		// Raising the maximum leaves current health unchanged; lowering it below current health
		// pulls current health down to the new maximum.
		if (currentHealthPoints > GetMaxHealthPoints())
		{
			currentHealthPoints = GetMaxHealthPoints();
		}
	}

	public override void ApplyManaAdjustment(int adjustment)
	{
		manaPointAdjustment += adjustment;
		if (currentManaPoints > GetMaxManaPoints())
		{
			currentManaPoints = GetMaxManaPoints();
		}
	}

	public virtual void ApplyRest()
	{
		if (Alive)
		{
			// clear effects
			if (GetHasEffect(EffectType.ArcaneShield))
			{
				RemoveEffect(EffectType.ArcaneShield);
			}
			if (GetHasEffect(EffectType.Poison))
			{
				RemoveEffect(EffectType.Poison);
			}
			if (GetHasEffect(EffectType.Curse))
			{
				RemoveEffect(EffectType.Curse);
			}

			// heal
			if (currentHealthPoints != GetMaxHealthPoints())
			{
				ApplyHealth(GetMaxHealthPoints() - currentHealthPoints);
			}
			if (currentManaPoints != GetMaxManaPoints())
			{
				ApplyMana(GetMaxManaPoints() - currentManaPoints);
			}
		}
	}

	public override void ApplyHit(Combatant attacker, InventoryItemWeapon weapon, AttackInfoType info)
	{
		AudioClip clip = null;

		// show text
		if (info.isSneaky)
		{
			Billboard.PostCombatMessage("* Sneak Attack *");
		}
		if (info.isCritical && !info.isLucky)
		{
			Billboard.PostCombatMessage("** Critical Hit **");
		}
		if (info.isLucky && !info.isCritical)
		{
			Billboard.PostCombatMessage("* Lucky Hit *");
		}
		if (info.isLucky && info.isCritical)
		{
			Billboard.PostCombatMessage("** Lucky Critical Hit **");
		}

		// visual effect
		if (myHitVfx != null && !isShowingImpactVfx)
		{
			// Random.Range with integer bounds excludes the upper bound, so this picks 1 or 2 and
			// a hit bleeds half the time.
			bool bleeds = UnityEngine.Random.Range(1, 3) == 1;
			Transform hitEffect = myHitVfx;
			// A critical hit takes priority over any coating effect; when the chosen effect is
			// null, ShowImpactVfx still shows blood.
			if (info.isCritical)
			{
				hitEffect = myHitCritVfx;
				clip = visualSet.CriticalSound;
			}
			else if (attacker != null && attacker.WeaponCoating != null)
			{
				if (attacker.WeaponCoating.DamageType == DamageType.Fire)
				{
					hitEffect = myHitFireVfx;
					clip = visualSet.HitFireSound;
				}
				else if (attacker.WeaponCoating.DamageType == DamageType.Acid)
				{
					hitEffect = myHitAcidVfx;
					clip = visualSet.HitAcidSound;
				}
				else if (attacker.WeaponCoating.DamageType == DamageType.Poison)
				{
					hitEffect = myHitPoisonVfx;
					clip = visualSet.HitPoisonSound;
				}
			}
			StartCoroutine(ShowImpactVfx(hitEffect, bleeds));
		}

		// sound effect
		if (clip == null)
		{
			if (Armour != null && Armour.soundSet != null)
			{
				clip = Armour.GetHitSound(weapon, info);
			}
			else if (soundSet != null)
			{
				clip  = soundSet.GetHitSound(weapon, info);
			}
		}
		ActionPlaySound(clip);
	}

	public override void ApplyBlock(Combatant attacker)
	{
		// vfx
		if (myBlockVfx != null && !isShowingImpactVfx)
		{
			StartCoroutine(ShowImpactVfx(myBlockVfx, false));
		}

		// display
		if (Billboard != null)
		{
			Billboard.PostSubtle("* Blocked *");
		}
	}

	public override void ApplyDodge(Combatant attacker)
	{
		// Gives a short push backward (0.25 distance over 0.2 seconds) as the visible cue of the
		// dodge.
		myMovementManager.AddForce(Vector3.back, 0.25f, 0.2f);
		// display
		if (Billboard != null)
		{
			Billboard.PostSubtle("* Evaded *");
		}
	}

	public override void ApplyImmune(Combatant attacker)
	{
		if (Billboard != null)
		{
			Billboard.PostSubtle("* Immune *");
		}
	}

	IEnumerator ShowImpactVfx(Transform vfx, bool isBleeding)
	{
		// The guard repeats the callers' check because a coroutine started in the same frame would
		// otherwise overlap.
		if (!isShowingImpactVfx)
		{
			isShowingImpactVfx = true;
			int i = 0;

			// change contact vfx
			if (vfx != null)
			{
				vfx.gameObject.SetActive(true);
			}

			// create blood
			if (isBleeding && myBloodVfx != null)
			{
				// Range(0, 4) returns 0 to 3, one index for each splatter; i is kept so the same
				// splatter is switched off after the pause.
				i = UnityEngine.Random.Range(0, 4);
				if (myBloodVfx[i] != null)
				{
					myBloodVfx[i].gameObject.SetActive(true);
				}
			}

			// pause
			yield return new WaitForSeconds(0.25f);

			// turn off the vfx
			if (vfx != null)
			{
				vfx.gameObject.SetActive(false);
			}
			if (isBleeding && myBloodVfx != null)
			{
				if (myBloodVfx[i] != null)
				{
					myBloodVfx[i].gameObject.SetActive(false);
				}
			}

			// done
			isShowingImpactVfx = false;
		}
	}

	public override void ApplyDamage(Combatant attacker, Damage[] damage, DeathType deathType)
	{
		int damageAmount = 0;

		// resolve damage
		if (IsDamagePossible(attacker))
		{
			// Entries are resolved in order until health reaches zero; the break then skips the
			// rest, so death is applied only once per call.
			for (int i = 0; i < damage.Length; i++)
			{
				if (damage[i].amount > 0)
				{
					int subDamage = damage[i].amount;

					// apply damage reduction
					subDamage -= GetDamageReduction(damage[i].type);
					// Example: 10 damage, reduction 3, vulnerability 50 gives 10 - 3 + 5 = 12.
					// Integer division truncates, so 7 at 50 percent adds 3. The clamp keeps a hit
					// from healing and from taking health below zero, so with 8 health left the 12
					// becomes 8.
					subDamage += (damage[i].amount * GetDamageVulnerability(damage[i].type)) / 100;
					subDamage = Mathf.Clamp(subDamage, 0, currentHealthPoints);
					damageAmount += subDamage;

					// adjust health
					currentHealthPoints -= subDamage;
					if (currentHealthPoints <= 0)
					{
						ShoutDead();
						DeathType dt = deathType;
						// A frozen target killed by bludgeoning shatters whatever death type the
						// caller asked for.
						if (GetHasEffect(EffectType.Frozen) && damage[i].type == DamageType.Bludgeoning)
						{
							dt = DeathType.Shatter;
						}
						ApplyDeath(attacker, dt);
						break;
					}
				}
			}
		}

		// post combat message
		if (damageAmount >= 0)
		{
			ApplyDamageAmount(damageAmount);
			if (CombatMode == CombatModeType.Stealth)
			{
				CombatMode = CombatModeType.Attack;
			}
		}

		// cry out in surprise
		if (damageAmount > 0)
		{
			ShoutDamage();
		}
	}

	/// <summary>
	/// Applies the damage amount.
	/// </summary>
	protected virtual void ApplyDamageAmount(int n)
	{
	}

	public override void ApplyHealth(int amount)
	{
		if (Alive)
		{
			// healingAdjustment is a fraction of the amount: 0.5 turns 10 into 15, and the cast
			// truncates toward zero.
			amount += (int)(amount * healingAdjustment);
			currentHealthPoints += amount;
			currentHealthPoints = Mathf.Clamp(currentHealthPoints, 0, GetMaxHealthPoints());
		}
	}

	public override void ApplyMana(int amount)
	{
		if (Alive)
		{
			currentManaPoints += amount;
			currentManaPoints = Mathf.Clamp(currentManaPoints, 0, GetMaxManaPoints());
		}
	}

	public void OnAttackIncoming(Combatant attacker, InventoryItemWeapon weapon)
	{
		// Only melee attacks trigger the step back, and weapon must not be null.
		if (!weapon.GetIsRanged() && IsCombatMovementPossible())
		{
			float attackerDistance = Vector3.Distance(transform.position, attacker.transform.position);
			if (attackerDistance < 1.75f)
			{
				// Steps back to a gap of 1.75 only when that takes more than 0.3: standing 1.2
				// away gives a 0.55 step, and 1.5 away gives 0.25, so no step.
				float stepDist = 1.75f - attackerDistance;
				if (stepDist > 0.3f)
				{
					if (!myAnimationManager.Busy)
					{
						myAnimationManager.PlayShuffle(1.25f);
					}
					myMovementManager.AddForce(Vector3.back, stepDist, 0.5f);
				}
			}
		}
	}

	protected virtual Combatant AquireTarget(float range)
	{
		Combatant target = null;
		float dist = float.MaxValue;
		// Line-of-sight mask that lets the check see through water and bumper colliders.
		int mask = ~(Constants.LAYER_MASK_WATER | Constants.LAYER_MASK_BUMPER);

		// find targets
		Collider[] cols = Physics.OverlapSphere(transform.position, range, GetAttackLayer());
		for (int i = 0; i < cols.Length; i++)
		{
			// Squared distances are compared so no square root is needed; farther colliders fail
			// this test before the costlier visibility checks run.
			float warDist = Vector3.SqrMagnitude(transform.position - cols[i].transform.position);
			if (warDist < dist)
			{
				Transform trans = cols[i].transform;
				if (IsObjectVisible(trans, mask))
				{
					// The component lookup may return null for a collider on the attack layer;
					// IsTargetValid rejects that case, and the method returns null if nothing
					// passes.
					Combatant foeChar = (Combatant)trans.GetComponent(typeof(Combatant));
					if (IsTargetValid(foeChar) && IsTargetVisible(foeChar))
					{
						target = foeChar;
						dist = warDist;
					}
				}
			}
		}

		return target;
	}

	protected virtual IEnumerator EnterCombatStance(Transform target)
	{
		if (target != null && IsCombatMovementPossible())
		{
			// Weapon must be set here; ranged combatants back off 2 units over half a second, but
			// only when the target is within 2 and the path behind is clear.
			if (Weapon.GetIsRanged())
			{
				// add some distance for ranges attacks
				if (IsWithinRange(target.position, 2) && IsPathClear(Vector3.back, 2))
				{
					myAnimationManager.PlayRun();
					myMovementManager.AddForce(Vector3.back, 2.0f, 0.5f);
					yield return new WaitForSeconds(0.5f);
					ActionStop(true);
				}
			}
			else
			{
				// get out of attacker's way
				float dist = Vector3.Distance(transform.position, target.position);
				if (dist < 1.75f)
				{
					// Uses the same 1.75 spacing and 0.3 minimum as OnAttackIncoming, and also
					// checks that the path behind is clear.
					float stepDist = 1.75f - dist;
					if (stepDist > 0.3f && IsPathClear(Vector3.back, stepDist))
					{
						myAnimationManager.PlayShuffle(1.25f);
						myMovementManager.AddForce(Vector3.back, stepDist, 0.3f);
						yield return new WaitForSeconds(0.3f);
					}
				}
			}
		}
	}

	protected IEnumerator PauseBetweenAttacks(float delay)
	{
		isAttackPossible = false;
		// Adds 0.13 to 0.33 seconds of jitter, so a delay of 1 blocks attacks for 1.13 to 1.33
		// seconds; if two pauses overlap, the first to finish clears the flag.
		float randomDelay = UnityEngine.Random.Range(0.13f, 0.33f);
		yield return new WaitForSeconds(delay + randomDelay);
		isAttackPossible = true;
	}

	protected IEnumerator TrackTarget(Combatant target, float duration)
	{
		if (target != null)
		{
			yield return StartCoroutine(TrackTarget(target.transform, duration));
		}
		else
		{
			// Waits the full duration even without a target, so callers that yield on it keep the
			// same timing.
			yield return new WaitForSeconds(duration);
		}
	}

	protected IEnumerator TrackTarget(Transform target, float duration)
	{
		float endTime = Time.time + duration;
		while (Time.time < endTime)
		{
			// gaze to target
			if (target != null)
			{
				Vector3 facingPoint = target.position;
				// Flattening the look point to the combatant's own height turns it about the
				// vertical axis only, without tilting.
				facingPoint.y = myTransform.position.y;
				myTransform.LookAt(facingPoint);
			}

			// wait until next frame
			yield return new WaitForEndOfFrame();
		}
	}

	public void Knockback(Combatant attacker, float distance)
	{
		if (IsCombatKnockbackPossible())
		{
			int hit = 2;
			// Short knockbacks use the lighter animation (1) when Rules.d2(1) returns 1;
			// everything else uses animation 2.
			if (distance <= Constants.KNOCKBACK_MINOR_DISTANCE && Rules.d2(1) == 1)
			{
				hit = 1;
			}
			myAnimationManager.PlayKnockback(hit);

			Vector3 originalVector = Vector3.back;
			if (attacker != null)
			{
				// The attacker's facing is turned into local space, so the push follows the
				// direction of the blow and not the victim's own back.
				originalVector = transform.InverseTransformDirection(attacker.transform.forward);
			}
			myMovementManager.AddForce(originalVector, distance, Constants.KNOCKBACK_DURATION);
		}
		else
		{
			// A combatant that cannot be moved plays a damage reaction instead.
			myAnimationManager.PlayDamage(0, 1.0f);
		}
	}

	public void Knockdown(Combatant attacker, int duration)
	{
		if (IsCombatKnockbackPossible())
		{
			ApplyEffect(new EffectKnockdown(duration));
			myAnimationManager.PlayDeath(attacker);
			VisualEffect.ApplyToCreature(this, ModelNodeType.Feet, VisualEffectType.Dust, 1.0f);
		}
	}

	protected bool IsAttackPossible()
	{
		if (Animations.Busy)
		{
			return false;
		}
		// Both the animation state and the cooldown set by PauseBetweenAttacks must allow an
		// attack.
		return isAttackPossible;
	}

	/// <summary>
	/// Determines if combat action (e.g. attack) is possible.
	/// </summary>
	/// <returns>
	/// True if combat action possible; otherwise, false.
	/// </returns>
	protected virtual bool IsCombatActionPossible()
	{
		return Alive && Active && !Game.Paused && !Animations.Busy && !ConversationEngine.Playing && !Cutscene.Playing;
	}

	protected bool IsCombatMovementPossible()
	{
		if (!Alive)
		{
			return false;
		}
		if (!Active)
		{
			return false;
		}
		if (walkSpeedType == MovementSpeedType.Immobile)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Unlike movement, knockback ignores Active but is blocked while frozen or already lying down.
	/// </summary>
	protected bool IsCombatKnockbackPossible()
	{
		if (!Alive)
		{
			return false;
		}
		if (walkSpeedType == MovementSpeedType.Immobile)
		{
			return false;
		}
		if (GetHasEffect(EffectType.Frozen))
		{
			return false;
		}
		if (Animations.IsLyingDown())
		{
			return false;
		}
		return true;
	}

	protected bool IsTargetValid(Character target)
	{
		if (target == null)
		{
			return false;
		}
		return target.Alive;
	}

	protected virtual bool IsTargetInRange(Combatant target)
	{
		if (target != null && Weapon != null)
		{
			// The weapon decides how close it needs to be to this particular target.
			float desiredDist = Weapon.GetCombatDistance(target);
			return Geometry.IsWithinDistance(transform.position, target.transform.position, desiredDist);
		}
		return false;
	}

	protected virtual bool IsTargetVisible(Combatant target)
	{
		return true;
	}

	public override bool IsHoldingWeapon()
	{
		if (Weapon == null)
		{
			return false;
		}
		// An equipped weapon counts as held only when it has a model.
		if (Weapon.Model == null)
		{
			return false;
		}
		return true;
	}

	public override bool IsHoldingShield()
	{
		return Shield != null;
	}

	public override bool IsWearingArmour()
	{
		return Armour != null;
	}

	/// <summary>
	/// Determines if is damage is possible for the specified attacker.
	/// </summary>
	/// <returns>
	/// true if damage is possible; otherwise, false.
	/// </returns>
	/// <param name='attacker'>
	/// The attacker.
	/// </param>
	public virtual bool IsDamagePossible(Combatant attacker)
	{
		if (!Alive)
		{
			return false;
		}
		if (Invulnerable)
		{
			return false;
		}
		return true;
	}

	protected virtual CombatModeType SelectCombatMode(int baseChance)
	{
		// we are sneaking around
		if (CombatMode == CombatModeType.Stealth)
		{
			return CombatModeType.Stealth;
		}
		// no chance of switching stances
		if (baseChance <= 0)
		{
			return CombatModeType.Attack;
		}
		// the attacker might know we are defending so go on offense
		if (Target != null && Target.CombatMode == CombatModeType.Defend)
		{
			CombatMode = CombatModeType.Attack;
			return CombatMode;
		}
		// the ranged attacker poses no threat so go on offense
		if (Target != null && Shield == null && Target.Weapon.GetIsRanged())
		{
			CombatMode = CombatModeType.Attack;
			return CombatMode;
		}
		// on the offensive
		if (CombatMode == CombatModeType.Attack)
		{
			int chance = baseChance;
			// using a shield
			if (Shield != null)
			{
				chance += 30;
			}
			// switch stances?
			if (UnityEngine.Random.Range(0, 100) <= chance)
			{
				CombatMode = CombatModeType.Defend; 
			}
			return CombatMode;
		}
		// defending	
		if (CombatMode == CombatModeType.Defend)
		{
			// switch back to offense?
			int chance = 80;
			// The inclusive test on 0 to 99 returns to Attack 81 times in 100.
			if (UnityEngine.Random.Range(0, 100) <= chance)
			{
				CombatMode = CombatModeType.Attack;
			}
			return CombatMode;
		}

		return CombatMode;
	}

	public void DrawWeapons(bool isDrawn)
	{
		StartCoroutine(DrawWeaponsCoroutine(isDrawn, true));
	}

	public void DrawWeapons(bool isDrawn, bool isAnimated)
	{
		StartCoroutine(DrawWeaponsCoroutine(isDrawn, isAnimated));
	}

	private IEnumerator DrawWeaponsCoroutine(bool isDrawn, bool isAnimated)
	{
		Transform newWeaponNode = null;
		Transform newShieldNode = null;

		if (!Alive)
		{
			yield break;
		}
		// Dead combatants and those holding neither a weapon nor a shield skip the whole sequence.
		if (!IsHoldingShield() && !IsHoldingWeapon())
		{
			yield break;
		}

		// get animation times
		float animDur = 0;
		float animSheathTime = Weapon != null ? Weapon.Animations.GetSheathContactTime() : 0;
		float animUnsheathTime = Weapon != null ? Weapon.Animations.GetUnsheathContactTime() : 0;

		if (isDrawn)
		{
			OnWeaponsDrawn(true);

			// animated unsheath
			if (isAnimated)
			{
				// The play call's result minus the contact time is the rest of the animation: a
				// 1.0-second clip with contact at 0.4 waits 0.4 before the models move and then
				// 0.6 before Draw runs.
				animDur = myAnimationManager.PlayUnsheath() - animUnsheathTime;
				yield return new WaitForSeconds(animUnsheathTime);
				if (this is Player && Weapon != null)
				{
					ActionPlaySound(Weapon.soundSet.Unsheath);
				}
			}

			// draw to combat
			if (IsHoldingWeapon())
			{
				newWeaponNode = HandRightNode;
				// Left-handed weapons are drawn to the left hand; every other weapon goes to the
				// right hand.
				if (Weapon.GetHand() == HandType.Left)
				{
					newWeaponNode = HandLeftNode;
				}
			}
			if (IsHoldingShield())
			{
				newShieldNode = HandShieldNode;
			}
		}
		else
		{
			// animated sheath
			if (isAnimated)
			{
				// remove weapon modeling post sheath
				if (weaponModel != null)
				{
					// When sheathing with animation, the drawn-state modelling is removed before
					// the animation starts; the final Draw call repeats it with false.
					weaponModel.Draw(this, false);
				}

				animDur = myAnimationManager.PlaySheath() - animSheathTime;
				yield return new WaitForSeconds(animSheathTime);
				if (this is Player && Weapon != null)
				{
					ActionPlaySound(Weapon.soundSet.Sheath);
				}
			}

			// draw to stow
			if (IsHoldingWeapon())
			{
				newWeaponNode = StowBackNode;
				// Daggers, flintlocks and wands stow at the hip; every other weapon type goes on
				// the back.
				if (Weapon.weaponType == WeaponType.Dagger ||
				    Weapon.weaponType == WeaponType.Flintlock ||
				    Weapon.weaponType == WeaponType.Wand)
				{
					newWeaponNode = StowHipNode;
				}
			}
			if (IsHoldingShield())
			{
				newShieldNode = StowShieldNode;
			}
		}

		// weapon hand
		if (newWeaponNode != null && weaponModel != null)
		{
			weaponModel.transform.parent = newWeaponNode;
			// Reparenting keeps the world pose, so the local pose is reset to the node's origin;
			// stowed weapons then take the offset and rotation the weapon supplies.
			weaponModel.transform.localPosition = Vector3.zero;
			weaponModel.transform.localRotation = Quaternion.identity;
			if (!isDrawn)
			{
				weaponModel.transform.localPosition = Weapon.GetStowOffset(this);
				weaponModel.transform.localRotation = Weapon.GetStowRotation(this);
			}
		}

		// shield hand
		if (newShieldNode != null && shieldModel != null)
		{
			shieldModel.transform.parent = newShieldNode;
			shieldModel.transform.localPosition = Vector3.zero;
			shieldModel.transform.localRotation = Quaternion.identity;
		}

		// pause
		if (isAnimated)
		{
			yield return new WaitForSeconds(animDur);
		}

		// model weapon
		if (weaponModel != null)
		{
			weaponModel.Draw(this, isDrawn);
		}
	}

	protected virtual void ShoutAttack(AttackInfoType attackInfo)
	{
		if (soundSet != null)
		{
			// battle cry?
			if (SoundManager.IsSpeechPossible(this, 5))
			{
				ActionPlaySound(soundSet.GetBattleSound());
			}
			// shout
			else if (SoundManager.IsShoutPossible(this, 25))
			{
				ActionPlaySound(soundSet.GetAttackSound());
			}
		}
	}

	protected virtual void ShoutBattlecry()
	{
		if (soundSet != null && SoundManager.IsSpeechPossible(this, 100)) 
		{
			ActionPlaySound(soundSet.GetBattleSound());
		}
	}

	protected virtual void ShoutDamage()
	{
		if (soundSet != null && SoundManager.IsShoutPossible(this, 25))
		{
			ActionPlaySound(soundSet.GetDamageSound());
		}
	}

	protected virtual void ShoutDead()
	{
		if (soundSet != null)
		{
			ActionPlaySound(soundSet.GetDeathSound());
		}
	}

	public override float ActionPlaySound(AudioClip clip)
	{
		if (clip != null && mySoundPool != null)
		{
			mySoundPool.Play(clip);
			// The clip length is returned so callers can wait for the sound; 0 means nothing was
			// played.
			return clip.length;
		}

		return 0;
	}

	public virtual void ActionStealth(bool isStealthy)
	{
		// Only real changes reach the setter, so the stealth effect does not replay, and leaving
		// Stealth always lands in Attack.
		if (isStealthy)
		{
			if (CombatMode != CombatModeType.Stealth)
			{
				CombatMode = CombatModeType.Stealth;
			}
		}
		else
		{
			if (CombatMode == CombatModeType.Stealth)
			{
				CombatMode = CombatModeType.Attack;
			}
		}
	}

	public void ActionDrink(InventoryItemPotion potion)
	{
		if (potion != null)
		{
			StartCoroutine(ActionDrinkCoroutine(potion));
		}
	}

	private IEnumerator ActionDrinkCoroutine(InventoryItemPotion potion)
	{
		// Weapons are stowed without animation while the potion's coroutine runs, then drawn again
		// only if the combatant survived and is still in combat.
		DrawWeapons(false, false);
		yield return StartCoroutine(potion.ActionDrink(this));
		if (Alive)
		{
			DrawWeapons(Combat, false);
		}
	}

	public override void Show(bool visible)
	{ 
		// vfx
		if (myHitCritVfx)
		{
			// Hides the critical, hit, block and blood objects before the base visibility change,
			// so none is left frozen on when shown again.
			myHitCritVfx.gameObject.SetActive(false);
		}
		if (myHitVfx)
		{
			myHitVfx.gameObject.SetActive(false);
		}
		if (myBlockVfx)
		{
			myBlockVfx.gameObject.SetActive(false);
		}
		if (myBloodVfx != null)
		{
			for (int i = 0; i < myBloodVfx.Length; i++)
			{
				if (myBloodVfx[i] != null)
				{
					myBloodVfx[i].gameObject.SetActive(false);
				}
			}
		}

		base.Show(visible);
	}

	public override void ShowVisualEffect(VisualEffectType vfxType, float dur)
	{
		// only blood for now
		if (vfxType == VisualEffectType.Blood && !isShowingImpactVfx)
		{
			// A null effect with bleeding true shows only a random blood splatter for the usual
			// 0.25 seconds.
			StartCoroutine(ShowImpactVfx(null, true));
		}
	}

	public virtual void ShowTargetCircle(bool isVisible)
	{
	}

	protected virtual void OnWeaponsDrawn(bool isDrawn)
	{
	}

	public virtual void OnAttackHit(Character target, bool isCritical)
	{
	}

	public virtual void OnKnockbackHit(Character target, bool isCritical)
	{
	}

	public virtual void OnAttackBlocked(Character target)
	{
		if (weaponModel != null)
		{
			weaponModel.Sparks();
		}
	}

	public virtual void OnAttackImpactPoint()
	{
		if (CombatMode == CombatModeType.Stealth)
		{
			CombatMode = CombatModeType.Attack;
		}
	}

	public override void EventModelUpdate(ModelPartType partType)
	{
		// see if we need to update parts
		base.EventModelUpdate(partType);
		// Only a new body needs this rebuild, since the nodes the items and effects hang from may
		// have changed.
		if (partType != ModelPartType.Body)
		{
			return;
		}

		// initialize
		if (myAnimationManager != null)
		{
			myAnimationManager.Initialize();
		}
		// Items are re-equipped before DrawWeapons so their models exist to be moved to the stow
		// nodes.
		if (Helm != null)
		{
			Helm.Equip();
		}
		if (Shield != null)
		{
			Shield.Equip();
		}
		if (Weapon != null)
		{
			Weapon.Equip();
		}
		if (!Combat && !Game.Paused)
		{
			DrawWeapons(false, false);
		}
		// Rebuilds the impact effects under the current ChestNode.
		CreateVfxNodes();

		// update billboard
		if (myBillboard != null)
		{
			myBillboard.Initialize();
		}

		// update state
		UpdateLightMap(!Game.Paused);
	}

	public virtual void EventPerceived(Combatant attacker)
	{
		// nothing special happens; they always know you are there (line of sight)
		if (CombatMode == CombatModeType.Stealth)
		{
			CombatMode = CombatModeType.Attack;
		}
	}

	public virtual void EventSpecialAttackImpact(Combatant target)
	{
	}
}
