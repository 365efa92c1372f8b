/*
 * Drives a new game through taps on the drawn screen. OpenCreation resets the engine, loads the
 * start scene and taps New Game. Each test then walks the creation screens by button label, by
 * list position, or by picture through TapPicture. It checks the character, the levels that load
 * and the starting kit. Kit reads the inventory into a list of names with a star on equipped
 * items, so each kit check tests both order and what is worn. The pre-generated test calls
 * OpenCreation once per character, so every kit is made from a fresh start.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// A new game, from "New Game" through character creation, the intro cinematic and the first area's intro.
/// </summary>
public class NewGameTests
{
    // Taps the centre of the picture drawn with that texture (the windows pick portraits and skills by touch).
    static void TapPicture(string texture)
    {
        // Searches the items the last frame drew, in their screen order, and the first item with a
        // matching texture wins; a texture drawn twice is only ever tapped at its first place.
        foreach (EngineHost.ScreenItem item in EngineHost.ScreenItems)
            if (item.Texture == texture)
            {
                // Taps the rectangle's centre, so the touch lands inside the picture whatever its
                // size; for a rect at x 100 with width 64, the tap goes to x 132, and y is found
                // the same way.
                EngineHost.Tap(item.Rect.x + item.Rect.width / 2, item.Rect.y + item.Rect.height / 2);
                // Runs a tenth of a second so the window handles the touch before the next tap or
                // check.
                EngineHost.Run(0.1f);
                return;
            }
        // Stops the test at once when no drawn item uses the texture, rather than going on to tap
        // buttons on the wrong screen.
        Assert.Fail(texture + " not on the screen");
    }

    static void OpenCreation()
    {
        // Called at the start of every test here and on each pass of the pre-generated loop, so no
        // run begins on the previous run's character.
        TestEngine.Reset();
        Scenes.RegisterAll();
        Application.LoadLevel(Constants.START_AREA_NAME);
        EngineHost.Run(3f);
        // Three seconds lets the start scene come up before its New Game button is tapped.
        Tap("New Game", 0.1f);
    }

    static List<string> Kit()
    {
        List<string> kit = new List<string>();
        // Lists the inventory in its own order and marks each equipped item with a trailing star,
        // so an equipped longsword gives it_wp_longsword*; the checks compare whole lists, so
        // order matters.
        for (int i = 0; i < Player.Inventory.GetInventorySize(); i++)
        {
            InventoryItem item = Player.Inventory.GetInventoryItem(i);
            kit.Add(item.name + (item.IsEquipped() ? "*" : ""));
        }
        return kit;
    }

    [Fact]
    public void NewCharacterIsMadeThenTheIntroPlaysAndTheFirstAreaOpens()
    {
        OpenCreation();
        Tap("Create New Character", 0.1f);
        Tap("Next >", 0.1f);                          // male
        Tap("Next >", 0.1f);                          // white skin
        Tap("Next >", 0.1f);                          // brown hair
        Tap("Next >", 0.1f);                          // hairstyle
        // Spends the five ability points on the selected ability; Next > is only offered once
        // every point is spent, as the rules test checks.
        for (int i = 0; i < 5; i++)
        {
            Tap("Increase", 0.1f);
        }
        Tap("Next >", 0.1f);
        // Five skill points go on two weapon skills, then on three rogue skills reached through
        // the rogue category tab; each picture must be tapped before Add takes that skill.
        TapPicture("wpnSword1Icon"); Tap("Add", 0.1f);
        TapPicture("wpnShield1Icon"); Tap("Add", 0.1f);
        TapPicture("skillCategoryRogueIcon");
        TapPicture("sklTrap1Icon"); Tap("Add", 0.1f);
        TapPicture("sklStealth1Icon"); Tap("Add", 0.1f);
        TapPicture("sklUnlock1Icon"); Tap("Add", 0.1f);
        Tap("Next >", 0.1f);
        Tap("Tolan", 0.1f);
        Assert.True(EngineHost.Type("Aldric of the Northern March"));
        EngineHost.Run(0.1f);
        // The typed name is 28 characters long and is cut to its first 16, giving "Aldric of the
        // No"; the same cut name comes back later in firstName.
        Assert.Contains("[1: Aldric of the No]", EngineHost.PrintScreen());
        Tap("Next >", 0.1f);
        Tap("Choose Starter Pack", 0.1f);
        // The $0.99 pack is chosen but not paid for, so the game starts without it and
        // SelectedStarterPack is null at the end.
        Tap("Warrior Pack: $0.99", 0.1f);
        Tap("Play", 0.1f);

        // the pack is not paid: after the wait the intro cinematic plays, its slides advance and a tap offers Skip
        EngineHost.Run(3f);
        // The cinematic is a level of its own, named cinematic0, and loads before the first area.
        Assert.Equal("cinematic0", Application.loadedLevelName);
        EngineHost.Run(5f);
        Assert.Contains("it remains the most powerful", EngineHost.PrintScreen());
        // A tap during the cinematic brings up its buttons: the first time, Continue moves on to
        // the next slides; the second time, Skip >> ends the cinematic.
        EngineHost.Tap(50, 50);
        EngineHost.Run(0.1f);
        Tap("Continue", 0.1f);
        EngineHost.Run(3f);
        Assert.Contains("straddle the vast Endless Lakes", EngineHost.PrintScreen());
        EngineHost.Tap(50, 50);
        EngineHost.Run(0.1f);
        Tap("Skip >>", 0.1f);

        // the first area: the party at its start, the area's intro, then the HUD
        EngineHost.Run(3f);
        Assert.Equal("AR1000", Application.loadedLevelName);
        // On arrival the area's intro cutscene runs with the HUD hidden; 25 seconds lets it finish
        // and bring up a dialogue line.
        Assert.True(Cutscene.Playing);
        Assert.False(Player.HUD.Visible);
        EngineHost.Run(25f);
        Assert.False(Cutscene.Playing);
        Assert.Contains("Stay close. Shar is no place to wander alone.", EngineHost.PrintScreen());   // Ashe, who joins
        // Tapping the first reply ends that conversation, and the HUD returns after it.
        Tap(1, 0.1f);
        EngineHost.Run(3f);
        Assert.True(Player.HUD.Visible);
        Assert.Contains("<Joystick>", EngineHost.PrintScreen());
        // The party stands at the area's start waypoint, which is found by its path at the scene
        // root.
        Assert.Equal(GameObject.Find("/WP_1000_FROM_START").transform.position, Player.Character.transform.position);
        Assert.Equal(3, CodexEngine.GetUnreadCount("Locations"));
        Assert.True(Settings.Tutorial);

        // The stored first name is the cut one, joined to the last name the character was given
        // during creation.
        Assert.Equal("Aldric of the No Brodack", Player.Character.firstName + " " + Player.Character.lastName);
        // These 1500 coins and the kit below are the start without a starter pack: potions, the
        // crown ring, three traps that follow the trap skill, and the worn shield, armour and
        // longsword.
        Assert.Equal(1500, Player.Character.Coins);
        Assert.Null(CreationWindow.SelectedStarterPack);
        Assert.Equal(new[] { "it_po_healing", "it_po_healing", "it_po_healing", "it_po_antidote", "it_rg_crown*", "it_kt_trap",
            "it_kt_trap", "it_kt_trap", "it_sh_buckler1*", "it_ar_leather_northern*", "it_wp_longsword*" }, Kit());
        // Armour holds the worn armour item, the same one Kit marks with a star.
        Assert.Equal("it_ar_leather_northern", Player.Character.Armour.name);
    }

    [Fact]
    public void AbilityAndSkillPointsAreSpentAndRefundedWithinTheRules()
    {
        OpenCreation();
        Tap("Create New Character", 0.1f);
        Tap("Next >", 0.1f); Tap("Next >", 0.1f); Tap("Next >", 0.1f); Tap("Next >", 0.1f);

        // lowering an ability to the minimum of 3 gives its points back; raising stops at the maximum of 10
        Tap("Dexterity (DEX)", 0.1f);
        Tap("Decrease", 0.1f); Tap("Decrease", 0.1f);
        // TapButton returns false when no Decrease button is drawn, so a third decrease is refused
        // at the minimum.
        Assert.False(EngineHost.TapButton("Decrease"));
        Assert.Equal(3, Player.Character.GetAbility(AbilityType.Dexterity));
        // The 5 starting points plus the 2 freed by taking dexterity from 5 down to 3 give 7.
        Assert.Contains("Points: 7]", EngineHost.PrintScreen());
        Tap("Strength (STR)", 0.1f);
        for (int i = 0; i < 5; i++)
        {
            Tap("Increase", 0.1f);
        }
        // Five raises take strength from 5 to 10 and leave 2 points; Increase disappears at the
        // maximum, and Next > stays hidden while points remain.
        Assert.Equal(10, Player.Character.GetAbility(AbilityType.Strength));
        Assert.DoesNotContain("Increase", EngineHost.PrintScreen());
        Assert.DoesNotContain("Next >", EngineHost.PrintScreen());
        // Reset puts every ability back to 5 and the points back to 5, undoing the dexterity
        // change as well.
        Tap("Reset", 0.1f);
        Assert.Equal(5, Player.Character.GetAbility(AbilityType.Strength));
        Assert.Equal(5, Player.Character.GetAbilityPoints());
        Tap("Endurance (END)", 0.1f);
        for (int i = 0; i < 5; i++)
        {
            Tap("Increase", 0.1f);
        }
        Tap("Next >", 0.1f);

        // a skill removed or reset gives its point back; the name screen only follows when all are spent
        TapPicture("wpnKnife1Icon"); Tap("Add", 0.1f);
        // Removing the only knife rank gives that point back, so all 5 skill points are free
        // again.
        Assert.Equal(1, Player.Character.GetSkillRank(SkillType.Knife));
        Tap("Remove", 0.1f);
        Assert.Equal(0, Player.Character.GetSkillRank(SkillType.Knife));
        Assert.Equal(5, Player.Character.GetSkillPoints());
        // Four skills spend four of the five points, so Next > stays hidden; Reset then clears
        // every rank, axe included, and gives all five points back.
        foreach (string skill in new[] { "wpnKnife1Icon", "wpnSword1Icon", "wpnBlunt1Icon", "wpnAxe1Icon" })
        {
            TapPicture(skill); Tap("Add", 0.1f);
        }
        Assert.DoesNotContain("Next >", EngineHost.PrintScreen());
        Tap("Reset", 0.1f);
        Assert.Equal(0, Player.Character.GetSkillRank(SkillType.Axe));
        Assert.Equal(5, Player.Character.GetSkillPoints());
    }

    [Fact]
    public void AppearanceScreensFollowTheChoicesAndTheNameMustNotBeEmpty()
    {
        OpenCreation();
        Tap("Create New Character", 0.1f);
        Tap(2, 0.1f);                                 // female
        Tap("Next >", 0.1f);
        Tap(3, 0.1f);                                 // black skin: no hair colour to choose
        Tap("Next >", 0.1f);
        // With black skin, Next > goes from skin straight to hairstyle, and < Previous goes back
        // to skin, so the hair colour screen is skipped both ways.
        Assert.Contains("Character Hair\nSelect your hairstyle.", EngineHost.PrintScreen());
        Tap("< Previous", 0.1f);
        Assert.Contains("Character Skin Color", EngineHost.PrintScreen());
        Tap("Next >", 0.1f);
        // These two taps leave the skin screen and then the hairstyle screen, reaching the
        // abilities.
        Tap("Next >", 0.1f);
        for (int i = 0; i < 5; i++)
        {
            Tap("Increase", 0.1f);
        }
        Tap("Next >", 0.1f);
        // Five weapon skills spend all five skill points, so Next > is offered.
        foreach (string skill in new[] { "wpnKnife1Icon", "wpnSword1Icon", "wpnBlunt1Icon", "wpnAxe1Icon", "wpnBow1Icon" })
        {
            TapPicture(skill); Tap("Add", 0.1f);
        }
        Tap("Next >", 0.1f);
        // For this female character, the name screen lists these two names in this order.
        Assert.Contains("[1: Devona]\n[2: Gaderian]", EngineHost.PrintScreen());
        Tap("Gaderian", 0.1f);
        // Typing an empty string clears the name, and Next > is then withheld, so an empty name
        // cannot go forward.
        Assert.True(EngineHost.Type(""));
        EngineHost.Run(0.1f);
        Assert.DoesNotContain("Next >", EngineHost.PrintScreen());

        // Cancel from the first screen returns to the start menu
        Tap("< Previous", 0.1f); Tap("< Previous", 0.1f); Tap("< Previous", 0.1f); Tap("< Previous", 0.1f); Tap("< Previous", 0.1f); Tap("< Previous", 0.1f);
        // Each < Previous steps back one screen until Cancel is offered.
        Tap("Cancel", 0.1f);
        Assert.Contains("[1: New Game]", EngineHost.PrintScreen());
        // After a cancel the character wears no armour, so no creation kit was handed out.
        Assert.Null(Player.Character.Armour);
    }

    [Fact]
    public void PreGeneratedCharactersStartWithTheKitOfTheirSkills()
    {
        // portrait, first name, then the kit after the potions and the crown ring
        string[][] kits =
        {
            new[] { "portrait60", "Imara", "it_ar_leather_northern*", "it_wp_longsword*" },
            new[] { "portrait28", "Tarek", "it_sh_buckler1*", "it_ar_leather_northern*", "it_wp_club*" },
            new[] { "portrait23", "Corin", "it_kt_trap", "it_kt_trap", "it_kt_trap", "it_ar_leather_northern*", "it_wp_longbow*" }
        };
        // Each kit reopens creation after a reset, so one character's items cannot carry into the
        // next.
        foreach (string[] kit in kits)
        {
            OpenCreation();
            Tap("Select Pre-Generated Character", 0.1f);
            TapPicture("portrait45");                 // Lysa, a knife fighter, picked and left from the starter packs
            // Next > then < Previous returns to the portrait choice, so the later pick must
            // replace the earlier one.
            Tap("Next >", 0.1f);
            Tap("< Previous", 0.1f);
            TapPicture(kit[0]);
            Assert.Contains(kit[1], EngineHost.PrintScreen());
            Tap("Next >", 0.1f);
            // Play leads straight to the cinematic, and the kit is already in the inventory when
            // it loads.
            Tap("Play", 0.1f);
            EngineHost.Run(3f);
            Assert.Equal("cinematic0", Application.loadedLevelName);
            Assert.Equal(kit[1], Player.Character.firstName);
            // Every kit begins with the same five items before the skill-based ones; the third
            // row, for example, adds three traps, an armour and a longbow after them.
            List<string> expected = new List<string> { "it_po_healing", "it_po_healing", "it_po_healing", "it_po_antidote", "it_rg_crown*" };
            for (int i = 2; i < kit.Length; i++)
            {
                expected.Add(kit[i]);
            }
            Assert.Equal(expected, Kit());
        }
    }
}
