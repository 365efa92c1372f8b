/*
 * Launches a missile prefab from the caster at the chosen target. The number of damage dice grows
 * with the caster's level, and the same count drives the damage text shown for the spell.
 */
using System.Collections;
using UnityEngine;

public class SpellFireBolt : Spell
{
    public GameObject spellMissileBlueprint;
    public float spellRange = 20f;

    public override float GetSpellRange()
    {
        return this.spellRange;
    }

    public override bool GetIsTargetRequired()
    {
        return true;
    }

    public override string GetSpellName()
    {
        return "Fire Bolt";
    }

    public override SpellType GetSpellType()
    {
        return SpellType.Fire;
    }

    protected override IEnumerator CastCoroutine(Combatant caster, Combatant target)
    {
        PlayImpactSound(caster);
        // Spawn may return null; then nothing is launched, but the coroutine still waits one
        // second.
        SpellMissile sphere = SpellMissile.Spawn(caster, spellMissileBlueprint);
        if (sphere != null)
        {
            sphere.damageType = DamageType.Fire;
            sphere.damageDice = GetDamageDice(caster);
            sphere.maxDistance = spellRange;
            sphere.Cast(caster, target);
        }
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Level below 4 gives 5 dice, 4–6 gives 6, and 7 or more gives 7.
    /// </summary>
    private int GetDamageDice(Combatant caster)
    {
        if (caster.level < 4)
        {
            return 5;
        }
        if (caster.level < 7)
        {
            return 6;
        }
        return 7;
    }
    
    /// <summary>
    /// Low is one per die and high two per die; e.g. a level 5 caster has 6 dice and shows "6-12".
    /// </summary>
    public override string GetDamageDescription(Combatant caster)
    {
        int ndice = GetDamageDice(caster);
        int low = ndice * 1;
        int high = ndice * 2;
        return low + "-" + high;
    }
}
