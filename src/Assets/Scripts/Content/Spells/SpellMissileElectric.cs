/*
 * On hit, may knock the target back or down, each only where Rules allows it.
 */
using UnityEngine;
public class SpellMissileElectric : SpellMissile
{   
	public SpellMissileElectric() : base ()  
	{
	}

    protected override void EventHit(Combatant caster, Combatant target)
    {
        // Range(0, 100) yields 0–99. Rolls of 0–5 (6%) try a critical-distance knockback, 6–10
        // (5%) try a knockdown with value 5, and the rest do nothing.
        int rand = Random.Range(0, 100);
        if ( rand <= 5 ) 
        {
            if ( Rules.IsKnockbackPossible(caster, target) ) 
            {            
	            target.Knockback(caster, Constants.KNOCKBACK_CRITICAL_DISTANCE);
            }
        }
        else if ( rand <= 10 )
        {                
        	if ( Rules.IsKnockdownPossible(caster, target) ) 
            {                                    
                target.Knockdown(caster, 5);
            }
        }
    }
}
