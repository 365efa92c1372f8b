/*
 * Casts a targeted cold missile. It plays the impact sound, spawns a SpellMissile from the
 * blueprint, gives it Cold damage, 12 damage dice and a travel limit equal to spellRange, then
 * casts it at the target.
 */
using UnityEngine;
using System.Collections;
public class SpellIceBolt : Spell
{           
    public GameObject spellMissileBlueprint;    
    public float spellRange = 20;
    
    public SpellIceBolt() : base() 
    {
    }

    public override string GetSpellName()
    {
        return "Ice Bolt";
    }

    public override float GetSpellRange()
    {
        return spellRange;
    }

    public override bool GetIsTargetRequired()
    {
        return true;
    }

    protected override IEnumerator CastCoroutine(Combatant caster, Combatant target)
    {              
        // Next sound plays right when the sphere is about to hit.
        PlayImpactSound(caster); 
                
        // create the ice ball
        SpellMissile sphere = SpellMissile.Spawn(caster, spellMissileBlueprint);
        // Spawn can return null; the sound has already played by then, but no missile flies.
        if ( sphere != null )
        {
            sphere.damageType = DamageType.Cold;
            sphere.damageDice = 12;
            sphere.maxDistance = spellRange;
            sphere.Cast(caster, target);
        }                

        yield return new WaitForSeconds(1.0f); 
    }
}
