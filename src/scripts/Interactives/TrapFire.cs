using UnityEngine;

//a trap that bursts into flame and sets its victim burning

public class TrapFire : Trap
{
    public int burnDuration = 3;

    protected override void Spring(Combatant victim)
    {
        victim.ApplyDamage(Owner, Damage.Array(DamageType.Fire, Rules.d2(damageDice)), DeathType.Incinerate);
        victim.ApplyEffect(new EffectBurn(burnDuration, damageDice / 2));
        victim.ShowVisualEffect(VisualEffectType.ImpactFire, 1.0f);
    }
}
