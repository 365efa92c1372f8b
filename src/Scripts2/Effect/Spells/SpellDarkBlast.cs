/*
 * Fires a straight blast 20 units forward from the caster. It damages, drains mana from and marks
 * each damageable combatant whose position lies inside a narrow rectangle along that line. A
 * sphere query gathers candidates, then a polygon test on x and z keeps those inside the strip.
 * Damage comes from the shared spell roll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpellDarkBlast : Spell
{
private const float maxRange = 20f;
 
// Assigned

private Damage[] damage = new Damage[1];

// Get

public override float GetSpellRange()
{
    return SpellDarkBlast.maxRange;
}

public override string GetSpellName()
{
    return "Dark Blast";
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
    return 20;
}

// Visual Effect

protected override bool IsVisualEffectAttached()
{
    return false;
}

// Cast

protected override IEnumerator CastCoroutine(Combatant caster, Combatant nullTarget)
{
    Vector3 startPoint = caster.transform.position;
    // Transforming forward times maxRange keeps the offset at 20 units whatever the caster's
    // rotation, so length below equals maxRange.
    Vector3 endPoint = startPoint + caster.transform.TransformDirection(Vector3.forward * SpellDarkBlast.maxRange);

    this.ShowVisualEffect(true);

    this.PlayImpactSound(caster);

    yield return new WaitForSeconds(0.1f);

    float length = Vector3.Distance(startPoint, endPoint);
    // A sphere of half the length around the strip's midpoint reaches both ends of the 20-unit
    // strip, gathering candidates before the finer polygon test.
    float radius = length / 2f;
    Vector3[] points = Geometry.Rectangle(this.transform, 0.6f, length, startPoint);
    Vector3 center = startPoint + ((length / 2f) * this.transform.forward);

    Collider[] objects = Physics.OverlapSphere(center, radius, caster.GetAttackLayer());
    for (int i = 0; i < objects.Length; i++)
    {
        if (Geometry.IsPointInPolygon(points, objects[i].transform.position.x, objects[i].transform.position.z))
        {
            Combatant target = (Combatant)objects[i].transform.root.gameObject.GetComponent(typeof(Combatant));
            if (this.GetIsSpellDamagePossible(caster, target))
            {
                // Damage
                this.damage[0] = Rules.RollSpellDamage(caster, this, target);
                target.ApplyDamage(caster, this.damage, DeathType.Normal);
                target.ApplyMana(-Rules.d2(30));
                this.PlayDamageAnimation(target);

                // Damage effect animation
                VisualEffect.ApplyToCreature(target, ModelNodeType.Chest, VisualEffectType.ImpactCurse, 2f);
            }
        }
    }

    yield return new WaitForSeconds(1f);

    this.ShowVisualEffect(false);

    yield return new WaitForSeconds(0.25f);
}
}
