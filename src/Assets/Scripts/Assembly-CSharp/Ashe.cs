/*
 * Defines the Ashe companion, which switches between a melee and a ranged weapon as her combat
 * mode changes. As her support action she fires one of three shatter shot attacks, chosen by her
 * level, at the player's target when there is one. The level table and attack-rating slot follow
 * the same pattern as Abbadas.
 */
using System.Collections;
using UnityEngine;

public class Ashe : Companion
{
    public InventoryItemWeapon meleeWeapon;
    public InventoryItemWeapon rangedWeapon;
    public Attack shatterShot1;
    public Attack shatterShot2;
    public Attack shatterShot3;
    private int[,] levelupMatrix = new int[,]
    {
        { 25, 2, 5, 7, 5, 7, 5, 6, 1, 1, 1, 3, 1, 0, 0, 50, 0, 10, 3 },
        { 35, 3, 5, 8, 5, 7, 5, 6, 1, 1, 1, 3, 1, 0, 0, 45, 0, 10, 3 },
        { 45, 2, 5, 8, 5, 8, 5, 6, 1, 1, 1, 3, 1, 0, 0, 40, 0, 10, 3 },
        { 55, 3, 5, 8, 5, 8, 6, 6, 1, 1, 2, 2, 2, 1, 25, 35, 0, 20, 4 },
        { 65, 3, 5, 9, 5, 8, 6, 6, 1, 1, 2, 2, 2, 1, 30, 30, 0, 20, 4 },
        { 75, 3, 5, 9, 5, 9, 6, 6, 1, 2, 2, 2, 2, 1, 35, 25, 0, 20, 5 },
        { 85, 4, 5, 10, 5, 9, 6, 6, 2, 2, 3, 2, 3, 2, 40, 20, 0, 30, 6 },
        { 95, 4, 5, 10, 5, 10, 6, 6, 2, 2, 3, 2, 3, 2, 45, 15, 0, 30, 7 },
        { 105, 4, 5, 10, 5, 10, 7, 6, 2, 2, 3, 1, 3, 2, 50, 10, 0, 30, 7 },
        { 115, 4, 5, 10, 5, 10, 8, 6, 2, 3, 3, 1, 3, 2, 55, 5, 0, 30, 7 }
    };

    public override CombatModeType CombatMode
    {
        get { return base.CombatMode; }
        set
        {
            // The weapon is swapped only on a real mode change. DrawWeapons runs while the old
            // mode is still stored, because base.CombatMode is assigned afterwards. The base
            // setter runs even when the mode is unchanged.
            if (value != CombatMode)
            {
                // Stealth uses the melee weapon; every other mode uses the ranged one.
                if (value == CombatModeType.Stealth)
                {
                    Weapon = meleeWeapon;
                    DrawWeapons(Combat);
                }
                else
                {
                    Weapon = rangedWeapon;
                    DrawWeapons(Combat);
                }
            }
            base.CombatMode = value;
        }
    }

    public override string Description => TalkTable.Get(22);
    public override string DescriptionAttack => TalkTable.Get(23);
    public override string DescriptionSupport => TalkTable.Get(24);

    protected override IEnumerator CombatActionMode2()
    {
        Combatant shotTarget = Target;
        // The player's target takes priority over Ashe's own, so she shoots at whatever the player
        // is fighting.
        if (Player.Character.Target != null)
        {
            shotTarget = Player.Character.Target;
        }
        // Levels 1-3 use shatterShot1, levels 4-6 use shatterShot2, and level 7 and above use
        // shatterShot3. For example, level 6 fails level < 4 but passes level < 7.
        if (level < 4)
        {
            yield return StartCoroutine(shatterShot1.Use(this, shotTarget));
        }
        else if (level < 7)
        {
            yield return StartCoroutine(shatterShot2.Use(this, shotTarget));
        }
        else
        {
            yield return StartCoroutine(shatterShot3.Use(this, shotTarget));
        }
        // The pause is started but not awaited, so this coroutine ends as soon as the shot has
        // completed.
        StartCoroutine(PauseBetweenAttacks(attackDelayTime));
    }

    protected override int GetLevelupMatrixValue(int n, int c)
    {
        return levelupMatrix[n - 1, c];
    }

    protected override void SetAttackRating(int n)
    {
        skills[5] = n;
    }

    protected override void OnCompanionModeChanged()
    {
        if (CompanionMode == CompanionModeType.Support)
        {
            myAnimationManager.PlayConversationAnimation(ConversationAnimationType.Nervous);
        }
        if (CompanionMode == CompanionModeType.Attack)
        {
            myAnimationManager.PlayConversationAnimation(ConversationAnimationType.Victory);
        }
        base.OnCompanionModeChanged();
    }
}
