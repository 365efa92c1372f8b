/*
 * Heals the whole party by an amount scaled by the caster's Heal adjustment, applied through
 * Party.ApplyHealth. A living companion gets a heal effect and shouts, and a living pet gets the
 * effect as well. It can be cast outside combat.
 */
using System.Collections;
using UnityEngine;

public class SpellHeal : Spell
{
    public override SpellType GetSpellType()
    {
        return SpellType.Heal;
    }

    public override int GetSpellRank()
    {
        return 1;
    }

    public override string GetSpellName()
    {
        return "Heal";
    }

    public override int GetSpellManaCost()
    {
        return 9;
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

        // Companion and pet are checked for null and life separately, so either may be missing.
        if (Party.Companion != null && Party.Companion.Alive)
        {
            VisualEffect.ApplyToCreature(Party.Companion, ModelNodeType.Crown, VisualEffectType.ImpactHeal, 1f);
            Party.Companion.ActionShout(ShoutType.Healed);
        }
        if (Party.Pet != null && Party.Pet.Alive)
        {
            VisualEffect.ApplyToCreature(Party.Pet, ModelNodeType.Crown, VisualEffectType.ImpactHeal, 1f);
        }

        // Called on the caster only after the party has been healed.
        caster.OnAttackImpactPoint();
        yield return new WaitForSeconds(1f);
        ShowVisualEffect(false);
    }

    private int GetHealAmount(Combatant caster)
    {
        // Integer maths: 15 plus adjustment percent of 15, truncated; e.g. an adjustment of 20
        // gives 15 + 300/100 = 18, and 10 gives 15 + 150/100 = 16.
        int amount = 15 + ((15 * caster.GetSpellAdjustment(SpellType.Heal)) / 100);
        return amount;
    }
}
