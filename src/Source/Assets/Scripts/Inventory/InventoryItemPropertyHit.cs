using UnityEngine;

/// <summary>
/// A weapon property that acts on whatever the weapon strikes: it poisons the target
/// </summary>
public class InventoryItemPropertyHit : InventoryItemProperty
{
    public int              damageDice = 1;
    public int              duration = 10;

    /// <summary>
    /// Called when a blow of the weapon lands on a living target
    /// </summary>
    public virtual void OnHit(Combatant attacker, AttackInfoType attackInfo, Combatant target)
    {
        int poisonDuration = duration - Rules.GetPoisonDurationModifier(target);
        if (poisonDuration > 0)
        {
            target.ApplyEffect(new EffectPoison(poisonDuration, damageDice));
        }
    }
}
