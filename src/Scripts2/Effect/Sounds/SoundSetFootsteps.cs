/*
 * Supplies footstep clips. The current level's exterior flag chooses between the outdoor and
 * indoor sets, and each set's clip is drawn at random from five inspector-assigned fields. A
 * separate picker returns water clips. An unassigned field comes back as null, so callers must
 * handle a null clip.
 */
using System;
using UnityEngine;

public class SoundSetFootsteps : SoundSet
{
public AudioClip FoorstepWater1;
public AudioClip FoorstepWater2;
public AudioClip FoorstepWater3;
public AudioClip FoorstepWater4;
public AudioClip FoorstepWater5;

public AudioClip FootstepInside1;
public AudioClip FootstepInside2;
public AudioClip FootstepInside3;
public AudioClip FootstepInside4;
public AudioClip FootstepInside5;

public AudioClip FootstepOutside1;
public AudioClip FootstepOutside2;
public AudioClip FootstepOutside3;
public AudioClip FootstepOutside4;
public AudioClip FootstepOutside5;

/// <summary>
/// Returns null when no level is loaded, so there is no default clip outside a level.
/// </summary>
public AudioClip GetFootstepSound()
{
    // Check current level
    if (Level.CurrentLevel != null)
    {
        if (Level.CurrentLevel.exterior)
        {
            return this.GetFootstepOutdoorSound();
        }
        else
        {
            return this.GetFootstepIndoorSound();
        }
    }

    return null;
}

public AudioClip GetFootstepIndoorSound()
{
    AudioClip sound = null;
    // The integer Range excludes its upper bound, so index is 1 to 5 with each value equally
    // likely; 5 falls to the else branch.
    int index = UnityEngine.Random.Range(1, 6);
    if (index == 1)
    {
        sound = this.FootstepInside1;
    }
    else if (index == 2)
    {
        sound = this.FootstepInside2;
    }
    else if (index == 3)
    {
        sound = this.FootstepInside3;
    }
    else if (index == 4)
    {
        sound = this.FootstepInside4;
    }
    else
    {
        sound = this.FootstepInside5;
    }

    return sound;
}

public AudioClip GetFootstepOutdoorSound()
{
    AudioClip sound = null;
    // Same 1 to 5 draw as the indoor picker, giving each outdoor clip a one-in-five chance.
    int index = UnityEngine.Random.Range(1, 6);
    if (index == 1)
    {
        sound = this.FootstepOutside1;
    }
    else if (index == 2)
    {
        sound = this.FootstepOutside2;
    }
    else if (index == 3)
    {
        sound = this.FootstepOutside3;
    }
    else if (index == 4)
    {
        sound = this.FootstepOutside4;
    }
    else
    {
        sound = this.FootstepOutside5;
    }

    return sound;
}

/// <summary>
/// Unlike GetFootstepSound, this does not consult the current level.
/// </summary>
public AudioClip GetSplashSound()
{
    AudioClip sound = null;
    int index = UnityEngine.Random.Range(1, 4);
    if (index == 1)
    {
        sound = this.FoorstepWater1;
    }
    else if (index == 2)
    {
        sound = this.FoorstepWater2;
    }
    else if (index == 3)
    {
        sound = this.FoorstepWater3;
    }
    else if (index == 4)
    {
        sound = this.FoorstepWater4;
    }
    else
    {
        sound = this.FoorstepWater5;
    }

    return sound;
}
}
