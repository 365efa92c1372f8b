using UnityEngine; 
using System.Collections; 
public class SpellSpiderSpit : Spell
{           
    public GameObject spellMissileBlueprint;    
    public float spellRange = 35;
    
	public SpellSpiderSpit() : base()
	{
	}

    public override float GetSpellRange()
    {
        return spellRange;
    }

    public override string GetSpellName()
    {
        return "Spider Spit";
    }

    public override bool GetIsTargetRequired()
    {
        return true;
    }

    protected override IEnumerator CastCoroutine(Combatant caster, Combatant target)
    {
        // The sound should play when the sphere is about to hit (1s after this), but don't think it matters between right away and 50%.
        PlayImpactSound(caster); 
        
        // Create the spit ball
        SpellMissile sphere = SpellMissile.Spawn(caster, spellMissileBlueprint);
        if ( sphere != null )
        {
	        sphere.damageType = DamageType.Poison;
	        sphere.damageDice = 9;
            sphere.maxDistance = spellRange;
            sphere.Cast(caster, target);
        }        

        yield return new WaitForSeconds(1.0f); 
    }   
}
