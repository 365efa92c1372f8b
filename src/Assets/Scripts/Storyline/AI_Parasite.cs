using UnityEngine;
using System.Collections;

/// <summary>
/// Quest specific AI behavior.
/// </summary>
public class AI_Parasite : CombatAI
{
	/// <summary>
	/// Type of attack.
	/// </summary>
	private enum AiAttackType
	{
		Spit,
		Thrash,
		Grab
	}

	/// <summary>
	/// Reference to the spit spell asset.
	/// </summary>
	public Spell spellRef;

	public AudioClip spitSound;
	public AudioClip thrashSound;
	public AudioClip grabSound;

	/// <summary>
	/// Whether the tentacle is in use.
	/// </summary>
	private bool tentacleBusy;
	
	/// <summary>
	/// Selected attack.
	/// </summary>
	private AiAttackType selectedAttack;
		
	/// <summary>
	/// This one-element array is reused and overwritten before every ApplyDamage call.
	/// </summary>
	private Damage[] damage = new Damage[1];

	private Vector3 targetOriginalPosition;

	private Quaternion targetOriginalRotation;

	private Transform tentacle;
	
	/// <summary>
	/// Returns whether the tentacle is being used in an attack.
	/// </summary>
	public bool Grabbing
	{
		// This stays true from the start of Grab until after its final action delay, not just
		// while the target is held.
		get { return tentacleBusy; }
	}
		
	private void Awake()
	{
		// This depends on the rig keeping this exact bone name.
		tentacle = Geometry.GetChild(this.transform, "Bip001 FrontL03");
		tentacleBusy = false;
	}

	/// <summary>
	/// Gets the maximum attack range.
	/// </summary>
	/// <returns>Maximum attack range.</returns>
	protected override float GetMaximumAttackRange(Combatant self)
	{
		// The spell range is the maximum, so the parasite only needs to get within spit range to
		// attack.
		return spellRef.GetSpellRange();
	}
	
	/// <summary>
	/// Called before the attack to determine whether the attack should be performed.
	/// </summary>
	/// <param name="self">Combatant using this AI.</param>
	/// <param name="target">Combatant being attacked.</param>
	/// <returns>True to invoke attacking.</returns>
	public override bool CheckInvoke(Combatant self, Combatant target)
	{
		// determine if ranged attack can be made, otherwise go for the thrash or grab attack if possible
		float myAttackRange = self.Weapon != null ? self.Weapon.GetWeaponRange() : 0f;
		// Spit is chosen only when the target is outside the parasite's own weapon range, and with
		// no weapon that range is 0. Spit outranks thrash, and thrash outranks grab.
		bool canSpit = Geometry.IsWithinDistance(self.transform.position, target.transform.position, myAttackRange) == false;
		// Thrash unlocks at one third of max health or below, e.g. a max of 90 allows it at 30 or
		// less.
		bool canThrash = self.GetHealthPoints() <= (self.GetMaxHealthPoints() / 3);
		// Grabbing needs a free tentacle and a living target that is already stunned.
		bool canGrab = CanGrabTarget(target);
		
		if (canSpit)
		{
			selectedAttack = AiAttackType.Spit;
			return true;
		}
		else
		if (canThrash)
		{
			selectedAttack = AiAttackType.Thrash;
			return true;
		}
		else
		if (canGrab)
		{
			selectedAttack = AiAttackType.Grab;
			return true;
		}
		
		return false;
	}

    /// <summary>
    /// Attack function.
    /// </summary>
    /// <param name="self">Combatant using this AI.</param>
    /// <param name="target">Combatant being attacked.</param>
    public override IEnumerator AttackTarget(Combatant self, Combatant target)
    {
		// If CheckInvoke has not run, selectedAttack keeps its default of Spit, the first enum
		// member.
		if (selectedAttack == AiAttackType.Spit)
		{ yield return StartCoroutine(Spit(self, target)); }
		else
		if (selectedAttack == AiAttackType.Thrash)
		{ yield return StartCoroutine(Thrash(self)); }
		else
		if (selectedAttack == AiAttackType.Grab)
		{ yield return StartCoroutine(Grab(self, target)); }
    }
	
    /// <summary>
    /// Play hit animation and spit out poisonous spit!
    /// </summary>
    private IEnumerator Spit(Combatant self, Combatant target)
    {
		float castingTime = self.ActionPlayAnimation("c-atk3");
		self.ActionPlaySound(spitSound);

		float currTime = 0.0f;
		while (currTime < castingTime)
		{
			currTime += Time.deltaTime;
			// Spit keeps facing the target for the whole cast time and skips turning if the target
			// is gone.
			if (target != null)
			{ self.RotateTowards(target.transform.position); }
			
			yield return new WaitForEndOfFrame();
		}
		
		// The spell is cast only after the casting animation time has passed.
		yield return StartCoroutine(spellRef.Cast(self, target));
    }

	/// <summary>
    /// Play thrash animation, if hit, then knockdown!
    /// </summary>
    private IEnumerator Thrash(Combatant self)
    {		
		// play attack animation and wait for it start impacting the ground.
		float animationDur = self.ActionPlayAnimation("c-atk5");
		self.ActionPlaySound(thrashSound);
		// Impact lands 0.5 s into the animation, and the camera shakes for the rest of it.
		float impactTime = 0.5f;
		yield return new WaitForSeconds(impactTime);

		////////////////////////
		// IMPACT OCCURS HERE //
		////////////////////////

		// shake camera for a duration within the remainder of the animation
		StartCoroutine(Player.Camera1.Shake(animationDur - impactTime, 0.1f));

		// find characters within a 10m radius around the parasite.
		Collider[] hitColliders = Physics.OverlapSphere(this.transform.position, 10, self.GetAttackLayer());
		int size = hitColliders.Length;
		for (int i = 0; i < size; ++i)
		{
			// The Combatant is looked up on the collider's root object, so colliders on child
			// bones still resolve to their character.
			Combatant target = ((hitColliders[i].transform.root).gameObject.GetComponent(typeof(Combatant)) as Combatant);
			if (target != null)
			{
				// valid targets in sight can be hurt. accuracy not checked.
				if (Rules.IsDamagePossible(self, target) && Geometry.IsWithinSight(self.transform.position, target.transform.position))
				{
					// assign heavy bludgeoning damage to target if hit. no roll for accuracy is made.
					target.Animations.PlayDamage();
					damage[0] = new Damage(DamageType.Bludgeoning, Rules.d2(12));
					target.ApplyDamage(self, damage, DeathType.Normal);
					
					// knockdown
					target.Knockdown(self, 3);
				}
			}
		}

		// wait for animation to end
		yield return new WaitForSeconds(animationDur);

		// battlecry!
		animationDur = self.Animations.PlayBattlecry();

		// wait for battlecry to end
		yield return new WaitForSeconds(animationDur);
		
		// action delay for the next attack
		yield return new WaitForSeconds(1.0f);
    }
	
	/// <summary>
    /// 1) Play grab animation. If hit, then hold the character in front of the tentacle.
    /// 2) Play hold animation where the parasite stuggles with character.
    /// 3) Play tentacle monster grab animation (bite, tear, etc.)
    /// 4) If still alive, knockdown!
    /// </summary>
    private IEnumerator Grab(Combatant attacker, Combatant target)
	{
		// stun the target so they don't get up
		target.ApplyEffect(new EffectStun(10));
		
		// lock tentacle
		tentacleBusy = true;
		
		// play attack animation and wait for it to be near grabbing the target
		float animationDur = attacker.ActionPlayAnimation("c-pickup1");
		attacker.ActionPlaySound(grabSound);
		float impactTime = 0.7f;
		yield return new WaitForSeconds(impactTime);
		
		////////////////////////
		// IMPACT OCCURS HERE //
		////////////////////////
		
		// grab target
		GrabTentacle(target, true);

		// This waits out the rest of the grab animation, so the total wait equals its duration.
		yield return new WaitForSeconds(animationDur - impactTime);

		// struggling in the tentacle.
		animationDur = attacker.ActionPlayAnimation("c-hub2");
		yield return new WaitForSeconds(animationDur);
		
		// attack target
		animationDur = attacker.ActionPlayAnimation("c-atk4");
		impactTime = 0.7f;
		yield return new WaitForSeconds(impactTime);
		
		////////////////////////
		// IMPACT OCCURS HERE //
		////////////////////////
		
		GrabTentacle(target, false);
		
		// shake camera
		StartCoroutine(Player.Camera1.Shake(0.5f, 0.1f));
		
		// apply damage, roll not required for hitting because the target is held
		damage[0] = new Damage(DamageType.Bludgeoning, Rules.d2(16));
		target.ApplyDamage(attacker, damage, DeathType.Normal);
		
		// release stun
		target.RemoveEffect(EffectType.Stun);
		
		// knockdown character if still alive, otherwise it is dead
		if (target.Alive)
		{ target.Knockdown(attacker, 1); }
		else
		{ target.Animations.PlayDeath(attacker); }
		
		// This waits out the remainder of the bite animation after the impact.
		yield return new WaitForSeconds(animationDur - impactTime);
		
		GrabTentacle(target, false);

		// play battlecry animation and wait for the animation to end.
		animationDur = attacker.Animations.PlayBattlecry();
		yield return new WaitForSeconds(animationDur);

		// action delay for the next attack
		yield return new WaitForSeconds(1.0f);
		
		// allow tentacle to be used again
		tentacleBusy = false;
	}
	
	/// <summary>
	/// Grab hold of the target.
	/// </summary>
	private void GrabTentacle(Combatant target, bool isGrabbed)
	{
		if (isGrabbed)
		{
			// save world position
			targetOriginalPosition = target.transform.position;
			targetOriginalRotation = target.transform.rotation;
			
			// move actors into position (listed in order)
			target.transform.parent = tentacle;
			target.transform.localPosition = new Vector3(-0.25f, 0.75f, 0.25f);
			
			target.Animations.PlayWriggle();
			target.Animations.Lock(true);
			target.ShowShadow(false);
		}
		else
		{
			// restore hierarchy and world position
			target.transform.parent = null;
			target.transform.position = targetOriginalPosition;
			target.transform.rotation = targetOriginalRotation;

			target.Animations.Lock(false);
			// Dead targets keep their shadow hidden.
			if (target.Alive)
			{
				target.ShowShadow(true);
			}
		}
	}
	
	/// <summary>
	/// Check if the tentacle is available and the target is stunned and alive.
	/// </summary>
	/// <returns><c>true</c>, if the target can be grabbed, <c>false</c> otherwise.</returns>
	/// <param name="target">Target.</param>
	private bool CanGrabTarget(Combatant target)
	{
		// tentacle is busy, can't use it
		if (tentacleBusy)
		{ return false; }
		
		// dead targets can't be grabbed
		if (!target.Alive)
		{ return false; }
		
		// live targets must be stunned (i.e. the Parasite passed a save against being stunned)
		if (!target.GetHasEffect(EffectType.Stun))
		{ return false; }
		
		return true;
	}
}
