/*
 * Defines the Abbadas companion by overriding Companion hooks: a per-level stat table, a support
 * action that meditates and heals the player, a longer reach in support mode, and an animation on
 * each mode change. An attack command forces the companion out of support mode. The table is read
 * through GetLevelupMatrixValue, which takes a 1-based level.
 */
using System.Collections;
using UnityEngine;

public class Abbadas : Companion
{
    /// <summary>
    /// Ten rows of nineteen values, one row per level from 1 to 10.
    /// </summary>
    private int[,] levelupMatrix = new int[,]
    {
        { 21, 3, 8, 5, 6, 5, 6, 5, 0, 0, 0, 3, 1, 0, 0, 0, 10, 0, 3 },
        { 32, 3, 9, 5, 6, 5, 6, 5, 0, 0, 0, 3, 1, 0, 0, 0, 10, 0, 4 },
        { 43, 3, 10, 5, 6, 5, 6, 5, 0, 0, 0, 3, 1, 0, 0, 0, 10, 0, 5 },
        { 58, 4, 10, 5, 7, 5, 6, 5, 0, 0, 1, 2, 2, 1, 35, 0, 10, 0, 6 },
        { 70, 4, 10, 5, 7, 5, 6, 6, 0, 0, 1, 2, 2, 1, 40, 0, 10, 0, 6 },
        { 82, 4, 10, 5, 7, 5, 7, 6, 0, 0, 1, 2, 2, 1, 45, 0, 10, 0, 6 },
        { 94, 5, 10, 5, 8, 5, 7, 6, 0, 0, 2, 2, 3, 2, 50, 0, 10, 0, 7 },
        { 106, 5, 10, 5, 8, 5, 7, 7, 0, 0, 2, 2, 3, 2, 55, 0, 10, 0, 7 },
        { 118, 5, 10, 5, 8, 5, 8, 7, 0, 0, 2, 1, 3, 2, 60, 0, 10, 0, 7 },
        { 140, 5, 10, 5, 9, 5, 8, 7, 0, 0, 2, 1, 3, 2, 65, 0, 10, 0, 7 }
    };

    public override string Description => TalkTable.Get(19);
    public override string DescriptionAttack => TalkTable.Get(20);
    public override string DescriptionSupport => TalkTable.Get(21);

    /// <summary>
    /// Plays meditate twice, starting the second half a second before the first ends. It then heals
    /// the player by a twelfth of their maximum health, e.g. 5 * 120 / 60 = 10, and holds two
    /// seconds before the coroutine finishes.
    /// </summary>
    protected override IEnumerator CombatActionMode2()
    {
        myBillboard.PostCombatMessage("* Meditate *");
        float dur1 = myAnimationManager.PlayMeditate();
        yield return new WaitForSeconds(dur1 - 0.5f);
        float dur2 = myAnimationManager.PlayMeditate();
        yield return new WaitForSeconds(dur2);
        int healAmount = Mathf.CeilToInt(5 * Player.Character.GetMaxHealthPoints() / 60);
        Player.Character.ApplyHealth(healAmount);
        yield return new WaitForSeconds(2f);
    }

    protected override bool IsTargetInRange(Combatant target)
    {
        // In support mode, a non-null target counts as in range when it is within 30 units. A null
        // target or any other mode falls back to the base check.
        if (target != null && CompanionMode == CompanionModeType.Support)
        {
            return Geometry.IsWithinDistance(transform.position, target.transform.position, 30f);
        }
        return base.IsTargetInRange(target);
    }

    public override void CommandAttack(Combatant newTarget)
    {
        base.CommandAttack(newTarget);
        if (CompanionMode == CompanionModeType.Support)
        {
            CompanionMode = CompanionModeType.Attack;
        }
    }

    protected override int GetLevelupMatrixValue(int n, int c)
    {
        // Level n reads row n - 1, so a level below 1 or above 10 throws IndexOutOfRangeException.
        return levelupMatrix[n - 1, c];
    }

    protected override void SetAttackRating(int n)
    {
        skills[2] = n;
    }

    protected override void OnCompanionModeChanged()
    {
        if (CompanionMode == CompanionModeType.Support)
        {
            myAnimationManager.PlayMeditate();
        }
        if (CompanionMode == CompanionModeType.Attack)
        {
            myAnimationManager.PlayConversationAnimation(ConversationAnimationType.Victory);
        }
        base.OnCompanionModeChanged();
    }
}
