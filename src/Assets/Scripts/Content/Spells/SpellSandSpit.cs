using UnityEngine;
using System.Collections; 
public class SpellSandSpit : Spell
{           
    public GameObject spellMissileBlueprint;    
    public float spellRange = 20;
    
    public SpellSandSpit() : base() 
    {
    }

    public override string GetSpellName()
    {
        return "Sand Spit";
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
	    caster.ActionPlayAnimation("c-atk2");
        yield return new WaitForSeconds(0.2f); // Wait until anim kicks in a bit more        

        // The sound should play when the sphere is about to hit (1s after this), but don't think it matters between right away and 50%.
        PlayImpactSound(caster); 
        
        // Create the sand ball
        SpellMissile sphere = SpellMissile.Spawn(caster, spellMissileBlueprint);
        if ( sphere != null )
        {
            sphere.damageType = DamageType.Bludgeoning;
            sphere.damageDice = 9;
            sphere.maxDistance = spellRange;
            sphere.Cast(caster, target);
        }

        yield return new WaitForSeconds(1.0f);
    }
}
