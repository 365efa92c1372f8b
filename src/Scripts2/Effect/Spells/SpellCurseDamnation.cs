/*
 * Casts an area curse centred on the spell object. It targets combatants on the caster's attack
 * layer within range that the caster can damage and see. Each one gets a curse effect unless the
 * level gap leaves no positive duration. The visual effect stays on for one second after the
 * curses are applied, then is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpellCurseDamnation : Spell
{
// Get

public override SpellType GetSpellType()
{
    return SpellType.Curse;
}

public override int GetSpellRank()
{
    return 3;
}

public override string GetSpellName()
{
    return "Damnation";
}

public override int GetSpellManaCost()
{
    return 30;
}

public override float GetCooldownTime()
{
    return 30f;
}

public override float GetSpellRange()
{
    return 20f;
}

public override bool GetIsTargetRequired()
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

    Collider[] objects = Physics.OverlapSphere(this.transform.position, this.GetSpellRange(), caster.GetAttackLayer());
    for (int i = 0; i < objects.Length; i++)
    { 
        // Looks up the Combatant on the collider's root object, so hits on child colliders count
        // for their owner; colliders without one are skipped by the null check.
        Combatant target = objects[i].transform.root.gameObject.GetComponent(typeof(Combatant)) as Combatant;
        if (target != null && Rules.IsDamagePossible(caster, target) && Geometry.IsWithinSight(caster.transform.position, target.transform.position))
        {
            // Example: a level 10 caster on a level 14 target gives 30 + (10 - 14) = 26; a target
            // 30 or more levels above the caster gets nothing.
            int duration = this.GetDuration(caster, target);
            if (duration > 0)
            {
                int curseLevel = this.GetCurseLevel(caster);

                // On Effect
                VisualEffect.ApplyToCreature(target, ModelNodeType.Chest, VisualEffectType.ImpactCurse, 1f);

                // On Enemy
                EffectCurse effect = new EffectCurse(duration, curseLevel);
                target.ApplyEffect(effect);
            }
        }
    }

    yield return new WaitForSeconds(1f);

    this.ShowVisualEffect(false);
}

private int GetDuration(Character caster, Character target)
{
    int adjustment = caster.GetLevel() - target.GetLevel();
    return 30 + adjustment;
}

private int GetCurseLevel(Combatant caster)
{
    // Any positive curse adjustment on the caster raises the curse from level 3 to 4.
    if (caster.GetSpellAdjustment(SpellType.Curse) > 0)
        return 4;
    
    // Default
    return 3;
}
}
