/*
 * Base Unity component for scene characters that caches its managers, turns speed types into real
 * speeds, and supplies perception checks, movement wrappers and presentation helpers. Awake looks
 * up the animation, movement and shader managers and the character controller, passes the walk and
 * run speeds from Rules to the animation and movement managers, binds the model to the shader
 * manager and builds a shadow. Start then settles the controller and applies the level light map.
 * Most combat, stat, equipment and effect members are virtual defaults that return neutral values
 * or ignore their input. The pocket and stealing state kept here is written and read back by
 * Cohort's save and load.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(MovementManager)), RequireComponent(typeof(AnimationManager)), RequireComponent(typeof(CharacterController)), RequireComponent(typeof(AudioSource))]
public class Character : SceneObject
{
	public SizeType size = SizeType.Medium;
	public GenderType gender;
	public RacialType race;
	public ModelType modelType;
	public Material modelBodyMaterial;
	public float modelScale = 1.0f;
	public PerceptionRangeType perceptionType;
	public ShadowType shadowType;
	/// <summary>
	/// These speed types become real speeds only through Rules.GetMovementSpeed, in WalkSpeed and
	/// RunSpeed.
	/// </summary>
	public MovementSpeedType walkSpeedType = MovementSpeedType.Walk;
	public MovementSpeedType runSpeedType = MovementSpeedType.Run;
	public InventoryItem pocketItem;
	public PocketMoneyType pocketMoney;

	protected ShaderManager myShaderManager;
	protected AnimationManager myAnimationManager;
	protected MovementManager myMovementManager;
	protected CharacterController myCharacterController;
	protected HudBillboard myBillboard;
	protected Renderer myRenderer;
	protected Transform myTransform;

	protected bool isActive = true;
	protected bool canStealItem = true;
	protected bool canStealMoney = true;
	/// <summary>
	/// Highest Stealing rank that has passed GetIsStealingPossible so far; a later rogue must beat
	/// it.
	/// </summary>
	protected int lastStealRank;

	/// <summary>
	/// None means no pulse is running; any other value keeps EffectSkinPulseCoroutine looping.
	/// </summary>
	private GameMaterialType currentSkinPulse;
	private GameObject myShadow;

	public override void Awake()
	{
		base.Awake();

		myTransform = transform;

		myAnimationManager = (AnimationManager) GetComponentInChildren(typeof(AnimationManager));
		myAnimationManager.RunThreshold = WalkSpeed;

		myCharacterController = (CharacterController) GetComponentInChildren(typeof(CharacterController));

		myMovementManager = (MovementManager) GetComponentInChildren(typeof(MovementManager));
		// These are the base speeds from Rules; ApplySpeedAdjustment scales these same values
		// again rather than the current speed.
		myMovementManager.SetMovementSpeed(WalkSpeed, RunSpeed);

		myShaderManager = (ShaderManager) GetComponentInChildren(typeof(ShaderManager));

		myRenderer = (Renderer) myModel.GetComponentInChildren(typeof(Renderer));

		if (myShaderManager && myModel != null)
		{
			myShaderManager.SetRenderer(RendererType.Body, myModel.gameObject);
		}

		// With None no shadow object exists, and ShowShadow and Show then skip it because myShadow
		// stays null.
		if (shadowType != ShadowType.None)
		{
			CreateShadow();
		}
	}

	public virtual void Start()
	{
		if (myCharacterController)
		{
			// A zero-velocity SimpleMove lets the CharacterController apply gravity once, so the
			// character settles onto the ground before play starts.
			myCharacterController.SimpleMove(Vector3.zero);
		}

		UpdateLightMap(true);
	}

	public void CreateShadow()
	{
		// Any earlier shadow is removed first, so a second call replaces the shadow instead of
		// stacking another one.
		Transform previous = transform.Find("vfx_shadow");
		if (previous) Destroy(previous.gameObject);

		if (Settings.ShadowDetail == SettingsType.None)
		{
			return;
		}

		// The shadow detail setting can override the configured type. For example, Projection with
		// Medium detail gives Blob. With High detail, an Android device that is not an Amazon
		// device also falls back to Blob.
		ShadowType shadow = shadowType;
		if (Settings.ShadowDetail == SettingsType.Medium) shadow = ShadowType.Blob;
		if (Settings.ShadowDetail == SettingsType.High && Device.GetIsAndroid() && !Device.GetIsAmazon()) shadow = ShadowType.Blob;

		if (shadow == ShadowType.Blob)
		{
			GameObject blob = Game.Instance.GetResource(GameResourceType.ShadowPlane);
			myShadow = (GameObject) Instantiate(blob, myTransform.position, myTransform.rotation);
			if (myShadow != null)
			{
				myShadow.name = "vfx_shadow";
				myShadow.transform.parent = transform;
				myShadow.layer = gameObject.layer;
			}
		}
		else if (shadow == ShadowType.Projection)
		{
			GameObject prefab = Game.Instance.GetResource(GameResourceType.ShadowProjector);
			myShadow = (GameObject) Instantiate(prefab, myTransform.position, myTransform.rotation);
			if (myShadow != null)
			{
				myShadow.name = "vfx_shadow";
				myShadow.transform.parent = myTransform;
				// The projector is turned to point downward and raised 3 units above the
				// character's pivot, so it casts onto the ground beneath.
				myShadow.transform.rotation = Quaternion.Euler(90, 180, 0);
				myShadow.transform.localPosition = new Vector3(0, 3, 0);
				myShadow.layer = gameObject.layer;
			}
		}
	}

	#region Properties

	public AnimationManager Animations
	{
		get { return myAnimationManager; }
	}

	public MovementManager Movement
	{
		get { return myMovementManager; }
	}

	public ShaderManager Shaders
	{
		get { return myShaderManager; }
	}

	public HudBillboard Billboard
	{
		get { return myBillboard; }
	}

	public float WalkSpeed
	{
		get { return Rules.GetMovementSpeed(walkSpeedType); }
	}

	public float RunSpeed
	{
		get { return Rules.GetMovementSpeed(runSpeedType); }
	}

	#endregion

	#region Perception

	public bool IsObjectVisible(Transform target)
	{
		if (target != null)
		{
			// The mask leaves out the observer's own layer and the water and bumper layers, so the
			// linecast is not stopped by those.
			int layers = ~(1 << gameObject.layer | Constants.LAYER_MASK_WATER | Constants.LAYER_MASK_BUMPER);
			return IsObjectVisible(target, layers);
		}

		return false;
	}

	protected bool IsObjectVisible(Transform target, int layerMask)
	{
		//Check if target is within possible range
		if (!IsWithinRange(target.transform.position, Rules.GetPerceptionRange(perceptionType)))
			return false;

		//Check if target is within line of sight
		RaycastHit hit;
		// Both ends are raised 0.5 units above the pivots, so the line runs just above ground
		// level.
		Vector3 start = new Vector3(myTransform.position.x, myTransform.position.y + 0.5f, myTransform.position.z);
		Vector3 finish = new Vector3(target.position.x, target.position.y + 0.5f, target.position.z);
		if (Physics.Linecast(start, finish, out hit, layerMask))
		{
			// The target counts as seen only when the first thing hit belongs to the hierarchy
			// whose root is the target. If nothing is hit, for example when the target has no
			// collider in the mask, the result is false.
			return hit.transform.root == target;
		}

		return false;
	}

	protected bool IsWithinRange(Vector3 position, float distance)
	{
		return Geometry.IsWithinDistance(myTransform.position, position, distance);
	}

	public bool IsBehind(Character target)
	{
		// Only facing directions are compared, not positions. Two characters both facing north
		// give 0° and true; facing opposite ways gives 180° and false.
		float angle = Vector3.Angle(myTransform.forward, target.transform.forward);
		return angle <= 90.0f;
	}

	public bool IsFacing(Character target)
	{
		Vector3 direction = target.transform.position - myTransform.position;
		// Height is flattened so that only the horizontal bearing counts against the 10° cone.
		direction.y = 0;

		Vector3 forward = myTransform.TransformDirection(Vector3.forward);
		float angle = Vector3.Angle(forward, direction);
		return angle <= 10.0f;
	}

	protected bool IsPathClear(Vector3 pathDirection, float distance)
	{
		Vector3 offset = new Vector3(0, 0.5f, 0);
		Vector3 origin = transform.position + offset;
		// pathDirection is local, so Vector3.forward means ahead of this character. The result is
		// true when no collider outside the ignore-rays, water and map layers lies within
		// distance.
		Vector3 direction = transform.TransformDirection(pathDirection);

		int mask = ~( Constants.LAYER_MASK_IGNORERAYS | Constants.LAYER_MASK_WATER | Constants.LAYER_MASK_MAP );
		return Physics.Raycast(origin, direction, distance, mask) == false;
	}

	#endregion

	#region Movement

	public void FaceTowards(Vector3 position)
	{
		Vector3 target = position;
		// The target height is set to the character's own, so LookAt only turns the character and
		// never tilts it.
		target.y = myTransform.position.y;
		myTransform.LookAt(target);
	}

	/// <summary>
	/// The blend value i grows by deltaTime * speed each frame, so a speed of 2 finishes in about
	/// half a second. Speed must be positive for the loop to end.
	/// </summary>
	public virtual IEnumerator TurnTowards(Vector3 position, float speed)
	{
		Quaternion start = myTransform.rotation;

		Vector3 direction = position - myTransform.position;
		direction.y = 0;

		Quaternion end = Quaternion.LookRotation(direction);

		float i = 0;
		while (i < 1.0f)
		{
			i += (Time.deltaTime * speed);
			myTransform.rotation = Quaternion.Slerp(start, end, i);
			yield return new WaitForEndOfFrame();
		}

		// The last Slerp step may overshoot 1, so the exact end rotation is set once the loop
		// finishes.
		myTransform.rotation = Quaternion.LookRotation(direction);
	}

	public void RotateTowards(Vector3 position)
	{
		myMovementManager.RotateTowards(position);
	}

	/// <summary>
	/// Every MoveTowards overload does nothing while Animations.Busy is set. The missing range and
	/// speed values are passed to MovementManager as 0f.
	/// </summary>
	public void MoveTowards(Vector3 position, bool isRunning = false)
	{
		if (!Animations.Busy)
		{
			myMovementManager.MoveTowards(position, isRunning, 0f, 0f);
		}
	}

	public void MoveTowards(Vector3 position, bool isRunning, float range)
	{
		if (!Animations.Busy)
		{
			myMovementManager.MoveTowards(position, isRunning, range, 0f);
		}
	}

	public void MoveTowards(Vector3 position, bool isRunning, float range, float speed)
	{
		if (!Animations.Busy)
		{
			myMovementManager.MoveTowards(position, isRunning, range, speed);
		}
	}

	#endregion

	public void Exit(Vector3 position, float seconds)
	{
		StartCoroutine(ExitCoroutine(position, seconds));
	}

	/// <summary>
	/// Walks toward position for the given seconds, then restores the idle animation and stops.
	/// </summary>
	IEnumerator ExitCoroutine(Vector3 position, float seconds)
	{
		myAnimationManager.Reset();

		string idleName = myAnimationManager.IdleAnimationName;
		// Putting the walk animation in as the idle one keeps the walk cycle playing; the real
		// idle is saved so it can be put back.
		myAnimationManager.IdleAnimationName = myAnimationManager.WalkAnimationName;

		int frame = 0;
		float maxFrames = Clock.ConvertSecondsToFrames(seconds);
		// The pre-increment runs the loop maxFrames - 1 times, so 30 frames gives 29 move steps.
		while (++frame < maxFrames)
		{
			myMovementManager.MoveTowards(position, false, 0f, 0f);
			yield return new WaitForEndOfFrame();
		}

		myAnimationManager.IdleAnimationName = idleName;

		ActionStop(true);
	}

	#region Properties

	/// <summary>
	/// These property defaults ignore assigned values. A subclass must override them for them to
	/// hold state.
	/// </summary>
	public virtual bool Hostile
	{
		get { return false; }
		set { }
	}

	public virtual bool Active
	{
		get { return isActive; }
		set { isActive = value; }
	}

	public virtual bool Alive
	{
		get { return true; }
	}

	public virtual bool Combat
	{
		get { return false; }
		set { }
	}

	public virtual CombatModeType CombatMode
	{
		get { return CombatModeType.Attack; }
		set { }
	}

	public virtual FactionType Faction
	{
		get { return FactionType.Commoner; }
		set { }
	}

	public virtual int GetLevel()
	{
		return 0;
	}

	public virtual int GetHealthPoints()
	{
		// Health and mana report a very large fixed value by default, so a plain Character never
		// runs low.
		return 999999999;
	}

	public virtual int GetMaxHealthPoints()
	{
		return 999999999;
	}

	public virtual int GetManaPoints()
	{
		return 999999999;
	}

	public virtual int GetMaxManaPoints()
	{
		return 999999999;
	}

	public virtual int GetArmourRating()
	{
		return 0;
	}

	public virtual int GetDamageRating()
	{
		return 0;
	}

	public virtual int GetDodgeRating(Combatant attacker)
	{
		return 0;
	}

	public virtual int GetCriticalRating()
	{
		return 0;
	}

	public virtual int GetAttackLayer()
	{
		return 0;
	}

	public virtual int GetAbility(AbilityType type)
	{
		// Every ability scores 5 by default, while every rank and adjustment is 0.
		return 5;
	}

	public virtual int GetAbilityAdjustment(AbilityType type)
	{
		return 0;
	}

	public virtual void SetAbility(AbilityType type, int score)
	{
	}

	public virtual int GetSkillRank(SkillType type)
	{
		return 0;
	}

	public virtual int GetSkillAdjustment(SkillType type)
	{
		return 0;
	}

	public virtual int GetSpellRank(SpellType spellID)
	{
		return 0;
	}

	public virtual int GetAttackRank(AttackType type)
	{
		return 0;
	}

	public virtual int GetSpellAdjustment(SpellType type)
	{
		return 0;
	}

	public virtual int GetDamageVulnerability(DamageType type)
	{
		return 0;
	}

	public virtual int GetDamageReduction(DamageType type)
	{
		return 0;
	}

	public virtual int GetEffectReduction(EffectType type)
	{
		return 0;
	}

	/// <summary>
	/// Each node type maps to a named child of the model found with Geometry.GetChild; Body is the
	/// model itself. An unmapped type, a missing child or a null model falls back to the
	/// character's own transform.
	/// </summary>
	public virtual Transform GetModelNode(ModelNodeType nodeType)
	{
		Transform node = null;

		if (nodeType == ModelNodeType.Body)
		{
			node = myModel;
		}

		if (nodeType == ModelNodeType.Head)
		{
			node = Geometry.GetChild(myModel, "Bip01 Head");
		}

		if (nodeType == ModelNodeType.Neck)
		{
			node = Geometry.GetChild(myModel, "Bip01 Neck");
		}

		if (nodeType == ModelNodeType.Crown)
		{
			node = Geometry.GetChild(myModel, "UI");
		}

		if (nodeType == ModelNodeType.Chest)
		{
			node = Geometry.GetChild(myModel, "DAMAGE_CHEST");
		}

		if (nodeType == ModelNodeType.Hand)
		{
			node = Geometry.GetChild(myModel, "Bip01 Prop1");
		}

		if (nodeType == ModelNodeType.Hair)
		{
			node = Geometry.GetChild(myModel, "Hair");
		}

		if (node != null)
		{
			return node;
		}

		return myTransform;
	}

	public virtual Transform GetModel(ModelItemType modelType)
	{
		return myModel;
	}

	public virtual InventoryItemWeapon Weapon
	{
		get { return null; }
		set { }
	}

	public virtual InventoryItemArmour Armour
	{
		get { return null; }
		set { }
	}

	public virtual InventoryItemRing Ring
	{
		get { return null; }
		set { }
	}

	public virtual InventoryItemHelm Helm
	{
		get { return null; }
		set { }
	}

	public virtual InventoryItemNecklace Necklace
	{
		get { return null; }
		set { }
	}

	public virtual InventoryItemShield Shield
	{
		get { return null; }
		set { }
	}

	public virtual WeaponCoating WeaponCoating
	{
		get { return null; }
		set { }
	}

	public InventoryItem PocketItem
	{
		get
		{
			// The item is offered only while it has not been taken and guid is set.
			if (canStealItem && guid != null)
			{
				return pocketItem;
			}
			else
			{
				return null;
			}
		}
		set
		{
			// Any assignment, even null, only marks the item as taken; the value itself is
			// discarded.
			canStealItem = false;
		}
	}

	public int PocketMoney
	{
		// Works like PocketItem: the amount comes from Rules for pocketMoney, and any assignment
		// turns it to 0 for good.
		get { return canStealMoney && guid != null ? Rules.GetPocketMoney(pocketMoney) : 0; }
		set { canStealMoney = false; }
	}

	#endregion

	/// <summary>
	/// Succeeds only when the rogue's Stealing rank is higher than every rank that succeeded
	/// before, and records that rank. From 0, rank 3 gives true and stores 3; rank 3 again gives
	/// false; rank 4 gives true.
	/// </summary>
	public bool GetIsStealingPossible(Character rogue)
	{
		int skill = rogue.GetSkillRank(SkillType.Stealing);
		if (skill <= lastStealRank)
		{
			return false;
		}
		else
		{
			lastStealRank = skill;
			return true;
		}
	}

	public virtual bool IsHoldingWeapon()
	{
		return false;
	}

	public virtual bool IsHoldingShield()
	{
		return false;
	}

	public virtual bool IsWearingArmour()
	{
		return false;
	}

	public void UpdateLightMap(bool applyLights)
	{
		if (myShaderManager)
		{
			if (applyLights)
			{
				if (Level.CurrentLevel != null)
				{
					// With no current level the light map is cleared to null, but the shader
					// manager is still switched on.
					myShaderManager.LightMap = Level.CurrentLevel.lightMap;
				}
				else
				{
					myShaderManager.LightMap = null;
				}

				myShaderManager.Active = true;
			}
			else
			{
				myShaderManager.Active = false;
			}
		}
	}

	protected void UpdateBeacon()
	{
		//Components
		Beacon[] beacons = GetComponents<Beacon>();
		if (beacons != null)
		{
			foreach (Beacon beacon in beacons)
			{
				// Every Beacon component is initialized before the plot table decides which ones
				// show.
				beacon.Initialize();
			}
		}

		//Plot
		int activeLevel = PlotTable.GetBeacon(this.name);
		// A positive plot value shows the priority beacons and a negative one hides them. Zero
		// leaves the beacons as they are.
		if (activeLevel > 0)
		{
			ShowBeacon(1);
		}
		else if (activeLevel < 0)
		{
			ShowBeacon(0);
		}
	}

	#region Actions

	public virtual float ActionPlayAnimation(string name)
	{
		float time = 0.0f;

		if (myAnimationManager != null)
		{
			// Returns the duration that PlayOnce reports, so callers can wait for it. Without an
			// animation manager the result is 0.
			time = myAnimationManager.PlayOnce(name);
		}

		return time;
	}

	public virtual float ActionPlaySound(AudioClip clip)
	{
		if ((clip != null) && (audio != null))
		{
			audio.PlayOneShot(clip);
			// The clip length is returned so the voice coroutine knows how long to wait; the
			// result is 0 when the clip or the audio source is missing.
			return clip.length;
		}

		return 0;
	}

	public void ActionPlayVoice(string name)
	{
		if (name != null)
		{
			StartCoroutine(ActionPlayVoiceCoroutine(name));
		}
	}

	IEnumerator ActionPlayVoiceCoroutine(string name)
	{
		// Voice clips are loaded by name from the VO folder under Resources.
		AudioClip clip = Resources.Load("VO/" + name) as AudioClip;
		if (clip != null)
		{
			float delay = ActionPlaySound(clip);
			yield return new WaitForSeconds(delay);

			// The clip is unloaded only after its full length has passed, so playback is not cut
			// short.
			Resources.UnloadAsset(clip);
		}
	}

	public void ActionShush()
	{
		if (audio.isPlaying)
		{
			audio.Stop();
		}
	}

	public virtual void ActionMove(Vector3 destination)
	{
	}

	public virtual void ActionStop(bool idle = true)
	{
		// Stops only when the controller is enabled and actually moving. Without this check a zero
		// SimpleMove would be issued on every call.
		if (myCharacterController.enabled && myCharacterController.velocity != Vector3.zero)
		{
			myCharacterController.SimpleMove(Vector3.zero);
		}

		// The idle animation plays only when asked for and while Alive; dead subclasses keep their
		// current pose.
		if (idle && Alive)
		{
			myAnimationManager.PlayIdle();
		}
	}

	public virtual void ActionJump(Vector3 location, Quaternion rotation, float delay)
	{
		StartCoroutine(ActionJumpCoroutine(location, rotation, delay));
	}

	IEnumerator ActionJumpCoroutine(Vector3 location, Quaternion rotation, float delay)
	{
		// The teleport waits for the delay, then sets position and rotation directly and stops in
		// idle.
		yield return new WaitForSeconds(delay);

		transform.position = location;
		transform.rotation = rotation;

		ActionStop(true);
	}

	public void ActionTurnHead(Character lookAt)
	{
		if (lookAt != null)
		{
			// In the character's local space a negative x means the other character is on the
			// left. A value of exactly 0 plays no look animation.
			Vector3 target = transform.InverseTransformPoint(lookAt.transform.position);
			if (target.x < 0)
			{
				this.Animations.PlayLookLeft();
			}
			else if (target.x > 0)
			{
				this.Animations.PlayLookRight();
			}
		}
	}

	#endregion

	#region Effects

	public virtual void ApplyDamage(Combatant attacker, Damage[] damage, DeathType deathType)
	{}

	public virtual void ApplyHealth(int amount)
	{}

	public virtual void ApplyDeath(Combatant attacker, DeathType deathType)
	{}

	public virtual void ApplyHit(Combatant attacker, InventoryItemWeapon weapon, AttackInfoType info)
	{}

	public virtual void ApplyBlock(Combatant attacker)
	{}

	public virtual void ApplyDodge(Combatant attacker)
	{}

	public virtual void ApplyImmune(Combatant attacker)
	{}

	public virtual void ApplyMana(int amount)
	{}

	public virtual void ApplyEffect(Effect e)
	{}

	public virtual void RemoveEffect(EffectType type)
	{}

	public virtual bool GetHasEffect(EffectType type)
	{
		return false;
	}

	public virtual void ApplyAbilityAdjustment(AbilityType type, int adjustment)
	{}

	public virtual void ApplySkillAdjustment(SkillType type, int adjustment)
	{}

	public virtual void ApplyRatingAdjustment(RatingType type, int adjustment)
	{}

	public virtual void ApplySpellAdjustment(SpellType type, int adjustment)
	{}

	public virtual void ApplyDamageAdjustment(DamageType type, int adjustment)
	{}

	public virtual void ApplyEffectAdjustment(EffectType type, int adjustment)
	{}

	public virtual void ApplyHealingAdjustment(float adjustment)
	{}

	public virtual void ApplyHealthAdjustment(int adjustment)
	{}

	public virtual void ApplyManaAdjustment(int adjustment)
	{}

	public virtual void ApplyExperienceAdjustment(float adjustment)
	{}

	public virtual void ApplyLootAdjustment(int adjustment)
	{}

	public virtual void ApplySpeedAdjustment(float adjustment)
	{
		// The adjustment scales the base speeds from Rules, not the current ones, so effects don't
		// compound. Two calls with 0.5 still give half speed. For example, a walk speed of 2 with
		// an adjustment of 1.5 becomes 3.
		float walkSpeed = WalkSpeed * adjustment;
		float runSpeed = RunSpeed * adjustment;

		myMovementManager.SetMovementSpeed(walkSpeed, runSpeed);
	}

	public void EffectSkinPulse(GameMaterialType mat)
	{
		// Starting from None adds the material and starts the pulse loop. Switching to another
		// material removes the old one and stores the new one without adding it. Passing None
		// removes the current one, and the loop ends at its next check.
		if (currentSkinPulse != mat)
		{
			if (currentSkinPulse == GameMaterialType.None)
			{
				currentSkinPulse = mat;
				SkinEffect.Add(this, mat);
				StartCoroutine(EffectSkinPulseCoroutine());
			}
			else
			{
				SkinEffect.Remove(this, currentSkinPulse);
				currentSkinPulse = mat;
			}
		}
	}

	IEnumerator EffectSkinPulseCoroutine()
	{
		// Each pass fades the current material, then waits one second, until currentSkinPulse
		// becomes None.
		while (currentSkinPulse != GameMaterialType.None)
		{
			yield return StartCoroutine(SkinEffect.Fade(this, currentSkinPulse, 1));
			yield return new WaitForSeconds(1.0f);
		}
	}

	#endregion

	#region VFX

	public virtual void ShowBeacon(int level)
	{
		Beacon[] beacons = GetComponents<Beacon>();
		if (beacons != null)
		{
			// Level 1 or higher shows the beacons with priority above 0 and hides the rest; lower
			// levels do the opposite. Level 0 therefore shows the beacons with priority 0 or
			// below.
			bool visible = level >= 1;
			foreach (Beacon beacon in beacons)
			{
				if (beacon.priority > 0)
				{
					beacon.Show(visible);
				}
				else
				{
					beacon.Show(!visible);
				}
			}
		}
	}

	public virtual void ShowNamePlate(bool visible, bool fade, float seconds)
	{	}

	public void ShowShadow(bool visible)
	{
		if (myShadow != null)
		{
			myShadow.gameObject.SetActive(visible);
		}
	}

	public override void Show(bool visible)
	{
		// Hiding turns off every renderer under the model, the shadow and the nameplate, and shows
		// only the beacons with priority 0 or below.
		Active = visible;
		if (myModel != null)
		{
			Renderer[] renderers = myModel.GetComponentsInChildren<Renderer>();
			if (renderers != null)
			{
				foreach (Renderer renderer in renderers)
				{
					renderer.enabled = visible;
				}
			}
		}

		//Shadow
		if (myShadow != null)
		{
			myShadow.SetActive(visible);
		}

		//Namplate
		if (!visible)
		{
			ShowNamePlate(false, false, 0.0f);
		}

		//Beacon
		if (!visible)
		{
			ShowBeacon(0);
		}
		else
		{
			// On showing, only a positive plot value turns the priority beacons on. Unlike
			// UpdateBeacon, a negative value changes nothing here.
			int activeLevel = PlotTable.GetBeacon(this.name);
			if (activeLevel > 0)
			{
				ShowBeacon(1);
			}
		}
	}

	public virtual void ShowVisualEffect(VisualEffectType vfxType, float dur)
	{	}

	#endregion

	#region Events

	public virtual void EventTouch()
	{
	}

	public virtual void EventModelUpdate(ModelPartType partType)
	{
		// When a model part changes, the active pulse material is added again so the pulse carries
		// over to the new part.
		if (currentSkinPulse != GameMaterialType.None)
		{
			SkinEffect.Add(this, currentSkinPulse);
		}
	}

	#endregion
}
