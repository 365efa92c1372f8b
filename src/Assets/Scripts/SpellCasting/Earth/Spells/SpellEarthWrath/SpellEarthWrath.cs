/*
 * Strikes every enemy around the spell object in two waves. First it shows the effect, plays the
 * impact sound and shakes the camera. It then hits each combatant on the caster's attack layer
 * within 20 units that can be damaged and is in sight, and may stun and knock down those who
 * survive. After 1.5 seconds it hides the effect and goes over the same colliders again for an
 * electric hit.
 */
using System.Collections;
using UnityEngine;

public class SpellEarthWrath : Spell
{
    /// <summary>
    /// One-slot buffer handed to ApplyDamage; slot 0 is overwritten just before each hit.
    /// </summary>
    private Damage[] damage = new Damage[1];

    public override SpellType GetSpellType()
    {
        return SpellType.Earth;
    }

    public override int GetSpellRank()
    {
        return 3;
    }

    public override int GetSpellManaCost()
    {
        return 24;
    }

    public override string GetSpellName()
    {
        return "Nature's Wrath";
    }

    public override float GetCooldownTime()
    {
        return 30f;
    }

    public override float GetSpellRange()
    {
        return 20f;
    }

    public override int GetDamageDice()
    {
        return 16;
    }

    public override bool GetIsDamageReducedByShields()
    {
        return false;
    }

    protected override bool IsVisualEffectAttached()
    {
        return false;
    }

    protected override IEnumerator CastCoroutine(Combatant caster, Combatant nullTarget)
    {
        ShowVisualEffect(true);
        PlayImpactSound(caster);
        // The shake runs as its own coroutine, so the cast goes on without waiting for it.
        StartCoroutine(Player.Camera1.Shake(1f, 0.15f));

        // Knockdown Enemies And Apply Stun

        Collider[] objects = Physics.OverlapSphere(transform.position, GetSpellRange(), caster.GetAttackLayer());
        for (int i = 0; i < objects.Length; i++)
        {
            // The combatant is read from the collider's root object; the `as` cast gives null for
            // non-combatants, which the next check skips.
            Combatant target = objects[i].transform.root.gameObject.GetComponent(typeof(Combatant)) as Combatant;
            if (target != null && GetIsSpellDamagePossible(caster, target) && Geometry.IsWithinSight(caster.transform.position, target.transform.position))
            {
                PlayDamageAnimation(target);
                damage[0] = Rules.RollSpellDamage(caster, this, target);
                target.ApplyDamage(caster, damage, DeathType.Normal);
                // Alive is read after the damage, so only survivors of this hit can be stunned.
                if (target.Alive)
                {
                    int stunDur = RollStun(caster, target);
                    if (stunDur > 0)
                    {
                        // Knockdown is only tried when the stun roll succeeded.
                        if (Rules.IsKnockdownPossible(caster, target))
                        {
                            target.Knockdown(caster, 3);
                        }
                        EffectStun eStun = new EffectStun(stunDur);
                        target.ApplyEffect(eStun);
                    }
                }
            }
        }

        yield return new WaitForSeconds(1.5f);
        ShowVisualEffect(false);

        // Damage Later

        for (int i = 0; i < objects.Length; i++)
        {
            // Reuses the colliders found before the wait, so only creatures that were in range at
            // cast time are hit again; the damage and sight checks run again.
            Combatant target = objects[i].transform.root.gameObject.GetComponent(typeof(Combatant)) as Combatant;
            if (target != null && GetIsSpellDamagePossible(caster, target) && Geometry.IsWithinSight(caster.transform.position, target.transform.position))
            {
                PlayDamageAnimation(target);
                // This wave does not use GetDamageDice; it deals Electric damage from Rules.d2(8).
                damage[0] = new Damage(DamageType.Electric, Rules.d2(8));
                target.ApplyDamage(caster, damage, DeathType.Normal);
                VisualEffect.ApplyToCreature(target, ModelNodeType.Chest, VisualEffectType.Lightning, 2f);
            }
        }
    }

    /// <summary>
    /// Chance is 70 plus 10 per level the caster is above the target, against a roll of 0–99 that
    /// succeeds when it is less than or equal to the chance; e.g. caster 5 vs target 7 gives chance
    /// 50, so 51 of 100 rolls succeed, and three or more levels above always succeeds.
    /// </summary>
    private int RollStun(Character caster, Character target)
    {
        int levelDif = caster.GetLevel() - target.GetLevel();
        int chance = 70 + (levelDif * 10);
        int roll = Random.Range(0, 100);
        if (roll <= chance)
        {
            return Rules.d2(8);
        }
        return 0;
    }
}
