/*
 * Base for combat behaviours whose defaults decline to act, keep the current combat mode, and
 * reach to weapon range or 1.75 when unarmed. Subclasses use CanCastHealSpell to gate a timed
 * self-heal and CastHealSpell to run it. The heal count is kept on this component across casts.
 */
using UnityEngine;
using System.Collections;

using AC.AI;

public abstract class CombatAI : MonoBehaviour {

	/// <summary>
	/// Counts heals that landed. It rises only when the caster is still alive after the cast wait,
	/// and nothing in this class resets it.
	/// </summary>
	private int numHealingSpellsUsed;

	public virtual bool CheckInvoke(Combatant self, Combatant target) {
		return false;
	}

	public bool IsTargetInRange(Combatant self, Combatant target) {
		if (target != null) {
			return Geometry.IsWithinDistance(self.transform.position, target.transform.position, GetMaximumAttackRange(self));
		} else {
			return false;
		}
	}

	public virtual IEnumerator AttackTarget(Combatant self, Combatant target) {
		yield break;
	}

	protected virtual float GetMaximumAttackRange(Combatant self) {
		if (self.IsHoldingWeapon()) {
			return self.Weapon.GetWeaponRange();
		} else {
			return 1.75f;
		}
	}

	public virtual CombatModeType SelectCombatMode(Combatant self, CombatModeType currentMode) {
		return currentMode;
	}
	
	/// <summary>
	/// Allows a heal only at or below half health and under the cap. With max 100, health 50 passes
	/// and 51 fails; integer division makes a max of 101 use 50.
	/// </summary>
	protected bool CanCastHealSpell(Combatant self, int maxUses) {
		if (self.GetHealthPoints() > self.GetMaxHealthPoints() / 2)
			return false;
		return numHealingSpellsUsed < maxUses;
	}
	
	/// <summary>
	/// Plays either the default or the named cast animation to get the cast time. It waits that
	/// long, then heals half of max health if the caster is still alive.
	/// </summary>
	protected IEnumerator CastHealSpell(Combatant self, string animationName = null) {
		float castingTime = 0f;
		if (animationName == null) {
			castingTime = self.Animations.PlayCastSpell();
		} else {
			castingTime = self.ActionPlayAnimation(animationName);
		}
		GameObject vfx = VisualEffect.ApplyToCreature(self, ModelNodeType.Feet, VisualEffectType.ConjureHeal);
		if (vfx != null) {
			vfx.transform.localPosition = new Vector3(0, 1.25f, 0.75f);
			// Runs on its own so the glow stops when casting ends and is destroyed half a second
			// later.
			StartCoroutine(StopCastAnimation(vfx, castingTime));
		}
		
		// Perform effect
		yield return new WaitForSeconds(castingTime);
		if (self.Alive) {
			numHealingSpellsUsed++;
			int amount = self.GetMaxHealthPoints() / 2;
			self.ApplyHealth(amount);
			VisualEffect.ApplyToCreature(self, ModelNodeType.Crown, VisualEffectType.PotionHeal, 0.33f);
		}
	}
	
	private IEnumerator StopCastAnimation(GameObject vfx, float duration) {
		yield return new WaitForSeconds(duration);
		VisualEffect.Stop(vfx);
		yield return new WaitForSeconds(0.5f);
		GameObject.Destroy(vfx);
	}
}
