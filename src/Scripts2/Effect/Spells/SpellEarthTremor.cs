/*
 * Casts a tremor around the spell object that shakes the player camera. It then damages each
 * damageable combatant on the caster's attack layer within 20 units and in the caster's sight,
 * ignoring shields. Survivors may be stunned, with odds set by the level gap between caster and
 * target. The visual effect is hidden after 1.5 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpellEarthTremor : Spell
{
// Assigned

private Damage[] damage = new Damage[1];

// Get

public override SpellType GetSpellType()
{
    return SpellType.Earth;
}

public override int GetSpellRank()
{
    return 1;
}

public override string GetSpellName()
{
    return "Tremor";
}

public override int GetSpellManaCost()
{
    return 8;
}

public override float GetCooldownTime()
{
    return 30f;
}

public override float GetSpellRange()
{
    return 20f;
}

public override int GetDamageDice()
{
    return 7;
}

public override bool GetIsDamageReducedByShields()
{
    return false;
}

// Visual Effect

protected override bool IsVisualEffectAttached()
{
    return false;
}

// Settings

protected override IEnumerator CastCoroutine(Combatant caster, Combatant nullTarget)
{
    this.ShowVisualEffect(true);

    this.PlayImpactSound(caster);
    StartCoroutine(Player.Camera1.Shake(1f, 0.05f));

    Collider[] objects = Physics.OverlapSphere(this.transform.position, this.GetSpellRange(), caster.GetAttackLayer());
    for (int i = 0; i < objects.Length; i++)
    { 
        Combatant target = objects[i].transform.root.gameObject.GetComponent(typeof(Combatant)) as Combatant;
        if (target != null && this.GetIsSpellDamagePossible(caster, target) && Geometry.IsWithinSight(caster.transform.position, target.transform.position))
        {
            this.PlayDamageAnimation(target);

            // Damage
            this.damage[0] = Rules.RollSpellDamage(caster, this, target);
            target.ApplyDamage(caster, this.damage, DeathType.Normal);

            // Checking Alive after ApplyDamage keeps a stun from being put on a target the tremor
            // just killed.
            if (target.Alive)
            {
                // Stun
                int stunDur = this.RollStun(caster, target);
                if (stunDur > 0)
                {
                    EffectStun eStun = new EffectStun(stunDur);
                    target.ApplyEffect(eStun);
                }
            }
        }
    }

    yield return new WaitForSeconds(1.5f);

    this.ShowVisualEffect(false);
}

private int RollStun(Character caster, Character target)
{
    // Adjust for difference in levels
    int adjustment = (caster.GetLevel() - target.GetLevel());

    // Range(0, 100) gives 0 to 99 and the test is inclusive. An even level gives 50, a 51 in 100
    // chance. A gap of +5 or more always stuns; -5 gives 0, a 1 in 100 chance; -6 or lower never
    // stuns.
    int rangeToBeStunned = (50 + (adjustment * 10));
    if (UnityEngine.Random.Range(0, 100) <= rangeToBeStunned)
    {
        return Rules.d2(4);
    }

    return 0;
}
}
