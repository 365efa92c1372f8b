/*
 * On hit, a 26% chance (rolls 0–25 of 0–99) sets the target burning with EffectBurn(10, 1) and
 * shows a 10-second fire impact.
 */
using UnityEngine;
public class SpellMissileFire : SpellMissile
{   
	public SpellMissileFire() : base ()  
	{
	}

    protected override void EventHit(Combatant caster, Combatant target)
    {
        int rand = Random.Range(0, 100);
        if (rand <= 25)
        {
            VisualEffect.ApplyToCreature(target, ModelNodeType.Chest, VisualEffectType.ImpactFire, 10.0f);
            target.ApplyEffect((Effect)new EffectBurn(10, 1));
        }
    }
}
