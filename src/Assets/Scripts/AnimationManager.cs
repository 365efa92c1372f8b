using UnityEngine;
using System;

/// <summary>
/// Provides access to Sphere Animations
///  These are loaded off the weapons into the Model's skeleton
/// Each animation characteristics are configured here
/// Some animations can be played using another layer (low priority than default)
///  this is to allow other animations to take over when needed
/// Also provides access to smooth out transitions between motion states
/// </summary>
public class AnimationManager : MonoBehaviour {
	/// <summary>
	/// The short blend is used for reactions: dodge, block, damage and shuffle.
	/// </summary>
	private const float AnimationShortBlendTime = 0.15f;
	private const float AnimationMediumBlendTime = 0.2f;

	/// <summary>
	/// Looked up by the integer value of ConversationAnimationType, so the order matters. Index 0
	/// is replaced by IdleAnimationName when played.
	/// </summary>
	private static string[] convoAnimNames = new string[] {
		"hub1_Un",				// idle
		"hub1_Un",				// idle
		"hub2_Un",				// hub2
		"hub11_Un",				// hub11
		"hub5_Un",				// hub5
		"hub9_Un",				// hub9
		"hub10_Un",				// hub10
		"hub4_Un",				// hub4
		"hub6_Un",				// hub6
		"hub3_Un",				// hub3
		"hub7_Un",				// hub7
		"hub8_Un",				// hub8
		"hub12_Un",				// hub12
		"hub13_Un",				// hub13
		"hub14_Un",				// hub14
		"hub15_Un",				// hub15
		"hub16_Un",				// hub16
		"hub17_Un",				// hub17
		"hub18_Un",				// hub18
		"hub20_Un",				// hub20
		"hub21_Un",				// hub21
		"hub1_fidget1_Un",		// fidget 1
		"hub1_fidget2_Un",		// fidget 2
		"hub1_fidget3_Un",		// fidget 3
		"hub1_fidget4_Un",		// fidget 4
		"hub1_fidget5_Un",		// fidget 5
		"hub1_fidget6_Un",		// fidget 6
		"hub1_fidget7_Un",		// fidget 7
		"hub1_fidget8_Un",		// fidget 8
		"hub1_fidget9_Un",		// fidget 9
		"hub1_fidget10_Un",		// fidget 10
		"hub1_fidget11_Un",		// fidget 11
		"hub1_fidget12_Un",		// fidget 12
	};

	private Animation myAnimation;
	
	private CharacterController myController;
	
	private Character myCharacter;

	public string IdleAnimationName = "hub1_Un";
	public string WalkAnimationName = "c-walk1_Un";
	public string RunAnimationName = "c-run1_Un";

	public bool DeathTranslation = false;

	private float runThreshold = 0f;
	private float walkThreshold = 0f;

	/// <summary>
	/// This is a game time in seconds, not a frame count. It marks when a Busy state ends.
	/// </summary>
	private float nextFreeFrame = 0;
	private AnimationState state = 0;
	private ActionType action = ActionType.None;

	private int deathPosition = 0;		// 0 = upright, 1 = facing down, 2 = facing up

	private Vector3 lastPosition;
	
	// ----------------------------------------------------------------------- 
	// Purpose   : Initializes all the animation parameters and to default values 
	// ----------------------------------------------------------------------- 
	void Awake()
	{
		Initialize();

		// Busy is set after this Reset. Because nextFreeFrame is still 0, it lasts only until the
		// first Update that finds all components, unless a Play runs first.
		Reset();
		
		// locked, don't let animmanager play other animations until the intro anim is done.
		state = AnimationState.Busy;
		
		lastPosition = transform.position;
		
		// play initial idle animation. other behavior will override this.
		// this should hopefully fix the bind pose bug when dialog starts NPC is not unsheathed yet.
		if (myAnimation != null) {
			myAnimation.Play(IdleAnimationName);
		}
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Get common components used by this object 
	// ----------------------------------------------------------------------- 
	public void Initialize()
	{
		// Both components are searched anywhere under the root, not only on this object.
		myCharacter = (Character)transform.root.GetComponentInChildren(typeof(Character));
		
		myController = (CharacterController)transform.root.GetComponentInChildren(typeof(CharacterController));
		
		// Only a direct child of the root named "Model" is used. Without it, the animation stays
		// null and Update keeps retrying.
		Transform modelObject = transform.root.FindChild("Model");
		if (modelObject != null) {
			myAnimation = (Animation)modelObject.GetComponentInChildren(typeof(Animation));
			if (myAnimation != null) {
				// Animation is skipped while the model's renderers are not visible.
				myAnimation.cullingType = AnimationCullingType.BasedOnRenderers;
			}
			
			// clear state, since we just created a new animation, it is likely a different one.
			Reset();
		}
	}
	
	// ----------------------------------------------------------------------- 
	// Purpose   : Reset all the animation parameters and to default values 
	// ----------------------------------------------------------------------- 
	public void Reset()
	{
		state = AnimationState.None;
		action = ActionType.None;
		nextFreeFrame = 0;
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Stop any animations inprogress 
	// ----------------------------------------------------------------------- 
	public void Stop()
	{
		if (myAnimation != null) {
			myAnimation.Stop();
		}
	}

	/// <summary>
	/// Always false while state is None. Freeze and Lock count as Busy, so frozen loops also keep
	/// Update's locomotion from taking over.
	/// </summary>
	public bool Busy {
		get {
			// sheathe/unsheathe and look animations don't block locomotion, otherwise the player
			// "stutters" when running and performing them.
			if (state == AnimationState.None) {
				return false;
			}
			if (action == ActionType.Sheath) {
				return false;
			}
			if (action == ActionType.Unsheath) {
				return false;
			}
			if (action == ActionType.Look) {
				return false;
			}
			return true;
		}
	}

	public ActionType Action {
		get {
			return action;
		}
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Set the velocity threshold in which to transition to a run animation
	// ----------------------------------------------------------------------- 
	public float RunThreshold {
		// Callers pass a speed, but Update compares against a squared speed, so this stores value²
		// with a 10% margin. Example: a value of 5 gives 25 + 2.5 = 27.5.
		set {
			// include threshold deltas attached to the passed threshold
			runThreshold = (value*value + 0.1f*(value*value));
		}
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Post animation update used to play different looping 
	//  locomotions based on velocity
	// ----------------------------------------------------------------------- 
	private void Update()
	{
		if (myAnimation == null || myCharacter == null || myController == null) {
			Initialize();
			return;
		}

		// always stop when paused.
		if (Game.Paused) {
			myCharacter.ActionStop(false);
		}

		if (!Busy) {
			float spd = 0;

			if (myCharacter.Active) {
				Vector3 v = myController.velocity; v.y = 0;		// discount vertical velocity
				spd = v.sqrMagnitude;
				// If the controller reports velocity but the object did not move since the last
				// check, for example when pressed against a wall, speed is treated as 0 so idle
				// plays.
				if (transform.position == lastPosition) {
					spd = 0;
				}
			}
			// This is only refreshed while not Busy, so the first check after a busy period
			// compares against the position from before it.
			lastPosition = transform.position;

			if (!myCharacter.Combat) {
				// walkThreshold stays 0, so any horizontal movement above zero that is below
				// runThreshold picks walk. Until RunThreshold is set, any movement picks run.
				if (spd > runThreshold) {
					CrossFadeLooping(RunAnimationName, AnimationMediumBlendTime);
				} else if (spd > walkThreshold) {
					CrossFadeLooping(WalkAnimationName, AnimationMediumBlendTime);
				} else {
					CrossFadeLooping(IdleAnimationName, AnimationMediumBlendTime);
				}
			} else {
				if (spd > runThreshold) {
					CrossFadeLooping(GetAnimationName(AnimationType.Run), AnimationMediumBlendTime);
				} else if (spd > walkThreshold) {
					CrossFadeLooping(GetAnimationName(AnimationType.Walk), AnimationMediumBlendTime);
				} else {
					// Idle choice in combat goes Attack/Stealth to Idle1, then holding a shield to
					// Idle2, otherwise Idle3.
					if (myCharacter.CombatMode == CombatModeType.Attack || myCharacter.CombatMode == CombatModeType.Stealth) {
						CrossFadeLooping(GetAnimationName(AnimationType.Idle1), AnimationMediumBlendTime);
					} else if (myCharacter.IsHoldingShield()) {
						CrossFadeLooping(GetAnimationName(AnimationType.Idle2), AnimationMediumBlendTime);
					} else {
						CrossFadeLooping(GetAnimationName(AnimationType.Idle3), AnimationMediumBlendTime);
					}
				}
			}
		}

		// A Busy state expires when game time reaches nextFreeFrame. Freeze and Lock never expire
		// here; only Freeze(false), Lock(false), Reset or PlayAwaken clear them.
		if (state != AnimationState.Freeze && state != AnimationState.Lock && Time.time >= nextFreeFrame) {
			state = AnimationState.None;
			action = ActionType.None;
		}
	}

	/// <summary>
	/// Nothing plays if the clip is missing. CrossFade to a clip that is already playing continues
	/// it rather than restarting, so calling this every frame is fine.
	/// </summary>
	private void CrossFadeLooping(string name, float blendTime)
	{
		if (myAnimation[name] != null) {
			myAnimation[name].wrapMode = WrapMode.Loop;
			myAnimation.CrossFade(name, blendTime);
		}
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Used to figure out which attack to play if in a chain of attacks 
	// ----------------------------------------------------------------------- 
	public int SelectAttack(int chainNumber)
	{
		// Random.Range with ints excludes the maximum, so this yields 1, 2 or 3. Any chained
		// attack always returns 1.
		if (chainNumber <= 0) {
			// default attack: pick randomly
			return UnityEngine.Random.Range(1, 4);
		} else {
			return 1;
		}
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Figure out which animation to use based on the way the 
	//  attack is being performed 
	// ----------------------------------------------------------------------- 
	private string GetAttackName(AttackInfoType attackInfo)
	{
		string name = null;

		// When chain is 0, number 1 or less (including 0 and negatives) maps to the first
		// animation. Leaps have only two variants.
		if (attackInfo.chain == 0) {
			if (attackInfo.isLeap) {
				if (attackInfo.number <= 1) {
					name = GetAnimationName(AnimationType.Leap1);
				} else if (attackInfo.number >= 2) {
					name = GetAnimationName(AnimationType.Leap2);
				}
			} else {
				if (attackInfo.number <= 1) {
					name = GetAnimationName(AnimationType.Attack1);
				} else if (attackInfo.number == 2) {
					name = GetAnimationName(AnimationType.Attack2);
				} else if (attackInfo.number >= 3) {
					name = GetAnimationName(AnimationType.Attack3);
				}
			}
		} else {
			if (attackInfo.chain == 1) {
				name = GetAnimationName(AnimationType.Chain1);
			} else if (attackInfo.chain == 2) {
				name = GetAnimationName(AnimationType.Chain2);
			} else if (attackInfo.chain == 3) {
				name = GetAnimationName(AnimationType.Chain3);
			} else if (attackInfo.chain == 4) {
				name = GetAnimationName(AnimationType.Chain4);
			} else if (attackInfo.chain == 5) {
				name = GetAnimationName(AnimationType.Chain5);
			}
		}

		// Stays null for a chain above 5 or below 0. Play then does nothing and returns 0.
		return name;
	}

	/// <summary>
	/// Returns null when the character, weapon or weapon animations are missing, or when the weapon
	/// has no clip for the type.
	/// </summary>
	private string GetAnimationName(AnimationType type)
	{
		if (myCharacter != null && myCharacter.Weapon != null && myCharacter.Weapon.Animations != null) {
			string a = myCharacter.Weapon.Animations.GetName(type);
			if ((a != null)) {
				return a;
			}
		}
		return null;
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Check if animation can be played 
	// ----------------------------------------------------------------------- 
	private bool CanPlayAnimations()
	{
		if (Game.Paused) {
			return false;
		}
		if (state == AnimationState.Lock) {
			return false;
		}
		return true;
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : check if the character is in a lying position 
	// ----------------------------------------------------------------------- 
	public bool IsLyingDown()
	{
		return (deathPosition != 0);
	}

	public bool IsPlayingDamage()
	{
		// Damage clips are only reported while a Busy state is active.
		if (!Busy) {
			return false;
		}
		if (myAnimation != null) {
			if (myAnimation.IsPlaying(GetAnimationName(AnimationType.Damage1))) {
				return true;
			}
			if (myAnimation.IsPlaying(GetAnimationName(AnimationType.Damage2))) {
				return true;
			}
			if (myAnimation.IsPlaying(GetAnimationName(AnimationType.Knockback1))) {
				return true;
			}
			if (myAnimation.IsPlaying(GetAnimationName(AnimationType.Knockback2))) {
				return true;
			}
		}
		return false;
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Play an animation once 
	// ----------------------------------------------------------------------- 
	public float PlayOnce(string name)
	{
		return Play(name, WrapMode.Once, AnimationMediumBlendTime, 1.0f);
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Play an animation in a continuing loop 
	// ----------------------------------------------------------------------- 
	public float PlayLooping(string name)
	{
		// Freeze is set before Play so the loop is not marked Busy and Update never clears it. It
		// holds until Freeze(false), Lock or Reset.
		state = AnimationState.Freeze;
		return Play(name, WrapMode.Loop, AnimationMediumBlendTime, 1.0f);
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Configure an animation before calling Unity's Play() function 
	// ----------------------------------------------------------------------- 
	public float Play(string name, WrapMode mode, float blendTime = AnimationMediumBlendTime, float speed = 1.0f)
	{
		float t = 0.0f;
		// With a null name or a missing clip, nothing changes and 0 is returned, which callers
		// pass on.
		if (myAnimation != null  &&  name != null && myAnimation[name] != null) {
			// Only None is raised to Busy. A Freeze or Lock set before Play is kept, which is how
			// looping and death animations stay held.
			if (state == AnimationState.None) {
				state = AnimationState.Busy;
			}
			myAnimation[name].wrapMode = mode;
			myAnimation[name].speed = speed;
			myAnimation.CrossFade(name, blendTime);
			// Busy lasts for the clip's real playing time. Example: a 2 s clip at speed 1.5 gives
			// about 1.33 s. A speed of 0 makes t infinite, so the state never expires on its own.
			t = (myAnimation[name].length/speed);
			nextFreeFrame = Time.time + t;
		}
		return t;
	}

	/// <summary>
	/// Layer 2 sits above locomotion and conversation layers and below layer 10. Resetting state to
	/// None lets the following Play mark it Busy. It also drops any Freeze or Lock, but only when
	/// the clip exists.
	/// </summary>
	private void ConfigureOneShotAnimation(string name)
	{
		if (myAnimation != null && myAnimation[name] != null) {
			myAnimation[name].layer = 2;
			state = AnimationState.None;
		}
	}

	/// <summary>
	/// Layer 10 outranks one-shot (2) and conversation (0/1) layers. State is reset to None for the
	/// same reason as in ConfigureOneShotAnimation.
	/// </summary>
	private void ConfigureHighPriorityAnimation(string name)
	{
		if (myAnimation != null && myAnimation[name] != null) {
			myAnimation[name].layer = 10;
			state = AnimationState.None;
		}
	}
	
	// ------------------------------------------------------------------- 
	// Purpose   : Play the appropriate death animation from the attackers perspective, and freeze 
	// ------------------------------------------------------------------- 
	public float PlayDeath(Character attacker)
	{
		// A locked character, or one already lying down, does not play death again.
		if (state != AnimationState.Lock) {
			if (!IsLyingDown()) {
				// Without an attacker or character the corpse ends face down. An attacker behind
				// this character puts it on its back.
				deathPosition = 1;
				
				if (attacker != null && myCharacter != null) {
					if (attacker.IsBehind(myCharacter)) {
						// corpse on back
						deathPosition = 2;
					} else {
						// corpse facedown
						deathPosition = 1;
					}
				}
				
				string whichName;
				
				if (deathPosition == 1) {	
					whichName = GetAnimationName(AnimationType.Death1);
				} else {
					whichName = GetAnimationName(AnimationType.Death2);
				}

				// The push lasts half the death clip, or 0.5 s if the clip is missing. It follows
				// the attacker's forward direction in local space, or backwards when there is no
				// attacker.
				if (DeathTranslation) {
					float translateTime = 0.5f;
					if (myAnimation[whichName] != null) {
						translateTime = myAnimation[whichName].length/2;
					}
					Vector3 direction = Vector3.back;
					if (attacker != null) {
						direction = transform.InverseTransformDirection(attacker.transform.forward);
					}
					myCharacter.Movement.AddForce(direction, 1.5f, translateTime);
				}					

				ConfigureHighPriorityAnimation(whichName);
				// This must follow ConfigureHighPriorityAnimation, which resets state to None. In
				// the other order Play would set Busy, and Update would clear it once the clip
				// ends.
				state = AnimationState.Freeze;
				// ClampForever holds the last frame after the clip ends.
				return Play(whichName, WrapMode.ClampForever, AnimationMediumBlendTime, 1.0f);
			}
		}
		
		return 0.0f;
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Play the corpse animation - immediately goes to the end of the
	//  death animation; to be used only when loading an existing game 
	// ----------------------------------------------------------------------- 
	public float PlayCorpse()
	{
		if (myAnimation != null) {
			string deathAnim = GetAnimationName(AnimationType.Death2);
			if (deathAnim == null) {
				// hack, use default
				deathAnim = "c-death2_Un";
			}
			if (myAnimation[deathAnim] == null) {
				deathAnim = "c-death1";
			}
			if (myAnimation[deathAnim] != null) {
				state = AnimationState.Freeze;
				// Jumping to the clip's end and playing without a fade shows the final pose at
				// once. deathPosition is not set here, so IsLyingDown stays false.
				myAnimation[deathAnim].time = myAnimation[deathAnim].length;
				myAnimation[deathAnim].wrapMode = WrapMode.ClampForever;
				myAnimation.Play(deathAnim);
			}
		}
	    return 0.0f;
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Play alive and sleeping animation; or sleeping while
	//  already dead
	// ----------------------------------------------------------------------- 
	public float PlaySleep()
	{
		if (myAnimation != null) {
			string deathAnim = "hub20_Un";
			if (myAnimation[deathAnim] != null) {
				return PlayLooping(deathAnim);
			}
		}
	    return 0.0f;
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Play an animation that returns character to normal standing
	//  and sheathed position
	// ----------------------------------------------------------------------- 
	public float PlayAwaken()
	{
		// This is cleared before the lying check, so any Lock or Freeze is released even when no
		// awaken clip plays.
		state = AnimationState.None;
		
		if (IsLyingDown()) {
			string awakenAnim = GetAnimationName(AnimationType.Awaken1);
			if (deathPosition == 2) {
				awakenAnim = GetAnimationName(AnimationType.Awaken2);
			}

			// Cleared before playing so that actions gated on IsLyingDown are allowed again right
			// away.
			deathPosition = 0;

			ConfigureHighPriorityAnimation(awakenAnim);
			return Play(awakenAnim, WrapMode.Once, AnimationMediumBlendTime, 1.0f);
		}
		
		return 0.0f;
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Play an animation that models wriggling while being held
	// ----------------------------------------------------------------------- 
	public float PlayWriggle()
	{
		if (myAnimation != null) {
			string awakenAnim = "hub_grabbed_Un";
			if (myAnimation[awakenAnim] != null) {
				// PlayLooping then sets Freeze, so the wriggle holds until it is explicitly
				// released.
				ConfigureHighPriorityAnimation(awakenAnim);
				return PlayLooping(awakenAnim);
			}
		}
		return 0;
	}

	public float PlayAttack(AttackInfoType attackInfo)
	{
		if (CanPlayAnimations()) {
			action = ActionType.Attack;

			string attackAnim = GetAttackName(attackInfo);
			ConfigureOneShotAnimation(attackAnim);
			// CrossFade would continue a clip that is already playing, so a repeated attack is
			// rewound to start from its first frame.
			if (myAnimation.IsPlaying(attackAnim)) {
				myAnimation.Rewind(attackAnim);
			}
			return Play(attackAnim, WrapMode.Once, AnimationMediumBlendTime, attackInfo.speed);
		}
		return 0;
	}
	
	public float PlayReload(float speed)
	{
		if (CanPlayAnimations() && !IsLyingDown() && !IsPlayingDamage()) {
			action = ActionType.Reload;
			
			string reloadAnim = GetAnimationName(AnimationType.Reload);
			ConfigureOneShotAnimation(reloadAnim);
			return Play(reloadAnim, WrapMode.Once, AnimationMediumBlendTime, speed);
		}
		return 0;
	}
	
	public float PlayDodge(Character attacker, AttackInfoType attackInfo)
	{
		if (CanPlayAnimations() && !IsLyingDown()) {	
			if (attacker != null) {
				// Turning happens first so the dodge plays facing the attacker.
				myCharacter.FaceTowards(attacker.transform.position);
			}
	
			action = ActionType.Parry;
			
			string dodgeAnim = GetAnimationName(AnimationType.Dodge);
			ConfigureOneShotAnimation(dodgeAnim);
			return Play(dodgeAnim, WrapMode.Once, AnimationShortBlendTime, 1.0f);
		}
		return 0;
	}

	public float PlayBlock(Character attacker, AttackInfoType attackInfo)
	{
		if (CanPlayAnimations() && !IsLyingDown()) {
			if (attacker != null) {
				myCharacter.FaceTowards(attacker.transform.position);
			}
	
			action = ActionType.Parry;
			
			// A shield swaps the weapon parry for a block. The speed is computed for whichever
			// type is chosen.
			AnimationType parryType = AnimationType.Parry1;
			if (myCharacter.Shield != null) {
				parryType = AnimationType.Block1;
			}	

			float parrySpeed = GetParrySpeed(parryType, attackInfo);
			string parryAnim = GetAnimationName(parryType);
			ConfigureOneShotAnimation(parryAnim);
			return Play(parryAnim, WrapMode.Once, AnimationShortBlendTime, parrySpeed);
		}
		return 0;
	}
	
	private float GetParrySpeed(AnimationType parryType, AttackInfoType info)
	{
		float speed = 1.0f;
		
		// speed up the parry so that the contact time with the sword 
		// occurs at the same time the attacker needs.
		if (myCharacter != null && myCharacter.Weapon != null) {
			float contactTime = myCharacter.Weapon.Animations.GetParryContactTime(parryType);
			if (contactTime != 0f && info.contactTime != 0f) {
				// This scales the parry so its contact point lands when the attacker's does.
				// Example: own contact 0.6, attacker contact 0.3, attacker speed 1.0 gives 2.0, so
				// the parry makes contact after 0.3 s. If either contact time is 0, the speed
				// stays 1.0.
				speed = ((contactTime/info.contactTime) * info.speed);
			}
		}
		
		return speed;
	}

	public float PlayDamage()
	{
		return PlayDamage(0, 1);
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Plays the animation in which the character is hit and receives damage 
	// ----------------------------------------------------------------------- 
	public float PlayDamage(int chainNumber, float speed)
	{
		// Requiring !Busy keeps damage from cutting into attacks or parries. Sheath, unsheath and
		// look do not count as Busy, so they can be interrupted.
		if (CanPlayAnimations() && !Busy) {
			// A moving character is stopped so the hit does not slide.
			if (myController != null  &&  myController.velocity != Vector3.zero) {
				myController.SimpleMove(Vector3.zero);
			}

			string damageAnim = GetAnimationName(AnimationType.Damage1);
			// Range(1, 3) returns 1 or 2, so each damage clip plays half the time.
			if (UnityEngine.Random.Range(1, 3) == 2) {
				damageAnim = GetAnimationName(AnimationType.Damage2);
			}
			ConfigureOneShotAnimation(damageAnim);
			return Play(damageAnim, WrapMode.Once, AnimationShortBlendTime, speed);
		}
		return 0;
	}
	
	/// <summary>
	/// Returns the names of the states now playing, each preceded by a space, or an empty string.
	/// </summary>
	private string GetCurrentAnimations(){
		String currentAnims = String.Empty;
		foreach(UnityEngine.AnimationState state in myAnimation){
			if(myAnimation.IsPlaying(state.name)){
				currentAnims += " " + state.name;
			}
		}
		return currentAnims;
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Plays the animation in which the character is knocked back but is not making him fall down.
	// ----------------------------------------------------------------------- 
	public float PlayKnockback(int severity)
	{
		if (CanPlayAnimations() && !Busy) {

			string knockbackAnim = GetAnimationName(AnimationType.Knockback1);
			if (severity > 0) {
				knockbackAnim = GetAnimationName(AnimationType.Knockback2);
			}
			ConfigureOneShotAnimation(knockbackAnim);
			return Play(knockbackAnim, WrapMode.Once, AnimationMediumBlendTime, 1);
		}
		return 0;
	}
	
	// ----------------------------------------------------------------------- 
	// Purpose   : Plays the animation to sheathe both melee and ranged weapon by the player. 
	// ----------------------------------------------------------------------- 
	public float PlaySheath()
	{
		if (CanPlayAnimations() && !IsLyingDown()) {
			string sheathAnim = GetAnimationName(AnimationType.Sheath);
			ConfigureHighPriorityAnimation(sheathAnim);
			action = ActionType.Sheath;
			return Play(sheathAnim, WrapMode.Once, AnimationMediumBlendTime, 1.0f);
		}
		return 0;
	}
	
	// ----------------------------------------------------------------------- 
	// Purpose   : Plays the animation to unsheathe both melee and ranged weapon by the player. 
	// ----------------------------------------------------------------------- 
	public float PlayUnsheath()
	{
		// There is no CanPlayAnimations check, so this runs while paused or locked. When the clip
		// exists, ConfigureHighPriorityAnimation also lifts a Lock.
		if (!IsLyingDown()) {
			string unsheathAnim = GetAnimationName(AnimationType.Unsheath);
			ConfigureHighPriorityAnimation(unsheathAnim);
			action = ActionType.Unsheath;
			return Play(unsheathAnim, WrapMode.Once, AnimationMediumBlendTime, 1.0f);
		}
		return 0;
	}
	
	// ----------------------------------------------------------------------- 
	// Purpose   : Plays the locomotion cycle when the character is running 
	// ----------------------------------------------------------------------- 
	public float PlayRun()
	{
		if (CanPlayAnimations()) {
			return Play(RunAnimationName, WrapMode.Loop, AnimationMediumBlendTime, 1);
		}
		return 0;
	}

	public float PlayRunNow()
	{
		// A zero blend switches instantly and skips the pause and lock checks.
		return Play(RunAnimationName, WrapMode.Loop, 0f, 1);
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Plays the locomotion cycle when the actor is walking 
	// ----------------------------------------------------------------------- 
	public float PlayWalk()
	{
		if (CanPlayAnimations()) {
			return Play(WalkAnimationName, WrapMode.Loop, AnimationMediumBlendTime, 1);
		}
		return 0;
	}

	public float PlayWalkNow()
	{
		return Play(WalkAnimationName, WrapMode.Loop, 0f, 1);
	}

	public float PlayShuffle(float speed)
	{
		if (CanPlayAnimations()  &&  !IsLyingDown()  &&  !Busy) {
			string shuffleAnim = GetAnimationName(AnimationType.Shuffle);
			ConfigureOneShotAnimation(shuffleAnim);
			return Play(shuffleAnim, WrapMode.Once, AnimationShortBlendTime, speed);
		}
		return 0;
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Plays the idle animation 
	// ----------------------------------------------------------------------- 
	public float PlayIdle()
	{
		if (CanPlayAnimations()) {
			// if there's no weapon or unarmed, go back to normal idle.
			string idleAnim = GetAnimationName(AnimationType.Idle1);
			if (myCharacter != null && !myCharacter.Combat) {
				idleAnim = IdleAnimationName;
			}
			// Even though it loops, Play marks it Busy for one clip length, and Update's
			// locomotion waits that long.
			return Play(idleAnim, WrapMode.Loop, AnimationMediumBlendTime, 1.0f);
		}
		
		return 0;
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Plays the idle animation now (no state checking)
	// ----------------------------------------------------------------------- 
	public void PlayIdleNow()
	{
		// There is no fade and no state change. Unlike Update, any combat mode other than
		// Attack/Stealth uses Idle2 whether or not a shield is held.
		myAnimation.Stop();
		// if there's no weapon or unarmed, go back to normal idle.
		if (!myCharacter.Combat) {
			myAnimation.Play(IdleAnimationName);
		} else if (myCharacter.CombatMode == CombatModeType.Attack || myCharacter.CombatMode == CombatModeType.Stealth) {
			myAnimation.Play(GetAnimationName(AnimationType.Idle1));
		} else {
			myAnimation.Play(GetAnimationName(AnimationType.Idle2));
		}
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Plays the battlecry animation
	// ----------------------------------------------------------------------- 
	public float PlayBattlecry()
	{
		if (CanPlayAnimations()) {	
			string battlecryAnim = "c-hub1_bat";
			ConfigureOneShotAnimation(battlecryAnim);
			return Play(battlecryAnim, WrapMode.Once, AnimationMediumBlendTime, 1.0f);
		}	
		return 0;
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Plays the spell cast animation
	// ----------------------------------------------------------------------- 
	public float PlayCastSpell()
	{
		if (CanPlayAnimations()) {	
			action = ActionType.Cast;

			string castAnim = "c-castatk1_Mg";
			ConfigureOneShotAnimation(castAnim);
			return Play(castAnim, WrapMode.Once, AnimationMediumBlendTime, 1.5f);
		}	
		return 0;
	}
	
	// ----------------------------------------------------------------------- 
	// Purpose   : Plays the skill disarm trap animation
	// ----------------------------------------------------------------------- 
	public float PlayDisarmTrap()
	{
		string disarmAnim = "skill_disarm_trap_idle1_Un";
		// There is no CanPlayAnimations check. When the clip exists, configuring it clears a Lock
		// or Freeze.
		ConfigureOneShotAnimation(disarmAnim);
		return Play(disarmAnim, WrapMode.Once, AnimationMediumBlendTime, 1.0f);	
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Plays the skill drinking animation
	// ----------------------------------------------------------------------- 
	public float PlayDrink()
	{
		string drinkAnim = "drink_potion";
		// The same as PlayDisarmTrap, with Busy lasting the clip length divided by 1.5.
		ConfigureOneShotAnimation(drinkAnim);
		return Play(drinkAnim, WrapMode.Once, AnimationMediumBlendTime, 1.5f);	
	}
	
	// ----------------------------------------------------------------------- 
	// Purpose   : Plays the skill unlock door animation
	// ----------------------------------------------------------------------- 
	public float PlayUnlockDoor()
	{	
		if (CanPlayAnimations()) {	
			string unlockAnim = "picklock_mid";
			ConfigureOneShotAnimation(unlockAnim);
			return Play(unlockAnim, WrapMode.Once, AnimationMediumBlendTime, 1.0f);
		}
		return 0;
	}
	
	// ----------------------------------------------------------------------- 
	// Purpose   : Plays the skill unlock chest animation
	// ----------------------------------------------------------------------- 
	public float PlayUnlockChest()
	{		
		if (CanPlayAnimations()) {	
			string unlockAnim = "picklock_low";
			ConfigureOneShotAnimation(unlockAnim);
			return Play(unlockAnim, WrapMode.Once, AnimationMediumBlendTime, 1.0f);
		}
		return 0;
	}
	
	// ----------------------------------------------------------------------- 
	// Purpose   : Plays the skill meditate animation
	// ----------------------------------------------------------------------- 
	public float PlayMeditate()
	{			
		if (CanPlayAnimations()) {	
			action = ActionType.Cast;

			string meditateAnim = "hub_meditate";
			ConfigureOneShotAnimation(meditateAnim);
			return Play(meditateAnim, WrapMode.Once, AnimationMediumBlendTime, 1.0f);
		}
		return 0;
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Plays the taunt animation
	// ----------------------------------------------------------------------- 
	public float PlayTaunt()
	{
		if (CanPlayAnimations()) {	
			string tauntAnim = "c-taunt_Pis";
			if (myAnimation[tauntAnim] == null) {
				// use fidget5
				tauntAnim = "hub1_fidget5_Un";
			}
			ConfigureOneShotAnimation(tauntAnim);
			return Play(tauntAnim, WrapMode.Once, AnimationMediumBlendTime, 1.0f);
		}	
		return 0;
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Plays the steal animation
	// ----------------------------------------------------------------------- 
	public float PlaySteal()
	{
		if (CanPlayAnimations()) {	
			string stealAnim = "c-steal_Un";
			ConfigureOneShotAnimation(stealAnim);
			return Play(stealAnim, WrapMode.Once, AnimationMediumBlendTime, 1.0f);
		}	
		return 0;
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Plays "look" animation for billboards
	// ----------------------------------------------------------------------- 
	public float PlayLookLeft()
	{
		if (CanPlayAnimations()) {	
			string lookAnim = "c-lookleft_Un";
			ConfigureHighPriorityAnimation(lookAnim);
			action = ActionType.Look;
			return Play(lookAnim, WrapMode.Once, AnimationMediumBlendTime, 1.0f);
		}	
		return 0;
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Plays "look" animation for billboards
	// ----------------------------------------------------------------------- 
	public float PlayLookRight()
	{
		if (CanPlayAnimations()) {	
			string lookAnim = "c-lookright_Un";
			ConfigureHighPriorityAnimation(lookAnim);
			action = ActionType.Look;
			return Play(lookAnim, WrapMode.Once, AnimationMediumBlendTime, 1.0f);
		}	
		return 0;
	}

	/// <summary>
	/// Unfreezing sets the state to None, which also clears a Lock.
	/// </summary>
	public void Freeze(bool isFrozen)
	{
		if (isFrozen) {
			if (myAnimation != null) {
				myAnimation.wrapMode = WrapMode.ClampForever;
			}
			state = AnimationState.Freeze;
		} else {
			if (myAnimation != null) {
				myAnimation.wrapMode = WrapMode.Once;
			}
			state = AnimationState.None;
		}
	}

	/// <summary>
	/// Unlocking sets the state to None, which also clears a Freeze.
	/// </summary>
	public void Lock(bool isLocked)
	{
		if (isLocked) {
			state = AnimationState.Lock;
		} else {
			state = AnimationState.None;
		}
	}
	
	// ----------------------------------------------------------------------- 
	// Purpose   : Play the animation associated with this conversation animation type
	// ----------------------------------------------------------------------- 
	public float PlayConversationAnimation(ConversationAnimationType animType)
	{
		return PlayConversationAnimation(animType, false);
	}

	// ----------------------------------------------------------------------- 
	// Purpose   : Play the animation associated with this conversation animation type
	// ----------------------------------------------------------------------- 
	public float PlayConversationAnimation(ConversationAnimationType animType, bool isLooping)
	{
		if (myAnimation != null) {
			int animIndex = (int)animType;
			// Values past the end of the table play nothing and return 0.
			if (animIndex < convoAnimNames.Length) {
				String animName = convoAnimNames[animIndex]; 
				if (animIndex == 0) {
					animName = IdleAnimationName;
				}
				if (myAnimation[animName] != null) {
					// don't restart an already playing animation
					if (myAnimation.IsPlaying(animName)) {
						return 0f;
					}
					if (isLooping) {
						myAnimation[animName].layer = GetConversationAnimationLayer(animType);
						// Looping conversation clips are frozen so Update does not replace them.
						// One-shot clips become Busy for their length.
						state = AnimationState.Freeze;
						return Play(animName, WrapMode.Loop, AnimationMediumBlendTime, 1.0f);
					} else {
						myAnimation[animName].layer = GetConversationAnimationLayer(animType);
						state = AnimationState.None;
						return Play(animName, WrapMode.Once, AnimationMediumBlendTime, 1.0f);
					}
				}
			}
		}
		return 0;
	}
	
	// ----------------------------------------------------------------------- 
	// Purpose   : Return the animation layer for a conversation animation.
	// ----------------------------------------------------------------------- 
	private int GetConversationAnimationLayer(ConversationAnimationType animType)
	{
		// force idle to be lower than everything
		if (animType == ConversationAnimationType.None) {
			return 0;
		} else {
			return 1;
		}
	}
}
