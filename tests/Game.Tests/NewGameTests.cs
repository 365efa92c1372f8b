using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// A new game, from "New Game" through character creation, the intro cinematic and the first area's intro.
/// </summary>
public class NewGameTests
{
    static void Tap(string text)
    {
        Assert.True(EngineHost.TapButton(text), text + " in\n" + EngineHost.PrintScreen());
        EngineHost.Run(0.1f);
    }

    static void Tap(int button)
    {
        Assert.True(EngineHost.TapButton(button));
        EngineHost.Run(0.1f);
    }

    // Taps the centre of the picture drawn with that texture (the windows pick portraits and skills by touch).
    static void TapPicture(string texture)
    {
        foreach (EngineHost.ScreenItem item in EngineHost.ScreenItems)
            if (item.Texture == texture)
            {
                EngineHost.Tap(item.Rect.x + item.Rect.width / 2, item.Rect.y + item.Rect.height / 2);
                EngineHost.Run(0.1f);
                return;
            }
        Assert.Fail(texture + " not on the screen");
    }

    static void OpenCreation()
    {
        TestEngine.Reset();
        Scenes.RegisterAll();
        Application.LoadLevel(Constants.START_AREA_NAME);
        EngineHost.Run(3f);
        Tap("New Game");
    }

    static List<string> Kit()
    {
        List<string> kit = new List<string>();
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
        Tap("Create New Character");
        Tap("Next >");                          // male
        Tap("Next >");                          // white skin
        Tap("Next >");                          // brown hair
        Tap("Next >");                          // hairstyle
        for (int i = 0; i < 5; i++)
        {
            Tap("Increase");
        }
        Tap("Next >");
        TapPicture("wpnSword1Icon"); Tap("Add");
        TapPicture("wpnShield1Icon"); Tap("Add");
        TapPicture("skillCategoryRogueIcon");
        TapPicture("sklTrap1Icon"); Tap("Add");
        TapPicture("sklStealth1Icon"); Tap("Add");
        TapPicture("sklUnlock1Icon"); Tap("Add");
        Tap("Next >");
        Tap("Tolan");
        Assert.True(EngineHost.Type("Aldric of the Northern March"));
        EngineHost.Run(0.1f);
        Assert.Contains("[1: Aldric of the No]", EngineHost.PrintScreen());
        Tap("Next >");
        Tap("Choose Starter Pack");
        Tap("Warrior Pack: $0.99");
        Tap("Play");

        // the pack is not paid: after the wait the intro cinematic plays, its slides advance and a tap offers Skip
        EngineHost.Run(3f);
        Assert.Equal("cinematic0", Application.loadedLevelName);
        EngineHost.Run(5f);
        Assert.Contains("it remains the most powerful", EngineHost.PrintScreen());
        EngineHost.Tap(50, 50);
        EngineHost.Run(0.1f);
        Tap("Continue");
        EngineHost.Run(3f);
        Assert.Contains("straddle the vast Endless Lakes", EngineHost.PrintScreen());
        EngineHost.Tap(50, 50);
        EngineHost.Run(0.1f);
        Tap("Skip >>");

        // the first area: the party at its start, the area's intro, then the HUD
        EngineHost.Run(3f);
        Assert.Equal("AR1000", Application.loadedLevelName);
        Assert.True(Cutscene.Playing);
        Assert.False(Player.HUD.Visible);
        EngineHost.Run(25f);
        Assert.False(Cutscene.Playing);
        Assert.Contains("Stay close. Shar is no place to wander alone.", EngineHost.PrintScreen());   // Ashe, who joins
        Tap(1);
        EngineHost.Run(3f);
        Assert.True(Player.HUD.Visible);
        Assert.Contains("<Joystick>", EngineHost.PrintScreen());
        Assert.Equal(GameObject.Find("/WP_1000_FROM_START").transform.position, Player.Character.transform.position);
        Assert.Equal(3, CodexEngine.GetUnreadCount("Locations"));
        Assert.True(Settings.Tutorial);

        Assert.Equal("Aldric of the No Brodack", Player.Character.firstName + " " + Player.Character.lastName);
        Assert.Equal(1500, Player.Character.Coins);
        Assert.Null(CreationWindow.SelectedStarterPack);
        Assert.Equal(new[] { "it_po_healing", "it_po_healing", "it_po_healing", "it_po_antidote", "it_rg_crown*", "it_kt_trap",
            "it_kt_trap", "it_kt_trap", "it_sh_buckler1*", "it_ar_leather_northern*", "it_wp_longsword*" }, Kit());
        Assert.Equal("it_ar_leather_northern", Player.Character.Armour.name);
    }

    [Fact]
    public void AbilityAndSkillPointsAreSpentAndRefundedWithinTheRules()
    {
        OpenCreation();
        Tap("Create New Character");
        Tap("Next >"); Tap("Next >"); Tap("Next >"); Tap("Next >");

        // lowering an ability to the minimum of 3 gives its points back; raising stops at the maximum of 10
        Tap("Dexterity (DEX)");
        Tap("Decrease"); Tap("Decrease");
        Assert.False(EngineHost.TapButton("Decrease"));
        Assert.Equal(3, Player.Character.GetAbility(AbilityType.Dexterity));
        Assert.Contains("Points: 7]", EngineHost.PrintScreen());
        Tap("Strength (STR)");
        for (int i = 0; i < 5; i++)
        {
            Tap("Increase");
        }
        Assert.Equal(10, Player.Character.GetAbility(AbilityType.Strength));
        Assert.DoesNotContain("Increase", EngineHost.PrintScreen());
        Assert.DoesNotContain("Next >", EngineHost.PrintScreen());
        Tap("Reset");
        Assert.Equal(5, Player.Character.GetAbility(AbilityType.Strength));
        Assert.Equal(5, Player.Character.GetAbilityPoints());
        Tap("Endurance (END)");
        for (int i = 0; i < 5; i++)
        {
            Tap("Increase");
        }
        Tap("Next >");

        // a skill removed or reset gives its point back; the name screen only follows when all are spent
        TapPicture("wpnKnife1Icon"); Tap("Add");
        Assert.Equal(1, Player.Character.GetSkillRank(SkillType.Knife));
        Tap("Remove");
        Assert.Equal(0, Player.Character.GetSkillRank(SkillType.Knife));
        Assert.Equal(5, Player.Character.GetSkillPoints());
        foreach (string skill in new[] { "wpnKnife1Icon", "wpnSword1Icon", "wpnBlunt1Icon", "wpnAxe1Icon" })
        {
            TapPicture(skill); Tap("Add");
        }
        Assert.DoesNotContain("Next >", EngineHost.PrintScreen());
        Tap("Reset");
        Assert.Equal(0, Player.Character.GetSkillRank(SkillType.Axe));
        Assert.Equal(5, Player.Character.GetSkillPoints());
    }

    [Fact]
    public void AppearanceScreensFollowTheChoicesAndTheNameMustNotBeEmpty()
    {
        OpenCreation();
        Tap("Create New Character");
        Tap(2);                                 // female
        Tap("Next >");
        Tap(3);                                 // black skin: no hair colour to choose
        Tap("Next >");
        Assert.Contains("Character Hair\nSelect your hairstyle.", EngineHost.PrintScreen());
        Tap("< Previous");
        Assert.Contains("Character Skin Color", EngineHost.PrintScreen());
        Tap("Next >");
        Tap("Next >");
        for (int i = 0; i < 5; i++)
        {
            Tap("Increase");
        }
        Tap("Next >");
        foreach (string skill in new[] { "wpnKnife1Icon", "wpnSword1Icon", "wpnBlunt1Icon", "wpnAxe1Icon", "wpnBow1Icon" })
        {
            TapPicture(skill); Tap("Add");
        }
        Tap("Next >");
        Assert.Contains("[1: Devona]\n[2: Gaderian]", EngineHost.PrintScreen());
        Tap("Gaderian");
        Assert.True(EngineHost.Type(""));
        EngineHost.Run(0.1f);
        Assert.DoesNotContain("Next >", EngineHost.PrintScreen());

        // Cancel from the first screen returns to the start menu
        Tap("< Previous"); Tap("< Previous"); Tap("< Previous"); Tap("< Previous"); Tap("< Previous"); Tap("< Previous");
        Tap("Cancel");
        Assert.Contains("[1: New Game]", EngineHost.PrintScreen());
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
        foreach (string[] kit in kits)
        {
            OpenCreation();
            Tap("Select Pre-Generated Character");
            TapPicture(kit[0]);
            Assert.Contains(kit[1], EngineHost.PrintScreen());
            Tap("Next >");
            Tap("Play");
            EngineHost.Run(3f);
            Assert.Equal("cinematic0", Application.loadedLevelName);
            Assert.Equal(kit[1], Player.Character.firstName);
            List<string> expected = new List<string> { "it_po_healing", "it_po_healing", "it_po_healing", "it_po_antidote", "it_rg_crown*" };
            for (int i = 2; i < kit.Length; i++)
            {
                expected.Add(kit[i]);
            }
            Assert.Equal(expected, Kit());
        }
    }
}
