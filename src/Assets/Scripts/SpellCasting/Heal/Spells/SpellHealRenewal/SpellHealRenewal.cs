/*
 * Heals the whole party by a flat 500 through Party.ApplyHealth. A living companion gets a heal
 * effect and shouts, and a living pet gets the effect. It then removes five harmful effect types
 * from the party. It can be cast outside combat.
 */
using System.Collections;
using UnityEngine;

public class SpellHealRenewal : Spell
{
    public override SpellType GetSpellType()
    {
        return SpellType.Heal;
    }

    public override int GetSpellRank()
    {
        return 3;
    }

    public override string GetSpellName()
    {
        return "Renewal";
    }

    public override int GetSpellManaCost()
    {
        return 27;
    }

    public override float GetCooldownTime()
    {
        return 45f;
    }

    public override bool GetIsCombatOnly()
    {
        return false;
    }

    protected override IEnumerator CastCoroutine(Combatant caster, Combatant target)
    {
        ShowVisualEffect(true);
        PlayImpactSound(caster);

        int amount = GetHealAmount(caster);
        Party.ApplyHealth(amount);

        if (Party.Companion != null && Party.Companion.Alive)
        {
            VisualEffect.ApplyToCreature(Party.Companion, ModelNodeType.Crown, VisualEffectType.ImpactHeal, 1f);
            Party.Companion.ActionShout(ShoutType.Healed);
        }
        if (Party.Pet != null && Party.Pet.Alive)
        {
            VisualEffect.ApplyToCreature(Party.Pet, ModelNodeType.Crown, VisualEffectType.ImpactHeal, 1f);
        }

        // The effects are removed after the heal and only for these five types; any other effect
        // stays.
        Party.RemoveEffect(EffectType.Poison);
        Party.RemoveEffect(EffectType.Burn);
        Party.RemoveEffect(EffectType.Curse);
        Party.RemoveEffect(EffectType.Stun);
        Party.RemoveEffect(EffectType.Petrify);

        // Called on the caster after healing and cleansing are done.
        caster.OnAttackImpactPoint();
        yield return new WaitForSeconds(1f);
        ShowVisualEffect(false);
    }

    /// <summary>
    /// A fixed 500 that ignores the caster and any spell adjustment.
    /// </summary>
    private int GetHealAmount(Combatant caster)
    {
        return 500;
    }
}
