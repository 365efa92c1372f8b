/*
 * Rank one shield spell, costing 8 mana with a 30 second cooldown, castable outside combat. It
 * fades the light in, gives the caster an arcane shield effect of level 1 adjusted by the caster's
 * shield adjustment, plays the impact sound and fades the light out one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpellArcaneShield : Spell
{
// Get

public override SpellType GetSpellType()
{
    return SpellType.Shield;
}

public override int GetSpellRank()
{
    return 1;
}

public override string GetSpellName()
{
    return "Arcane Shield";
}

public override int GetSpellManaCost()
{
    return 8;
}

public override float GetCooldownTime()
{
    return 30f;
}

public override bool GetIsCombatOnly()
{
    return false;
}

// Cast

protected override IEnumerator CastCoroutine(Combatant caster, Combatant target)
{
    this.ShowLightEffect(true);

    // Buff defense
    EffectArcaneShield effect = new EffectArcaneShield(60, 1, caster.GetSpellAdjustment(SpellType.Shield));
    caster.ApplyEffect(effect);

    this.PlayImpactSound(caster);

    yield return new WaitForSeconds(1f);

    this.ShowLightEffect(false);
}
}
