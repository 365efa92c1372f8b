/*
 * Sends a fire wave projectile out from one unit in front of the caster, along the caster's
 * facing. The wave has fixed stats: 30 damage dice, 40 units of travel and speed 5. The chosen
 * target is not passed to Cast. The reported spell range comes from the long perception range, not
 * from the wave's 40-unit travel.
 */
using System.Collections;
using UnityEngine;

public class SpellFlameWave : Spell
{
    public GameObject spellWaveBlueprint;

    public override float GetSpellRange()
    {
        return Rules.GetPerceptionRange(PerceptionRangeType.Long);
    }

    public override string GetSpellName()
    {
        return "Flame Wave";
    }

    public override bool GetIsTargetRequired()
    {
        return true;
    }

    public override SpellType GetSpellType()
    {
        return SpellType.Fire;
    }

    protected override IEnumerator CastCoroutine(Combatant caster, Combatant target)
    {
        PlayImpactSound(caster);
        Vector3 position = caster.transform.position + caster.transform.TransformDirection(Vector3.forward);
        Quaternion rotation = caster.transform.rotation;
        // Spawn may return null; then no wave is launched, but the coroutine still waits one
        // second.
        SpellProjectile wave = SpellProjectile.Spawn(spellWaveBlueprint, position, rotation);
        if (wave != null)
        {
            wave.damageType = DamageType.Fire;
            wave.damageDice = 30;
            wave.maxDistance = 40f;
            wave.speed = 5;
            wave.Cast(caster);
        }
        yield return new WaitForSeconds(1f);
    }
}
