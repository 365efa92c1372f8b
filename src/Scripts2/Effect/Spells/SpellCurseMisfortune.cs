/*
 * Casts a single-target curse. If the caster can damage the target, it applies a level 1 curse, or
 * level 2 with a positive curse adjustment, lasting 30 plus the caster's level minus the target's.
 * The impact sound plays even when no curse lands.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpellCurseMisfortune : Spell
{
// Get

public override SpellType GetSpellType()
{
    return SpellType.Curse;
}

public override int GetSpellRank()
{
    return 1;
}

public override string GetSpellName()
{
    return "Misfortune";
}

public override int GetSpellManaCost()
{
    return 10;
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
    return true;
}

// Visual Effects

protected override bool IsVisualEffectAttached()
{
    return false;
}

// Settings

protected override IEnumerator CastCoroutine(Combatant caster, Combatant target)
{
    this.ShowVisualEffect(true);

    this.PlayImpactSound(caster);
    if (Rules.IsDamagePossible(caster, target))
    {
        int duration = this.GetDuration(caster, target);
        // Example: a level 5 caster against a level 8 target gives a duration of 27; a gap of 30
        // or more levels in the target's favour gives no curse.
        if (duration > 0)
        {
            // On Effect
            VisualEffect.ApplyToCreature(target, ModelNodeType.Chest, VisualEffectType.ImpactCurse, 1f);

            int curseLevel = this.GetCurseLevel(caster);

            // On Enemy
            EffectCurse effect = new EffectCurse(duration, curseLevel);
            target.ApplyEffect(effect);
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
    if (caster.GetSpellAdjustment(SpellType.Curse) > 0)
        return 2;
    
    // Default
    return 1;
}
}
