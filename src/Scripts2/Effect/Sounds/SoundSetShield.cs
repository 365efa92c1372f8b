/*
 * Gives the block sound for a shield, always the single Block1 clip.
 */
using UnityEngine;

public class SoundSetShield : SoundSet
{
// Attack/Defense
public AudioClip Block1;

public AudioClip GetBlockSound()
{
    return this.Block1;
}
}
