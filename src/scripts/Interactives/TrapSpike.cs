using UnityEngine;

//a trap of spikes that spring from the ground

public class TrapSpike : Trap
{
    protected override void Spring(Combatant victim)
    {
        victim.ApplyDamage(Owner, Damage.Array(DamageType.Piercing, Rules.d2(damageDice)), DeathType.Normal);
        victim.ShowVisualEffect(VisualEffectType.Blood, 1.0f);
    }
}
