using UnityEngine;
public class SpellProjectileWave : SpellProjectile
{
	public SpellProjectileWave() : base ()  
	{
	}

    protected override void EventHit(Combatant target)
    {
        if (damageType == DamageType.Fire)
        {
            VisualEffect.ApplyToCreature(target, ModelNodeType.Chest, VisualEffectType.ImpactFire, 1.5f);
        }        
                  
        // Some sounds, like melee impacts, could only be heard if the player was hit, matching in-game behaviour.                 
	    if (target is Player)
	    {               
	        Player.Character.ActionPlaySound(impactSFX);
	    }      
    }
}
