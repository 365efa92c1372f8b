/*
 * On hit, an 11% chance (rolls 0–10 of 0–99) stuns the target for a duration from Rules.d2(2).
 */
using UnityEngine;
public class SpellMissileSand : SpellMissile
{         
	public SpellMissileSand() : base ()  
	{
	}

    protected override void EventHit(Combatant caster, Combatant target)
    {
        int rand = Random.Range(0, 100);
        if ( rand <= 10 ) // stun                        
        { 
            int stunDur = Rules.d2(2);
            EffectStun eStun = new EffectStun(stunDur);
            target.ApplyEffect((Effect)eStun); 
        }
    }
}
