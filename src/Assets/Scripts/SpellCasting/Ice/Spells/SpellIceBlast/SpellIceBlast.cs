/*
 * Blasts a cone of cold in front of the spell object that damages, and may freeze, each enemy
 * inside. The cone is 8 long with an angle of 60. An overlap sphere of radius 4, centred halfway
 * along the cone, gathers candidates. An XZ polygon test against the cone keeps only those inside.
 * Targets must pass Rules.IsDamagePossible and line of sight. A separate level-based roll decides
 * the freeze.
 */
using System.Collections;
using UnityEngine;

public class SpellIceBlast : Spell
{
    private const float coneAngle = 60;
    private const float coneRange = 8;
    public AudioClip frozenSound;
    /// <summary>
    /// One-slot buffer handed to ApplyDamage; slot 0 is refilled for each target.
    /// </summary>
    private Damage[] damage = new Damage[1];

    public override SpellType GetSpellType()
    {
        return SpellType.Ice;
    }

    public override int GetSpellRank()
    {
        return 2;
    }

    public override string GetSpellName()
    {
        return "Ice Blast";
    }

    public override int GetSpellManaCost()
    {
        return 14;
    }

    public override float GetCooldownTime()
    {
        return 18f;
    }

    public override float GetSpellRange()
    {
        return 8f;
    }

    public override bool GetIsTargetRequired()
    {
        return true;
    }

    public override DamageType GetDamageType()
    {
        return DamageType.Cold;
    }

    public override int GetDamageDice()
    {
        return 24;
    }

    protected override bool IsVisualEffectAttached()
    {
        return false;
    }

    protected override IEnumerator CastCoroutine(Combatant caster, Combatant nullTarget)
    {
        ShowVisualEffect(true);
        PlayImpactSound(caster);

        Vector3[] points = Geometry.Cone(transform, coneRange, coneAngle);
        // Centre is 4 units ahead, so the radius-4 sphere spans from the origin to the cone's tip
        // along its axis.
        Vector3 coneCenter = transform.position + transform.TransformDirection(Vector3.forward * (coneRange / 2));
        
        Collider[] objects = Physics.OverlapSphere(coneCenter, coneRange / 2, caster.GetAttackLayer());
        for (int i = 0; i < objects.Length; i++)
        {
            Vector3 opos = objects[i].transform.position;
            // Only x and z are tested, so height differences do not matter.
            if (Geometry.IsPointInPolygon(points, opos.x, opos.z))
            {
                Combatant target = (Combatant)objects[i].transform.root.gameObject.GetComponent(typeof(Combatant));
                if (Rules.IsDamagePossible(caster, target) && Geometry.IsWithinSight(caster.transform.position, target.transform.position))
                {
                    damage[0] = Rules.RollSpellDamage(caster, this, target);
                    PlayDamageAnimation(target);
                    target.ApplyDamage(caster, damage, DeathType.Normal);
                    // The freeze is rolled after the damage; the frozen sound plays only when the
                    // freeze lands.
                    int freezeDur = RollFrozen(caster, target);
                    if (freezeDur > 0)
                    {
                        EffectFrozen eFreeze = new EffectFrozen(freezeDur);
                        target.ApplyEffect(eFreeze);
                        target.ActionPlaySound(frozenSound);
                    }
                    VisualEffect.ApplyToCreature(target, ModelNodeType.Chest, VisualEffectType.ImpactIce, 2f);
                }
            }
        }
        yield return new WaitForSeconds(1.1f);
        ShowVisualEffect(false);
    }

    /// <summary>
    /// Lying targets are never frozen. Otherwise the chance is 40 plus 10 per level the caster is
    /// above the target, against a roll of 0–99 that succeeds when it is less than or equal to the
    /// chance; e.g. equal levels succeed on 41 of 100 rolls, two levels below on 21, and six or
    /// more above always.
    /// </summary>
    private int RollFrozen(Character caster, Character target)
    {
        if (target.Animations.IsLyingDown())
        {
            return 0;
        }
        int levelDif = caster.GetLevel() - target.GetLevel();
        int chance = 40 + (levelDif * 10);
        int roll = Random.Range(0, 100);
        if (roll <= chance)
        {
            return Rules.d2(5);
        }
        return 0;
    }
}
