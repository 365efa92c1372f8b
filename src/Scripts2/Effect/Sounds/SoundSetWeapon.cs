/*
 * Maps weapon actions to clips; only the swing sound involves any choice.
 */
using UnityEngine;

public class SoundSetWeapon : SoundSet
{
// Attack/Defense
public AudioClip Swing1;
public AudioClip Swing2;
public AudioClip SwingFire;
public AudioClip SwingAcid;
public AudioClip Parry1;
public AudioClip Sheath;
public AudioClip Unsheath;

public AudioClip Reload;

/// <summary>
/// A fire or acid coating on the attacker's weapon selects the matching swing clip only if that
/// clip is assigned. A null attacker, no coating, another damage type or a missing clip falls back
/// to the two plain swing clips passed to GetRandomSound.
/// </summary>
public AudioClip GetSwingSound(Combatant attacker)
{
    if (attacker != null)
    {
        if (attacker.WeaponCoating != null)
        {
            if (attacker.WeaponCoating.DamageType == DamageType.Fire && this.SwingFire != null)
            {
                return this.SwingFire;
            }
            if (attacker.WeaponCoating.DamageType == DamageType.Acid && this.SwingAcid != null)
            {
                return this.SwingAcid;
            }
        }
    }

    return GetRandomSound(this.Swing1, this.Swing2);
}

public AudioClip GetParrySound()
{
    return this.Parry1;
}

public AudioClip GetReloadSound()
{
    return this.Reload;
}
}
