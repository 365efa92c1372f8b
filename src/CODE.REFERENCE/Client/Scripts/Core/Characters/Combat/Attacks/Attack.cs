/*
 * Base behaviour for special attacks. Use plays the swing sound when the attacker has an audio
 * source, runs the subclass's AttackCoroutine to completion, then reloads the weapon if needed.
 * Subclasses override AttackCoroutine and the hit and block coroutines and build on the protected
 * helpers for animation, leaping, facing, the impact effect and damage rolls. Resolve signals the
 * impact point and starts the hit or block coroutine for a decided result.
 */
using System.Collections;
using UnityEngine;

public abstract class Attack:MonoBehaviour {
	
	public Texture icon;
	public GameObject impactVfx;
	public AudioClip swingSfx;
	public AudioClip impactSfx;
		
	protected Attack() {			
	}	
	
	public virtual float GetCooldownTime() {
		return 30f;
	}
	
	public virtual AttackType GetAttackType() {
		return AttackType.None;	
	}
	
	public virtual int GetAttackRank() {
		return 0;
	}
	
	public virtual string GetAttackName() {
		return null;
	}
	
	public virtual float GetRange(Combatant attacker) {
		return attacker.GetAttackRange();
	}	
	
	/// <summary>
	/// All four checks must pass: alive, in combat, holding a weapon, and that weapon allowing
	/// special attacks.
	/// </summary>
	public virtual bool IsAttackAllowed(Combatant attacker) {
		if (! attacker.Alive) {
			return false;
		}
		if (! attacker.Combat) {
			return false;
		}		
		if (! attacker.IsHoldingWeapon()) {
			return false;
		}
		if (! attacker.Weapon.GetAllowsSpecialAttacks()) {
			return false;
		}
				
		return true;
	}
	
	public virtual bool IsTargetRequired() {
		return true;
	}
	
	/// <summary>
	/// Other results, such as Miss or Dodge, start no coroutine but still trigger
	/// OnAttackImpactPoint.
	/// </summary>
	public virtual void Resolve(Combatant attacker, AttackInfoType attackInfo, Combatant target) {
		attacker.OnAttackImpactPoint();		
		if (attackInfo.result == AttackResultType.Hit) {
			StartCoroutine(AttackHitCoroutine(attacker, attackInfo, target));
		} else if (attackInfo.result == AttackResultType.Block) {
			StartCoroutine(AttackBlockCoroutine(attacker, attackInfo, target));
		}								
	}
	
	/// <summary>
	/// Looked up before the attack so Reload receives it; stays null when the attacker has no
	/// weapon model.
	/// </summary>
	public IEnumerator Use(Combatant attacker, Combatant target) {
		WeaponModel model = null;
		Transform weaponModel = attacker.GetModel(ModelItemType.Weapon);
		if (weaponModel != null) {
			model = weaponModel.GetComponent(typeof(WeaponModel)) as WeaponModel;
		}
		if (attacker.audio != null) {
			attacker.ActionPlaySound(swingSfx);
		}		
		yield return StartCoroutine(AttackCoroutine(attacker, target));
		
		if (attacker.Weapon.GetIsReloadRequired()) {
			yield return StartCoroutine(attacker.Weapon.Reload(attacker, model));
		}
	}
	
	// Override for custom impact effects
	protected virtual IEnumerator AttackHitCoroutine(Combatant attacker, AttackInfoType info, Combatant target) {	
		yield return null;
	}
	
	protected virtual IEnumerator AttackBlockCoroutine(Combatant attacker, AttackInfoType info, Combatant target) {
		yield return null;
	}
			
	protected virtual IEnumerator AttackCoroutine(Combatant attacker, Combatant target) {
		yield return null;
	}
	
	/// <summary>
	/// Temporarily sets number to 1 and chain to the given value for the Animate and contact-time
	/// calls, then restores both so the caller's attackInfo is left as it was.
	/// </summary>
	protected float PlayAttackAnimation(Combatant attacker, AttackInfoType attackInfo, Combatant target, int chain) {
		int number = attackInfo.number;
		int chainOrig = attackInfo.chain;
		attackInfo.number = 1;									
		attackInfo.chain = chain;
		float timeInSeconds = attacker.Weapon.Animate(attacker, target, attackInfo);
		float contactTimeInSeconds = attacker.Weapon.GetAnimationContactTime(attackInfo);
		ShowWeaponTrail(attacker, target, contactTimeInSeconds);					
		attackInfo.number = number;
		attackInfo.chain = chainOrig;
		return timeInSeconds;
	}
	
	protected void Leap(Combatant attacker, AttackInfoType attackInfo, Combatant target, float duration) {
		// Acts only on a non-miss flagged as a leap; the push stops 0.75 short, e.g. distance 3
		// moves 2.25 over duration.
		if (attackInfo.result != AttackResultType.Miss && attackInfo.isLeap) {
			ShoutAttack(attacker);			
			attacker.Movement.AddForce(Vector3.forward, attackInfo.distance - 0.75f, duration);
		}	
	}
	
	protected void ShoutAttack(Combatant attacker) {
		// Shout
		if (attacker.soundSet != null) {
			attacker.ActionPlaySound(attacker.soundSet.GetAttackSound());									
		}	
	}
	
	/* If target is dead we may be attacking a corpse during attack animation */
	protected IEnumerator TrackTarget(Combatant attacker, Combatant target, float duration) {
		// Turns the attacker toward the target every frame for duration seconds, replacing the
		// look point's height with this object's y; once the target is destroyed it stops turning
		// but still waits out the time.
		if (target != null) {
			Transform targetTransform = target.transform;
			float endTime = Time.time + duration;
			while (Time.time < endTime) {
				if (target != null) {
					Vector3 facingPoint = targetTransform.position;
					facingPoint.y = this.transform.position.y;
		        	attacker.transform.LookAt(facingPoint);		 
				}				
				yield return new WaitForEndOfFrame();		
			}			
		}
	}
		
	/// <summary>
	/// Showing moves the effect to the target's chest node and hiding moves it back under this
	/// attack; with no target it is only toggled where it is.
	/// </summary>
	protected void ShowVisualEffect(Combatant attacker, Combatant target, bool isVisible) {
		if (impactVfx != null) {			
			if (isVisible) {
				if (target != null) {
					impactVfx.transform.parent = target.GetModelNode(ModelNodeType.Chest);
					impactVfx.transform.localPosition = Vector3.zero;
				}
				impactVfx.SetActive(true);
			} else {
				if (target != null) {
					impactVfx.transform.parent = this.transform;
					impactVfx.transform.localPosition = Vector3.zero;
				}
				impactVfx.SetActive(false);
			}
		}	
	}
	
	protected void ShowWeaponTrail(Combatant attacker, Combatant target, float duration) {
		WeaponModel model = null;
		Transform weaponModel = attacker.GetModel(ModelItemType.Weapon);
		if (weaponModel != null) {
			model = weaponModel.GetComponent(typeof(WeaponModel)) as WeaponModel;
		}		
		if (model != null) {
			model.Animate(attacker, target, duration);
		}
	}
	
	/// <summary>
	/// Damage rating plus Rules.d2 of the weapon's damageDice.
	/// </summary>
	protected int RollBaseWeaponDamage(Combatant attacker) {
		int damageAmount = attacker.GetDamageRating() + Rules.d2(attacker.Weapon.damageDice);
		return damageAmount;
	}
}
