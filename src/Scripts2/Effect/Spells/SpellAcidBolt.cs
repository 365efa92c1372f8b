/*
 * Fires an acid missile. CastCoroutine plays the impact sound, spawns a SpellMissile from the
 * blueprint, gives it acid damage, 8 damage dice and the spell range as maximum distance, launches
 * it at the target and waits one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpellAcidBolt : Spell
{
public GameObject spellMissileBlueprint;
public float spellRange = 20f;

// Get

public override string GetSpellName()
{
    return "Acid Bolt";
}

public override float GetSpellRange()
{
    return this.spellRange;
}

public override bool GetIsTargetRequired()
{
    return true;
}

// Cast

protected override IEnumerator CastCoroutine(Combatant caster, Combatant target)
{
    this.PlayImpactSound(caster);

    SpellMissile sphere = SpellMissile.Spawn(caster, this.spellMissileBlueprint);
    if (sphere != null)
    {
        sphere.damageType = DamageType.Acid;
        sphere.damageDice = 8;
        sphere.maxDistance = this.spellRange;
        sphere.Cast(caster, target);
    }
    yield return new WaitForSeconds(1f);
}
}
