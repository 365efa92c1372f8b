/*
 * Spawns particle effects by type. GetVfxName maps a VisualEffectType to a prefab name, which is
 * loaded from Resources/VFX and instantiated either attached to a transform, such as a creature's
 * model node, or loose at a world position. A positive duration schedules the effect's
 * destruction. Stop, Start and Warmup act on the legacy ParticleEmitters anywhere in the spawned
 * object's hierarchy. The Apply methods return null when nothing could be spawned, so callers must
 * check the result.
 */
using System;
using UnityEngine;

public class VisualEffect
{
    /// <summary>
    /// Duration 0 means this class never destroys the effect; the caller keeps the returned object
    /// and must Stop or Destroy it.
    /// </summary>
    public static GameObject ApplyToCreature(Character target, ModelNodeType nodeType, VisualEffectType vfxType)
    {
        return ApplyToCreature(target, nodeType, vfxType, 0.0f);
    }

    /// <summary>
    /// Finds the node through GetModelNode; a null node makes ApplyToTransform return null.
    /// </summary>
    public static GameObject ApplyToCreature(Character target, ModelNodeType nodeType, VisualEffectType vfxType, float duration)
    {
        if (target != null)
        {
            Transform t = target.GetModelNode(nodeType);
            return ApplyToTransform(t, vfxType, duration);
        }
        return null;
    }

    public static GameObject ApplyToTransform(UnityEngine.Transform target, VisualEffectType vfxType, float duration)
    {
        GameObject result = null;
        if (target != null)
        {
            // An unmapped type gives null, and nothing is loaded.
            string vfxString = GetVfxName(vfxType);
            if (vfxString != null)
            {
                UnityEngine.Object vfx = Resources.Load("VFX/" + vfxString);
                if (vfx != null)
                {
                    // Created at the target's world position with no rotation, before being
                    // parented.
                    result = (GameObject) GameObject.Instantiate(vfx, target.position, Quaternion.identity);
                    if (result != null)
                    {
                        // Copies the target's layer down the whole effect hierarchy, so
                        // layer-based camera culling treats the effect like the target.
                        Geometry.SetLayerRecursively(result, target.gameObject.layer);
                        result.SetActive(true);
                        // Setting parent keeps the world position, so the effect sits on the
                        // target and moves with it from then on; the local rotation reset gives it
                        // the target's orientation.
                        result.transform.parent = target;
                        result.transform.localRotation = Quaternion.identity;
                        // For example, duration 2 destroys the effect two seconds after it spawns;
                        // 0 or a negative value leaves it alive.
                        if (duration > 0.0f)
                        {
                            GameObject.Destroy(result, duration);
                        }
                    }
                }
            }
        }
        return result;
    }

    public static GameObject ApplyAtLocation(Vector3 position, VisualEffectType vfxType)
    {
        return ApplyAtLocation(position, vfxType, 0.0f);
    }

    /// <summary>
    /// Works like ApplyToTransform but without a parent, so the effect stays at position and keeps
    /// the prefab's own layer.
    /// </summary>
    public static GameObject ApplyAtLocation(Vector3 position, VisualEffectType vfxType, float duration)
    {
        GameObject result = null;
        string vfxString = GetVfxName(vfxType);
        if (vfxString != null)
        {
            UnityEngine.Object vfx = Resources.Load("VFX/" + vfxString);
            if (vfx != null)
            {
                result = (GameObject) GameObject.Instantiate(vfx, position, Quaternion.identity);
                if (result != null)
                {
                    result.SetActive(true);
                    if (duration > 0.0f)
                    {
                        GameObject.Destroy(result, duration);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Turns off emission only: particles already alive finish their lifetime and the object
    /// remains, so a timed Destroy or the caller must remove it.
    /// </summary>
    public static void Stop(GameObject vfx)
    {
        if (vfx != null)
        {
            ParticleEmitter[] emitters = vfx.GetComponentsInChildren<ParticleEmitter>();
            for (int i = 0; i < emitters.Length; i++)
            {
                emitters[i].emit = false;
            }
        }
    }

    /// <summary>
    /// Resumes emission on an effect stopped with Stop.
    /// </summary>
    public static void Start(GameObject vfx)
    {
        if (vfx != null)
        {
            ParticleEmitter[] emitters = vfx.GetComponentsInChildren<ParticleEmitter>();
            for (int i = 0; i < emitters.Length; i++)
            {
                emitters[i].emit = true;
            }
        }
    }

    /// <summary>
    /// Advances each emitter by 0.25 s so the effect already looks in progress on its first frame;
    /// vfx must not be null, since it is used without a check.
    /// </summary>
    public static void Warmup(GameObject vfx)
    {
        ParticleEmitter[] emitters = vfx.GetComponentsInChildren<ParticleEmitter>();
        foreach (ParticleEmitter emitter in emitters)
        {
            emitter.Simulate(0.25f);
        }
    }

    /// <summary>
    /// Returns the prefab file name under Resources/VFX for a type, or null for any type without a
    /// case.
    /// </summary>
    private static string GetVfxName(VisualEffectType vfxType)
    {
        switch (vfxType)
        {
            case VisualEffectType.Conjure:
                {
                    return "vf_nd_conjure";
                }
            case VisualEffectType.ConjureFire:
                {
                    return "vf_nd_conjure_fire";
                }
            case VisualEffectType.ConjureIce:
                {
                    return "vf_nd_conjure_ice";
                }
            case VisualEffectType.ConjureEarth:
                {
                    return "vf_nd_conjure_earth";
                }
            case VisualEffectType.ConjureCurse:
                {
                    return "vf_nd_conjure_curse";
                }
            case VisualEffectType.ConjureHeal:
                {
                    return "vf_nd_conjure_heal";
                }
            case VisualEffectType.Stun:
                {
                    return "vf_nd_stun";
                }
            case VisualEffectType.Curse:
                {
                    return "vf_nd_curse";
                }
            case VisualEffectType.Shatter:
                {
                    return "vf_nd_shatter";
                }
            case VisualEffectType.Stealth:
                {
                    return "vf_nd_stealth";
                }
            case VisualEffectType.Splash:
                {
                    return "vf_nd_splash";
                }
            case VisualEffectType.DamagePoison:
                {
                    return "vf_nd_poison";
                }
            case VisualEffectType.ImpactAcid:
                {
                    return "vf_im_acid";
                }
            case VisualEffectType.ImpactCurse:
                {
                    return "vf_im_curse";
                }
            case VisualEffectType.ImpactEarth:
                {
                    return "vf_im_earth";
                }
            case VisualEffectType.ImpactElectric:
                {
                    return "vf_im_electric";
                }
            case VisualEffectType.ImpactFire:
                {
                    return "vf_im_fire";
                }
            case VisualEffectType.ImpactIce:
                {
                    return "vf_im_ice";
                }
            case VisualEffectType.ImpactPoison:
                {
                    return "vf_im_poison";
                }
            case VisualEffectType.ImpactHeal:
                {
                    return "vf_im_heal";
                }
            case VisualEffectType.PotionAntidote:
                {
                    return "vf_im_potion_antidote";
                }
            case VisualEffectType.PotionHeal:
                {
                    return "vf_im_potion_heal";
                }
            case VisualEffectType.PotionMana:
                {
                    return "vf_im_potion_mana";
                }
            case VisualEffectType.Dust:
                {
                    return "vf_im_dust";
                }
            case VisualEffectType.ArcaneShieldOff:
                {
                    return "vf_nd_arcaneshield_off";
                }
            case VisualEffectType.DeathDrain:
                {
                    return "vf_nd_death_drain";
                }
            case VisualEffectType.Equip:
                {
                    return "vf_im_equip";
                }
            case VisualEffectType.Blood:
                {
                    return "vf_im_blood";
                }
            case VisualEffectType.Levelup:
                {
                    return "vf_nd_levelup";
                }
            case VisualEffectType.Teleport:
                {
                    return "vf_nd_teleport";
                }
            case VisualEffectType.Lightning:
                {
                    return "vf_nd_lightning";
                }
            case VisualEffectType.ImpactExplode:
                {
                    return "vf_im_fire_explode";
                }
        }
        return null;
    }
}
