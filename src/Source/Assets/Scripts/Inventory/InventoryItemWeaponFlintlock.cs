/*
 * A ranged flintlock that needs reloading, counts as penetrating, and reports attack contact at a
 * fixed point in the firing animation.
 */
using UnityEngine;

public class InventoryItemWeaponFlintlock : InventoryItemWeaponRanged
{
    public GameObject	impactVfx;

    #region Behaviors

    public override float GetAnimationContactTime(AttackInfoType attackInfo)
    {
        return (0.5f); // halfway through the attack firing animation.
    }

    public override void HitRanged(Combatant attacker, AttackInfoType attackInfo, Combatant target)
    {
        base.HitRanged(attacker, attackInfo, target);

        // After the base ranged hit, the impact effect is spawned at the target's chest node and
        // destroyed half a second later. Nothing is spawned when the effect or the target is
        // missing.
        if (impactVfx != null && target != null)
        {
            Transform hitPoint = target.GetModelNode(ModelNodeType.Chest);

            GameObject vfx = (GameObject)Instantiate(impactVfx, hitPoint.transform.position, hitPoint.transform.rotation);
            if (vfx != null)
            {
                DestroyObject(vfx.gameObject, 0.5f);
            }
        }
    }

    public override bool GetIsPenetrating()
    {
        return (true);
    }

    public override bool GetIsReloadRequired()
    {
        return (true);
    }

    #endregion
}
