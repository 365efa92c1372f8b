/*
 * A howl that stuns nearby enemies after a delay and deals no damage. It shows the horn child and
 * plays the sound through the HUD. After 4 seconds it gathers combatants on the caster's attack
 * layer within 40 units of the spell object. It stuns every one that can be damaged, with no
 * line-of-sight check. A plot flag can turn the stun off entirely.
 */
using System.Collections;
using UnityEngine;

public class SpellHowl : Spell
{
    public override SpellType GetSpellType()
    {
        return SpellType.Earth;
    }

    public override string GetSpellName()
    {
        return "Howl";
    }

    public override float GetSpellRange()
    {
        return 40f;
    }

    protected override IEnumerator CastCoroutine(Combatant caster, Combatant nullTarget)
    {
        ShowVisualEffect(true);
        Player.HUD.PlaySound(sound);
        // The overlap is taken after this wait, so positions at the end of the howl count, not
        // those at cast time.
        yield return new WaitForSeconds(4f);

        Collider[] objects = Physics.OverlapSphere(transform.position, GetSpellRange(), caster.GetAttackLayer());
        for (int i = 0; i < objects.Length; i++)
        {
            Combatant target = objects[i].transform.root.gameObject.GetComponent(typeof(Combatant)) as Combatant;
            if (target != null && GetIsSpellDamagePossible(caster, target))
            {
                int stunDur = RollStun(caster, target);
                // The damage animation plays only when a stun is applied.
                if (stunDur > 0)
                {
                    PlayDamageAnimation(target);
                    EffectStun eStun = new EffectStun(stunDur);
                    target.ApplyEffect(eStun);
                }
            }
        }

        yield return new WaitForSeconds(1f);
        ShowVisualEffect(false);
    }

    /// <summary>
    /// Ignores the casters' levels: 5 unless the plot flag "MQ205_Head"/"Clay" is nonzero, in which
    /// case it returns 0 and nobody is stunned.
    /// </summary>
    private int RollStun(Character caster, Character target)
    {
        if (PlotTable.GetPlotFlag("MQ205_Head", "Clay") != 0)
        {
            return 0;
        }
        return 5;
    }

    protected override void ShowVisualEffect(bool show)
    {
        base.ShowVisualEffect(show);

        // The first child is treated as the horn and shown or hidden with the base effect.
        Transform hornTransform = transform.GetChild(0);
        if (hornTransform)  
        {
            hornTransform.gameObject.SetActive(show);
        }
    }
}
