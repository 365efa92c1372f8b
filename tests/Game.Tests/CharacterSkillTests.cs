/*
 * Drives the start scene through xUnit facts that level a fresh character, spend its ability and
 * skill points, and check the character sheet, skill window and action bar by tapping labels and
 * reading the printed screen. Each fact begins from NewCharacter, so every point count asserted
 * later comes only from the levels gained and ranks learned inside that fact. Slot reads a
 * HudActionSlot by its child index under the action bar, so the bar's child order is what the slot
 * numbers mean. The UI facts run the engine between taps so that windows have opened before their
 * text is read.
 */
using System;
using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// The character sheet and level-up (J10), and the skill window with the action bar (J11), through the start scene's
/// player and HUD.
/// </summary>
public class CharacterSkillTests
{
    // The start scene's player, a new character with no points left, in an area when asked.
    static Player NewCharacter(bool inArea)
    {
        StartScene(null, null);
        Player.Character.Create(GenderType.Male);
        // Applying -100 to each pool leaves nothing to spend; the level-up fact asserts 3 skill
        // and 1 ability point right after level 2, which holds only if both pools start empty.
        Player.Character.ApplySkillPoints(-100);
        Player.Character.ApplyAbilityPoints(-100);
        if (inArea)
        {
            // Only facts that tap the HUD or open a window ask for the area; the rules-only facts
            // leave inArea false.
            Enter("arena");
        }
        return Player.Character;
    }

    static HudActionSlot Slot(int slot)
    {
        // slot is a child index, so Slot(0) is the bar's first slot; GetSlotAction and IsEmpty
        // then take the side.
        return (HudActionSlot)Player.HUD.ActionBar.transform.GetChild(slot).GetComponent(typeof(HudActionSlot));
    }

    [Fact]
    public void ALevelGainedIsSpentOnTheSheetOpenedByTheMarker()
    {
        Player player = NewCharacter(true);
        // 1000 XP is exactly the level 2 threshold: the threshold fact shows 999 leaves the
        // character at level 1.
        player.ApplyExperiencePoints(1000);
        Assert.Equal(2, player.level);
        // Half a second lets the level-up window open, Close dismisses it, and five more seconds
        // pass before the HUD text is checked.
        EngineHost.Run(0.5f);
        Tap("Close");
        EngineHost.Run(5f);
        Assert.Contains("Level Gained: 2", EngineHost.PrintScreen());

        Tap("<LevelupButton>");
        string sheet = EngineHost.PrintScreen();
        Assert.Contains("Level: 2", sheet);
        // The sheet shows the XP still needed, which is the level 3 threshold of 3000 minus the XP
        // held.
        Assert.Contains("XP to Level Up:\n" + (3000 - player.GetXP()), sheet);
        Assert.Contains("[7: Points: 1]", sheet);
        Tap("Endurance (END)");
        Tap("Increase");
        // One ability point raises Endurance by one, to 6 here, which uses up the single point
        // that level 2 grants.
        Assert.Equal(6, player.GetAbility(AbilityType.Endurance));
        Assert.Equal(0, player.GetAbilityPoints());
        // With no points left the Increase button is gone from the sheet.
        Assert.DoesNotContain("Increase", EngineHost.PrintScreen());
        // Maximum health must follow the rules' formula once Endurance changes.
        Assert.Equal(Rules.GetMaximumHealthPoints(player), player.GetMaxHealthPoints());
    }

    [Fact]
    public void TheSheetListsResistanceToCurseDamageAndToCurseEffectsApart()
    {
        Player player = NewCharacter(true);
        player.ApplyDamageAdjustment(DamageType.Curse, 2);
        player.ApplyEffectAdjustment(EffectType.Curse, 10);
        Player.GUI.ShowCharacterSheetWindow();
        EngineHost.Run(0.2f);
        string sheet = EngineHost.PrintScreen();
        // "* Curse:" is not a substring of "* Curse Effect:", so each Contains proves that its own
        // line is on the sheet.
        Assert.Contains("* Curse:", sheet);
        Assert.Contains("* Curse Effect:", sheet);
    }

    [Fact]
    public void ASkillRankLearnedGoesOnTheActionBarAndCanBeMovedAndCleared()
    {
        Player player = NewCharacter(true);
        player.ApplyExperiencePoints(1000);
        EngineHost.Run(0.5f);
        Tap("Close");
        Tap("<LevelupButton>");
        Tap("Skills");
        Tap("<skillCategoryAttackIcon>");
        Assert.Contains("Cripple I\nRequirements: None\nCooldown: 25", EngineHost.PrintScreen());
        // Add learns rank 1 for one of level 2's three points, leaving 2, and places the attack in
        // the first slot of the first side.
        Tap("Add");
        Assert.Equal(1, player.GetAttackRank(AttackType.Cripple));
        Assert.Equal(2, player.GetSkillPoints());
        Assert.Equal((int)AttackType.Cripple, Slot(0).GetSlotAction(0));

        // a rank needs the one below it: Cripple II also needs level 4
        Tap("<atkCripple2Icon>");
        Assert.Contains("Cripple II\nRequirements: Level 4 DEX 6", EngineHost.PrintScreen());
        // At level 2 the level 4 requirement fails, so no Add button is offered.
        Assert.DoesNotContain("Add", EngineHost.PrintScreen());

        // slot it on the second side's fourth slot (buttons: 5 filters, then the sides' slots), then clear it
        Tap("<atkCripple1Icon>");
        Tap("Slot");
        Assert.Contains("Select a slot for Cripple I", EngineHost.PrintScreen());
        Tap(5 + 6 + 4);
        // Slotting moves the action: its old place is empty once it sits in the fourth slot of the
        // second side.
        Assert.True(Slot(0).IsEmpty(0));
        Assert.Equal((int)AttackType.Cripple, Slot(3).GetSlotAction(1));
        Tap("Edit");
        // After Edit, tapping the same slot clears it, so the attack is on no slot of the bar at
        // all.
        Tap(5 + 6 + 4);
        Assert.False(Player.HUD.ActionBar.Contains(AttackType.Cripple));
    }

    [Fact]
    public void LevelsComeAtTheTableThresholdsUpToTheCap()
    {
        Player player = NewCharacter(false);
        // 999 XP stays at level 1; one more XP reaches 1000 and level 2, which grants 3 skill
        // points and 1 ability point.
        player.ApplyExperiencePoints(999);
        Assert.Equal(1, player.level);
        player.ApplyExperiencePoints(1);
        Assert.Equal(2, player.level);
        Assert.Equal(3, player.GetSkillPoints());
        Assert.Equal(1, player.GetAbilityPoints());

        // Eight calls, each adding the XP listed for level 10, are expected to reach the cap at
        // level 10.
        for (int n = 0; n < 8; n++)
        {
            player.ApplyExperiencePoints(Rules.GetExperienceForLevel(10));
        }
        Assert.Equal(10, player.level);
        int xp = player.GetXP();
        // At the cap, 5000 more XP adds nothing; nine levels gained give 9 × 3 = 27 skill points
        // and 9 ability points.
        player.ApplyExperiencePoints(5000);
        Assert.Equal(10, player.level);
        Assert.Equal(xp, player.GetXP());
        Assert.Equal(27, player.GetSkillPoints());
        Assert.Equal(9, player.GetAbilityPoints());

        Player.GUI.ShowCharacterSheetWindow();
        EngineHost.Run(0.2f);
        // At the cap the sheet shows "Maximum" in place of a remaining XP count.
        Assert.Contains("XP to Level Up:\nMaximum", EngineHost.PrintScreen());
    }

    [Fact]
    public void RanksNeedTheRankBelowLevelAndAbilityAndRemovingOneRefundsItsPoint()
    {
        Player player = NewCharacter(false);
        player.ApplySkillPoints(2);
        Skill knife1 = SkillEngine.GetSkill(SkillType.Knife, 1);
        Skill knife2 = SkillEngine.GetSkill(SkillType.Knife, 2);
        // Rank 2 cannot be learned before rank 1, and rank 1 cannot be learned a second time.
        Assert.False(knife2.CanLearn(player));
        knife1.Learn(player);
        Assert.False(knife1.CanLearn(player));
        Assert.False(knife2.CanLearn(player));
        // Three calls adding the XP listed for level 4 bring the character to level 4, yet the
        // Dexterity requirement still fails until it is set to 6.
        player.ApplyExperiencePoints(Rules.GetExperienceForLevel(4));
        player.ApplyExperiencePoints(Rules.GetExperienceForLevel(4));
        player.ApplyExperiencePoints(Rules.GetExperienceForLevel(4));
        Assert.Equal(4, player.level);
        Assert.False(knife2.CanLearn(player));
        player.SetAbility(AbilityType.Dexterity, 6);
        Assert.True(knife2.CanLearn(player));

        // a spell removed gives its point back and leaves the action bar; the starting Heal stays
        int points = player.GetSkillPoints();
        Skill fire = SkillEngine.GetSkill(SpellType.Fire, 1);
        fire.Learn(player);
        Player.HUD.ActionBar.Add(SpellType.Fire);
        Assert.Equal(points - 1, player.GetSkillPoints());
        // Unlearning refunds the point that Learn spent and takes the spell off the action bar.
        fire.Unlearn(player);
        Assert.Equal(0, player.GetSpellRank(SpellType.Fire));
        Assert.Equal(points, player.GetSkillPoints());
        Assert.False(Player.HUD.ActionBar.Contains(SpellType.Fire));
        // Heal is held from the start and cannot be unlearned.
        Assert.False(SkillEngine.GetSkill(SpellType.Heal, 1).CanUnlearn(player));

        int health = player.GetMaxHealthPoints();
        SkillEngine.GetSkill(SkillType.Toughness, 1).Learn(player);
        Assert.Equal(health + 10, player.GetMaxHealthPoints());
    }

    [Fact]
    public void TheActionBarFillsOneSideThenTheNextAndEveryAttackFitsIt()
    {
        Player player = NewCharacter(false);
        HudActionBar bar = Player.HUD.ActionBar;
        // The loop runs over the SpellType values from Fire to Heal in declaration order; the
        // asserts show they fill the first side, ending in Slot(5), before Rage starts the second
        // side.
        for (SpellType spell = SpellType.Fire; spell <= SpellType.Heal; spell++)
        {
            player.ActionLearnSpell(spell, 1);
            bar.Add(spell);
        }
        player.ActionLearnAttack(AttackType.Rage, 1);
        bar.Add(AttackType.Rage);
        Assert.Equal((int)SpellType.Heal, Slot(5).GetSlotAction(0));
        Assert.Equal((int)AttackType.Rage, Slot(0).GetSlotAction(1));

        // set elsewhere, an action moves; the toggle skips the sides left empty
        bar.SetAttack(AttackType.Rage, 0, 2);
        Assert.True(Slot(0).IsEmpty(1));
        bar.Toggle();
        // The first int of the serialized bar is read after each toggle: 0 while only the first
        // side and Rage's new place hold actions, 2 once Earth is also set.
        Assert.Equal(0, new ByteStream(bar.ToArray()).ReadInt());
        bar.SetSpell(SpellType.Earth, 2, 0);
        bar.Toggle();
        Assert.Equal(2, new ByteStream(bar.ToArray()).ReadInt());

        // Every attack except None is learned at rank 1 and set into the same place in turn, and
        // each must show an icon there.
        foreach (AttackType attack in Enum.GetValues(typeof(AttackType)))
        {
            if (attack != AttackType.None)
            {
                player.ActionLearnAttack(attack, 1);
                bar.SetAttack(attack, 1, 1);
                Assert.Equal(1, player.GetAttackRank(attack));
                Assert.NotNull(bar.GetSlotIcon(1, 1));
            }
        }
    }
}
