using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// The HUD in an area, as the start program shows it (its GUITextures and GUITexts are on the printed screen): the
/// portrait and the navigation bar to the options, the context action that a trigger advertises, and moving.
/// </summary>
public class HudTests
{
    // GUI coordinates where Scenes places the player's portrait and the joystick
    const float PortraitX = 71.7f, PortraitY = 76.8f;
    const float JoystickX = 122.9f, JoystickY = 629.8f;

    // A door a step ahead of the party, with the trigger that offers to open it
    static void AlleyDoor(bool locked)
    {
        GameObject go = Scenes.Object("Door - Alley", null, typeof(Door), typeof(BoxCollider), typeof(Lock));
        // The trigger box is 3 deep around a door 2 ahead, so it spans z 0.5 to 3.5 in front of
        // the party at the origin.
        go.transform.position = new Vector3(0f, 0f, 2f);
        ((Lock)go.GetComponent(typeof(Lock))).isLocked = locked;
        Door door = (Door)go.GetComponent(typeof(Door));
        door.DisplayName = "Alley Door";
        door.guid = "DOOR_ALLEY";
        GameObject trigger = Scenes.Object("Trigger", go.transform, typeof(BoxCollider), typeof(TriggerHudActionOpen));
        BoxCollider box = (BoxCollider)trigger.GetComponent(typeof(BoxCollider));
        box.isTrigger = true;
        box.size = new Vector3(3f, 2f, 3f);
        ((TriggerHudActionOpen)trigger.GetComponent(typeof(TriggerHudActionOpen))).actionType = HudActionType.OpenDoor;
        Scenes.Fill(go);
    }

    // The area's ground, for taps to walk to
    static void Ground()
    {
        GameObject ground = Scenes.Object("Ground", null, typeof(BoxCollider));
        // A box 1 high centred at -0.5 has its top at y 0, where the party stands.
        ground.transform.position = new Vector3(0f, -0.5f, 0f);
        ((BoxCollider)ground.GetComponent(typeof(BoxCollider))).size = new Vector3(100f, 1f, 100f);
    }

    [Fact]
    public void PortraitOpensTheInventoryWhoseTabsLeadToTheMapAndTheOptionsAndBack()
    {
        StartIn("AR1100", null);
        string hud = EngineHost.PrintScreen();
        Assert.Contains("<Joystick>", hud);
        Assert.Contains("Codex Updated", hud);   // the area's codex entries, on the message line
        Assert.Contains("<LevelupButton>", hud);   // the new character's points are still to spend

        EngineHost.Tap(PortraitX, PortraitY);
        EngineHost.Run(0.2f);
        Assert.Contains("<inventorySlotWeaponIcon>", EngineHost.PrintScreen());
        // The inventory pauses the game, and closing the options further on unpauses it.
        Assert.True(Game.Paused);
        Tap("Map");
        Assert.Contains("No Map\nThe Oblong\n", EngineHost.PrintScreen());

        // the options open each window that closes back to them
        Tap("Options");
        Tap("Settings");
        Assert.Contains("Graphics Settings", EngineHost.PrintScreen());
        Tap("Close");
        Tap("Ossian Store");
        Tap("Close");
        // Settings and the store each close back to the options, whose list is unchanged.
        Assert.Contains("[1: Save Game]\n[2: Settings]\n[3: Help]\n[4: Debug Codes]\n[5: Ossian Store]", EngineHost.PrintScreen());
        Tap("Close");
        Assert.Contains("<Joystick>", EngineHost.PrintScreen());
        Assert.False(Game.Paused);

        // the level-up marker opens the character sheet
        Tap("<LevelupButton>");
        // The level-up marker enables the player's own CharacterWindow component.
        Assert.True(((CharacterWindow)Player.Object.GetComponent(typeof(CharacterWindow))).enabled);
    }

    [Fact]
    public void ACompanionsWordsDuringAFadingMessageStayOnTheMessageLine()
    {
        StartIn("arena", null);
        Player.HUD.DisplayMessage("Door Locked", HudMessageType.Normal);
        // This runs long enough that the first message is fading when the companion speaks.
        EngineHost.Run(3.15f);
        Player.HUD.DisplayCompanionMessage("Watch out!", null);
        EngineHost.Run(1f);
        Assert.Contains("Watch out!", EngineHost.PrintScreen());
    }

    [Fact]
    public void DoorTriggerAdvertisesOpeningOnTheActionButtonWhichOpensTheDoor()
    {
        StartIn("AR1200", delegate { AlleyDoor(false); });
        Door door = (Door)GameObject.Find("/Door - Alley").GetComponent(typeof(Door));
        Assert.Contains("<actionButtonDoorTexture>", EngineHost.PrintScreen());
        Assert.Contains("Alley Door", EngineHost.PrintScreen());

        Tap("<actionButtonDoorTexture>");
        EngineHost.Run(1f);
        Assert.True(door.Opened);
        Assert.DoesNotContain("<actionButtonDoorTexture>", EngineHost.PrintScreen());   // an open door offers nothing more
    }

    [Fact]
    public void ADoorAScriptMadeActiveStillOffersToOpen()
    {
        StartIn("AR1200", delegate { AlleyDoor(false); });
        // Clears the button first, so only the door becoming active can bring its action back.
        Player.HUD.AdvertiseAction(HudActionType.None, false, null);
        Script.SetActive("Door - Alley", true);
        EngineHost.Run(0.2f);
        Assert.Contains("<actionButtonDoorTexture>", EngineHost.PrintScreen());
    }

    [Fact]
    public void LockedDoorOffersUnlockingButNothingDuringCombat()
    {
        StartIn("AR1200", delegate { AlleyDoor(true); });
        Assert.Contains("<actionButtonUnlockTexture>", EngineHost.PrintScreen());

        // once a fight starts the button attacks, and the door's trigger can't take it back
        Player.HUD.AdvertiseAction(HudActionType.None, false, null);
        Player.HUD.SetCombat(true);
        EngineHost.Run(0.5f);
        Assert.Contains("<actionButtonAttackTexture>", EngineHost.PrintScreen());
        Assert.DoesNotContain("<actionButtonUnlockTexture>", EngineHost.PrintScreen());
    }

    [Fact]
    public void TapOnTheGroundWalksThereOnlyWithTouchMovementAndNeverFromTheJoystick()
    {
        StartIn("AR1200", Ground);
        Transform player = Player.Character.transform;

        EngineHost.Tap(512f, 300f);
        EngineHost.Run(1f);
        Assert.Equal(Vector3.zero, player.position);   // touch movement is off by default

        Settings.TouchMovement = true;
        EngineHost.Tap(JoystickX, JoystickY);
        EngineHost.Run(1f);
        Assert.Equal(Vector3.zero, player.position);   // the joystick takes the finger

        EngineHost.Tap(512f, 300f);
        EngineHost.Run(1f);
        // The tap lands on the ground straight ahead, so the walk goes along +z with no sideways
        // drift.
        Assert.True(player.position.z > 2f && Mathf.Abs(player.position.x) < 0.1f, "at " + player.position.z);
    }

    [Fact]
    public void JoystickWalksAheadOfTheCameraButNotWhileAWindowHidesTheHud()
    {
        StartIn("AR1200", Ground);
        Transform player = Player.Character.transform;
        // Up on the stick is +z, straight ahead of the camera.
        Player.MovementData.SetMoveJoystick(new Vector2(0f, 1f));
        EngineHost.Run(1f);
        Assert.True(player.position.z > 1f && Mathf.Abs(player.position.x) < 0.1f, "at " + player.position.z);

        Vector3 before = player.position;
        // The window hides the HUD. The stick's input stays set, yet the position is compared
        // exactly, so even a tiny drift fails.
        Player.GUI.ShowInventoryWindow();
        EngineHost.Run(1f);
        Assert.Equal(before, player.position);
    }
}
