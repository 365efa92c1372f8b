/*
 * Holds inspector-set effect transforms and sounds for battle outcomes: plain, critical, fire,
 * acid and poison hits, blocks, four splatter variants and death. It has no logic of its own.
 */
using UnityEngine;

[AddComponentMenu("Mod 3D - Objects/Battle/Visual Set")]
public class VisualSet : MonoBehaviour
{
    public Transform Hit;
    public Transform Critical;
    public AudioClip CriticalSound;

    public Transform HitFire;
    public AudioClip HitFireSound;

    public Transform HitAcid;
    public AudioClip HitAcidSound;

    public Transform HitPoison;
    public AudioClip HitPoisonSound;
    
    public Transform Block;

    public Transform Splatter1;
    public Transform Splatter2;
    public Transform Splatter3;
    public Transform Splatter4;

    public Transform Death;
}
