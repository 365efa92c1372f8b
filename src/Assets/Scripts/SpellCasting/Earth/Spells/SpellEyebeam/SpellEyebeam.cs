/*
 * Fires a straight beam from the caster that damages and petrifies each combatant it crosses. The
 * beam follows the spell object's forward direction and ends at the first raycast hit within 20
 * units, or at full range. Candidates come from an overlap sphere around the beam's midpoint. Only
 * those whose position lies in the XZ plane inside the rectangle from Geometry.Rectangle along the
 * beam are hit. Both ShowVisualEffect methods toggle vfx together with the base effect.
 */
using UnityEngine;
using System.Collections;

public class SpellEyebeam : Spell
{
    private const float maxRange = 20f;
    public GameObject vfx;
    public AudioClip petrifySound;
    /// <summary>
    /// One-slot buffer handed to ApplyDamage; slot 0 is refilled for each target.
    /// </summary>
    private Damage[] damage = new Damage[1];

    public override float GetSpellRange()
    {
        return maxRange;
    }

    public override string GetSpellName()
    {
        return "Eyebeam";
    }

    public override bool GetIsTargetRequired()
    {
        return true;
    }

    public override DamageType GetDamageType()
    {
        return DamageType.Earth;
    }

    public override int GetDamageDice()
    {
        return 25;
    }

    protected override IEnumerator CastCoroutine(Combatant caster, Combatant nullTarget)
    {
        Vector3 startPoint = caster.transform.position;
        Vector3 endPoint = GetSpellEndPoint();

        ShowVisualEffect(endPoint, true);
        PlayImpactSound(caster);

        float length = Vector3.Distance(startPoint, endPoint);
        // A sphere of half the beam length centred on its midpoint reaches both ends; e.g. a
        // 12-unit beam gives a centre 6 ahead and a radius of 6.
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
                if (GetIsSpellDamagePossible(caster, target))
                {
                    damage[0] = Rules.RollSpellDamage(caster, this, target);
                    target.ApplyDamage(caster, damage, DeathType.Petrify);
                    PlayDamageAnimation(target);
                    VisualEffect.ApplyToCreature(target, ModelNodeType.Chest, VisualEffectType.ImpactEarth, 1f);
                    // Alive is read after ApplyDamage: survivors are petrified for 1 and targets
                    // the hit killed for 10.
                    int dur = target.Alive ? 1: 10 ;
                    EffectPetrify eStone = new EffectPetrify(dur);
                    target.ApplyEffect(eStone);
                    target.ActionPlaySound(petrifySound);
                }
            }
        }

        yield return new WaitForSeconds(1f);
        ShowVisualEffect(endPoint, false);
    }

    protected override void ShowVisualEffect(bool show)
    {
        base.ShowVisualEffect(show);
        if (vfx != null)
        {
            vfx.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Toggles the same objects as the override; CastCoroutine calls it with the beam end.
    /// </summary>
    private void ShowVisualEffect(Vector3 endPoint, bool show)
    {
        base.ShowVisualEffect(show);
        if (vfx != null)
        {
            vfx.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Casts a ray forward up to maxRange that skips the ignore-rays, player, companion and bumper
    /// layers, so the beam passes through the party. On a miss the end is at full range, at the
    /// spell object's height.
    /// </summary>
    private Vector3 GetSpellEndPoint()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, maxRange, ~Constants.LAYER_MASK_IGNORERAYS & ~Constants.LAYER_MASK_PLAYER & ~Constants.LAYER_MASK_COMPANION & ~Constants.LAYER_MASK_BUMPER))
        {
            return hit.point;
        }
        else
        {
            Vector3 ep = transform.position + transform.TransformDirection((Vector3.forward * maxRange));
            ep.y = transform.position.y;
            return ep;
        }
    }
}
