/*
 * Puts a front shield effect of level 1 on the caster itself and plays the impact sound. It
 * ignores the target and does not wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpellDarkShield : Spell
{
// Get

public override string GetSpellName()
{
    return "Dark Shield";
}

// Cast

protected override IEnumerator CastCoroutine(Combatant caster, Combatant nullTarget)
{
    // Shield
    EffectFrontShield effect = new EffectFrontShield(6000, 1);
    caster.ApplyEffect(effect);

    this.PlayImpactSound(caster);

    yield return null;
}
}
