/*
 * Maps each shout type to a companion voice file name. Acknowledgements, greetings and city
 * environment lines choose at random between variants. Idle shouts consult the player's combat
 * state, and environment shouts consult the current level's environment. A shout with no case
 * here, or an environment shout with no level or an unlisted environment, yields null.
 */
using System;
using UnityEngine;

public class VoiceSetCompanion : VoiceSet
{
public string acknowledge1;
public string acknowledge2;
public string greeting1;
public string greeting2;
public string greeting3;
public string dead;
public string healed;
public string playerSpot;
public string spot;
public string unlock;
public string untrap;
public string stealth;
public string playerDeath;
public string playerHurt;
public string playerCriticalHit;
public string playerIdle;
public string playerIdleCombat;
public string environmentSwamp;
public string environmentDesert;
public string environmentSewer;
public string environmentCave;
public string environmentCity1;
public string environmentCity2;
public string environmentCity3;

// Return the correct associated voice file
public override string GetVoiceFile(ShoutType shout)
{
    if (shout == ShoutType.Acknowledge)
    {
        // Range(0, 100) gives 0 to 99, so values 0 to 33 (34 of 100) pick acknowledge1 and the
        // other 66 pick acknowledge2.
        int chance = UnityEngine.Random.Range(0, 100);
        if (chance <= 33) { return this.acknowledge1; }
        else { return this.acknowledge2; }
    }

    if (shout == ShoutType.Greeting)
    {
        // The thresholds split 0 to 99 into 0 to 33, 34 to 66 and 67 to 99, about a third each.
        int chance = UnityEngine.Random.Range(0, 100);
        if (chance <= 33) { return this.greeting1; }
        else if (chance <= 66) { return this.greeting2; }
        else { return this.greeting3; }
    }

    if (shout == ShoutType.Healed) return this.healed;
    if (shout == ShoutType.PlayerCriticalHit) return this.playerCriticalHit;
    if (shout == ShoutType.PlayerDeath) return this.playerDeath;
    if (shout == ShoutType.PlayerHurt) return this.playerHurt;
    if (shout == ShoutType.PlayerSpot) return this.playerSpot;

    if (shout == ShoutType.PlayerIdle)
    {
        // Reads Player.Character directly, so a player character has to exist when this shout is
        // requested.
        if (Player.Character.Combat) return this.playerIdleCombat;
        else return this.playerIdle;
    }

    if (shout == ShoutType.Spot) return this.spot;
    if (shout == ShoutType.Stealth) return this.stealth;
    if (shout == ShoutType.Unlock) return this.unlock;
    if (shout == ShoutType.Untrap) return this.untrap;

    if (shout == ShoutType.Dead) return this.dead;

    if (shout == ShoutType.Environment)
    {
        if (Level.CurrentLevel != null)
        {
            EnvironmentType environment = Level.CurrentLevel.environment;
            if (environment == EnvironmentType.Cave) return this.environmentCave;
            else if (environment == EnvironmentType.Desert) return this.environmentDesert;
            else if (environment == EnvironmentType.Sewer) return this.environmentSewer;
            else if (environment == EnvironmentType.Swamp) return this.environmentSwamp;
            else if (environment == EnvironmentType.City)
            {
                // Same three-way split as greetings, across the three city lines.
                int chance = UnityEngine.Random.Range(0, 100);
                if (chance <= 33) { return this.environmentCity1; }
                else if (chance <= 66) { return this.environmentCity2; }
                else { return this.environmentCity3; }
            }
        }
    }

    return null;
}
}
