/*
 * Fires a poison missile. CastCoroutine plays the impact sound, spawns a SpellMissile from the
 * blueprint, gives it poison damage, 8 damage dice and the 60 default range as maximum distance,
 * launches it at the target and waits one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpellAlienSpit : Spell
{
public GameObject spellMissileBlueprint;
public float spellRange = 60f;

public override float GetSpellRange()
{
    return this.spellRange;
}

// Get

public override string GetSpellName()
{
    return "Alien Spit";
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
        sphere.damageType = DamageType.Poison;
        sphere.damageDice = 8;
        sphere.maxDistance = this.spellRange;
        sphere.Cast(caster, target);
    }
    yield return new WaitForSeconds(1f);
}
}
