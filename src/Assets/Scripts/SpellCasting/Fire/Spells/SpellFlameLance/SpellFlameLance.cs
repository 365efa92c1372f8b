/*
 * Fires a straight lance of fire from the caster that damages every combatant along it. The lance
 * stops at the end point from GetLineEndPoint, capped at 20 units. An overlap sphere around the
 * lance's midpoint gathers candidates, and an XZ test against a rectangle along the lance filters
 * them. Each remaining target must also be damageable and in sight. The line renderer is shown for
 * one second, and on high graphic detail an explosion mark is left at the end.
 */
using UnityEngine;
using System.Collections;

public class SpellFlameLance : Spell
{
    private const float maxRange = 20f;
    /// <summary>
    /// One-slot buffer handed to ApplyDamage; slot 0 is refilled for each target.
    /// </summary>
    private Damage[] damage = new Damage[1];

    public override SpellType GetSpellType()
    {
        return SpellType.Fire;
    }

    public override int GetSpellRank()
    {
        return 1;
    }

    public override int GetSpellManaCost()
    {
        return 6;
    }

    public override string GetSpellName()
    {
        return "Flame Lance";
    }

    public override float GetCooldownTime()
    {
        return 6f;
    }

    public override float GetSpellRange()
    {
        return maxRange;
    }

    public override bool GetIsTargetRequired()
    {
        return true;
    }

    public override DamageType GetDamageType()
    {
        return DamageType.Fire;
    }

    public override int GetDamageDice()
    {
        return 10;
    }

    protected override bool IsVisualEffectAttached()
    {
        return false;
    }

    protected override IEnumerator CastCoroutine(Combatant caster, Combatant nullTarget)
    {
        Vector3 startPoint = caster.transform.position;
        Vector3 endPoint = GetLineEndPoint(maxRange);

        ShowVisualEffect(true);
        PlayImpactSound(caster);

        float length = Vector3.Distance(startPoint, endPoint);
        // With the centre at half the length, a radius of half the length covers the whole lance;
        // e.g. a 20-unit lance gives a centre 10 ahead and a radius of 10.
        float radius = length / 2;
        Vector3[] points = Geometry.Rectangle(transform, 0.6f, length, startPoint);
        Vector3 center = startPoint + (0.5f * length) * transform.forward;

        Collider[] objects = Physics.OverlapSphere(center, radius, caster.GetAttackLayer());

        for (int i = 0; i < objects.Length; i++)
        {
            Vector3 opos = objects[i].transform.position;
            // Only x and z are tested, so height differences do not matter.
            if (Geometry.IsPointInPolygon(points, opos.x, opos.z))
            {
                Combatant target = (Combatant)objects[i].transform.root.gameObject.GetComponent(typeof(Combatant));
                // Targets inside the rectangle still need line of sight from the caster.
                if (GetIsSpellDamagePossible(caster, target) && Geometry.IsWithinSight(caster.transform.position, target.transform.position))
                {
                    damage[0] = Rules.RollSpellDamage(caster, this, target);
                    PlayDamageAnimation(target);
                    target.ApplyDamage(caster, damage, DeathType.Normal);
                    VisualEffect.ApplyToCreature(target, ModelNodeType.Chest, VisualEffectType.ImpactFire, 2f);
                }
            }
        }

        // The end mark is only made at High graphic detail and is turned to face the start point.
        if (Settings.GraphicDetail == SettingsType.High)
        {
            GameObject mark = VisualEffect.ApplyAtLocation(endPoint, VisualEffectType.ImpactExplode, 1.1f);
            if (mark != null)
            { 
                mark.transform.LookAt(startPoint);
            }
        }

        yield return new WaitForSeconds(1f);
        
        ShowVisualEffect(false);
    }

    /// <summary>
    /// Looks up the child LineRenderer on every call and shows or hides it with the base effect.
    /// </summary>
    protected override void ShowVisualEffect(bool show)
    {
        base.ShowVisualEffect(show);
        LineRenderer lr = (LineRenderer)GetComponentInChildren(typeof(LineRenderer));
        if (lr != null)
        {
            lr.enabled = show;
        }
    }
}
