using UnityEngine;
using System.Collections;

/// <summary>
/// A weapon that strikes from afar: the base of the bow, the crossbow and the flintlock
/// </summary>
public class InventoryItemWeaponRanged : InventoryItemWeapon
{
    #region Behaviors

    public override bool GetIsRanged()
    {
        return (true);
    }

    public override bool GetAllowsLeapAttacks()
    {
        return (false);
    }

    public override void Hit(Combatant attacker, Combatant target, AttackInfoType attackInfo)
    {
        this.HitRanged(attacker, attackInfo, target);
    }

    /// <summary>
    /// The shot strikes its target
    /// </summary>
    public virtual void HitRanged(Combatant attacker, AttackInfoType attackInfo, Combatant target)
    {
        base.Hit(attacker, target, attackInfo);
    }

    public override IEnumerator Reload(Combatant attacker, WeaponModel model)
    {
        if (attacker is Player && soundSet != null)
        {
            this.PlayAudioClip(attacker, soundSet.GetReloadSound());
        }

        float reloadTime = attacker.Animations.PlayReload(1f);
        yield return new WaitForSeconds(reloadTime);
    }

    #endregion
}
