/*
 * Frostbite blasts Cold damage into a 60° cone reaching 4 units ahead of the caster. A sphere
 * overlap finds candidate colliders on the caster's attack layer, and a polygon test on x/z keeps
 * those inside the cone. Each kept combatant that may be damaged and is within sight takes rolled
 * damage, a hit animation and an ice impact effect. The spell's effect shows during the cast and
 * hides after one second.
 */
using UnityEngine;
using System.Collections; 
public class SpellIceFrost : Spell
{   
    private const float coneAngle = 60;
    private const float coneRange = 4;
    private Damage[] damage = new Damage[1];  

	public SpellIceFrost() : base ()  
	{
	}

    public override SpellType GetSpellType()
    {
        return SpellType.Ice;
    }

    public override string GetSpellName()
    {
        return "Frostbite";
    }

    public override int GetSpellRank()
    {
        return 1;
    }

    public override int GetSpellManaCost()
    {
        return 7;
    } 

    public override float GetCooldownTime()
    {
        return 18;
    }

    public override float GetSpellRange()
    {
        return 4;
    }

    public override bool GetIsTargetRequired()
    {
        return true;
    }

    public override DamageType GetDamageType()
    {
        return DamageType.Cold;
    }

    public override int GetDamageDice() 
    {
        return 16;
    }
    
    protected override bool IsVisualEffectAttached()
    {
        return false;
    }    
    
    protected override IEnumerator CastCoroutine(Combatant caster, Combatant nullTarget)
    {
        ShowVisualEffect(true);
        PlayImpactSound(caster);
        
        Vector3[] points = Geometry.Cone(transform, coneRange, coneAngle);
        Vector3 coneCenter = transform.position + transform.TransformDirection( Vector3.forward * (coneRange / 2f) );
        // The broad-phase sphere is centred halfway along the cone, 2 units forward with radius 2,
        // so it spans from the caster to the cone's 4-unit tip.
        Collider[] objects = Physics.OverlapSphere(coneCenter, coneRange / 2f, caster.GetAttackLayer());       
        
        for (int i = 0; i < objects.Length; i++)
		{        
            if ( Geometry.IsPointInPolygon(points, objects[i].transform.position.x, objects[i].transform.position.z) )
            {
                Combatant target = (Combatant)objects[i].transform.root.gameObject.GetComponent(typeof(Combatant));                
                if ( GetIsSpellDamagePossible(caster, target) && Geometry.IsWithinSight(caster.transform.position, target.transform.position) ) 
                {
                    // The one-element damage array is overwritten for each target rather than
                    // built anew.
                    damage[0] = Rules.RollSpellDamage(caster, this, target);
                    PlayDamageAnimation(target);
                    target.ApplyDamage(caster, damage, DeathType.Normal);  
                    
                    VisualEffect.ApplyToCreature(target, ModelNodeType.Chest, VisualEffectType.ImpactIce, 2.0f);
                }
            }
        }
        
        yield return new WaitForSeconds(1.0f);
        ShowVisualEffect(false);
    }    
}
