/*
 * Builds small areas through StartIn and Scenes and adds the objects each test needs with the
 * helpers at the top. The tests then drive cutscenes, triggers, doors, traps, readables, books and
 * secrets through taps, script calls and simulated time. The helpers place objects on the ground
 * plane at a chosen z and give them trigger spheres, so moving the player or an enemy along z
 * decides which triggers it enters. Results are read from plot flags, the journal, the codex,
 * Stats counters or the printed screen. Several tests load the same area again with Level.Load to
 * check which state survives the reload.
 */
using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// The scripted world (J16, J17, J21, J22): cutscenes and chapter cinematics, area events and triggers, doors,
/// placeables and items with their event scripts, traps, readables and secrets, in areas built by the start program's
/// builders with the content each test adds.
/// </summary>
public class WorldEventTests
{
    /// <summary>
    /// Moves an object onto the ground plane at (x, 0, z) and returns it, so an object can be
    /// created and placed in one expression.
    /// </summary>
    static GameObject At(GameObject go, float x, float z)
    {
        go.transform.position = new Vector3(x, 0f, z);
        return go;
    }

    // A scene object with the trigger that advertises its action on the HUD, and a model (hidden when asked)
    static GameObject Thing(string name, System.Type kind, HudActionType action, bool hidden, float z)
    {
        GameObject go = Scenes.Object(name, null, kind);
        Scenes.Object("Model", go.transform, typeof(MeshRenderer)).SetActive(!hidden);
        // Only OpenDoor gets TriggerHudActionOpen; every other action uses the plain
        // TriggerHudAction, and both are configured through the TriggerHudAction cast below.
        System.Type hud = action == HudActionType.OpenDoor ? typeof(TriggerHudActionOpen) : typeof(TriggerHudAction);
        // The trigger is a child sphere of radius 1.5 around the object's position.
        GameObject trigger = Scenes.Object("Trigger", go.transform, typeof(SphereCollider), hud);
        ((SphereCollider)trigger.collider).isTrigger = true;
        ((SphereCollider)trigger.collider).radius = 1.5f;
        ((TriggerHudAction)trigger.GetComponent(hud)).actionType = action;
        ((SceneObject)go.GetComponent(kind)).DisplayName = name;
        // kind must be a SceneObject type, because its component is cast to SceneObject to set the
        // display name. The object is placed at x 0.
        return At(go, 0f, z);
    }

    // A trigger volume at the party's entry point with its event script
    static void TriggerVolume(string name, System.Type events)
    {
        // The box trigger keeps its default size and position at the origin.
        GameObject go = Scenes.Object(name, null, typeof(BoxCollider), typeof(Trigger), events);
        ((BoxCollider)go.collider).isTrigger = true;
    }

    // A spike trap of the area, hidden, where the party walks
    static Trap AreaTrap(float z, int difficulty)
    {
        // The trap's model is hidden. Its name and guid both come from z, so traps at 0, 3 and 30
        // are named Spikes 0, Spikes 3 and Spikes 30 with guids TRAP_0, TRAP_3 and TRAP_30.
        GameObject go = Thing("Spikes " + z, typeof(TrapSpike), HudActionType.Disarm, true, z);
        ((SphereCollider)go.AddComponent(typeof(SphereCollider))).isTrigger = true;
        // The root also gets its own sphere trigger, next to the child trigger for the HUD.
        Trap trap = (Trap)go.GetComponent(typeof(Trap));
        trap.difficulty = difficulty;
        trap.guid = "TRAP_" + z;
        return trap;
    }

    // A guard at peace
    static GameObject Guard(float z)
    {
        // A 40-point guard at x 0 and the given z; unlike the combat tests' guard, this call adds
        // no inventory or AI components.
        GameObject go = At(Scenes.Object("Guard", null, typeof(Enemy), typeof(ShaderManager), typeof(ShaderSetDiffuse)), 0f, z);
        Scenes.Object("Model", go.transform, typeof(Animation), typeof(MeshRenderer));
        ((ShaderManager)go.GetComponent(typeof(ShaderManager))).shaders = (ShaderSet)go.GetComponent(typeof(ShaderSetDiffuse));
        Enemy guard = (Enemy)go.GetComponent(typeof(Enemy));
        guard.maximumHealthPoints = 40;
        // Hostile false is what the trap test relies on: this guard walks over the player's trap
        // unharmed until Hostile is switched on.
        guard.Hostile = false;
        Scenes.Fill(go);
        return go;
    }

    [Fact]
    public void AreaEventsPlayACutsceneThatTeleportsThePartyThenHandTheAmbushBackToTheArea()
    {
        StartIn("AR1200", delegate
        {
            // The waypoint at (6, 0, 4) is where the party is expected to stand once the scorpion
            // cutscene has started.
            At(Scenes.Object("WP_1200_CUT2", null), 6f, 4f);
            Scenes.Cutscene(typeof(mv_1200_scorpion), "Cutscene - Scorpion", null);
        }, "SQ006_SCORPION|WatchmanLeft");

        // rv_1200_events plays the ambush once: the party stands where the scene is shot, the HUD is away
        Assert.True(Cutscene.Playing);
        Assert.False(Player.HUD.Visible);
        Assert.Equal(new Vector3(6f, 0f, 4f), Player.Character.transform.position);
        Assert.Equal(1, PlotTable.GetPlotFlag("SQ006_SCORPION", "Ambush"));

        // the scene ends: the HUD is back and the area's events watch the assassins (none are left standing here)
        EngineHost.Run(12f);
        Assert.False(Cutscene.Playing);
        Assert.True(Player.HUD.Visible);
        EngineHost.Run(2.5f);
        Assert.Equal(1, PlotTable.GetPlotFlag("SQ006_SCORPION", "AssassinsDead"));
    }

    [Fact]
    public void AreaIntroPlaysWhereThePartyArrivesOnceAGame()
    {
        // The intro is given WP_1301_FROM_MAP, the same waypoint the reload below enters by.
        System.Action intro = delegate { Scenes.Cutscene(typeof(mv_1301_intro), "Cutscene - Intro", "WP_1301_FROM_MAP"); };
        StartIn("AR1301", intro);
        Assert.True(Cutscene.Playing);
        EngineHost.Run(15f);
        Assert.False(Cutscene.Playing);
        // Playing the intro out reveals AR1800 on the map.
        Assert.True(Player.Map.GetIsMapPointVisible("AR1800"));

        // A second entry by the same waypoint plays nothing: there is no cutscene, and the HUD is
        // visible after 4 seconds.
        Level.Load("AR1301", "WP_1301_FROM_MAP", false);
        EngineHost.Run(4f);
        Assert.False(Cutscene.Playing);
        Assert.True(Player.HUD.Visible);
    }

    [Fact]
    public void ChapterCinematicQueuedByAConversationShowsItsSlidesThenTheQueuedArea()
    {
        StartIn("AR1100", null);
        Conversation convo = (Conversation)Scenes.Object("Lieutenant", null, typeof(Conversation)).GetComponent(typeof(Conversation));
        // The cinematic is only queued here. The next Level.Load shows cinematic1 first and then
        // the area it asked for.
        convo.CNA_PlayCinematic("cinematic1");
        Level.Load("AR1301", "WP_1301_FROM_MAP", false);

        EngineHost.Run(6f);
        Assert.Equal("cinematic1", Application.loadedLevelName);
        Assert.Contains("a seething cauldron filled with furious fanatics.", EngineHost.PrintScreen());
        // After 80 more seconds the slides are over and the queued AR1301 is the loaded level.
        EngineHost.Run(80f);
        Assert.Equal("AR1301", Application.loadedLevelName);
        Assert.True(Player.HUD.Visible);
    }

    [Fact]
    public void AreaEventsReadTheChapterEndAsTheNoteSetsItAndTriggersAndItemsRunTheirScripts()
    {
        // the cook's note ends chapter one
        StartIn("AR1100", null);
        ((cv_1100_corpse)Scenes.Object("Cook", null, typeof(cv_1100_corpse)).GetComponent(typeof(cv_1100_corpse))).CNX_GiveNote();
        // CNX_GiveNote alone sets the chapter's End flag, before any other area is loaded.
        Assert.Equal(1, PlotTable.GetPlotFlag("MQ000_CHAPTER1", "End"));

        // the uniforms picked up add their journal entry
        GameObject uniforms = Scenes.Object("it_qu_mq102_uniforms", null, typeof(InventoryItemQuest), typeof(iv_1401_uniforms));
        // Adding the object to the inventory runs iv_1401_uniforms, which writes the journal's
        // first entry.
        Player.Inventory.AddInventoryItem(uniforms);
        Assert.Equal("The Direct Route.", JournalEngine.GetJournalEntry(0).text);

        // the guards' quarters after the chapter: the naked guards are gone; the trigger at the door sees the uniforms
        EngineHost.RegisterScene("AR1402", delegate
        {
            Scenes.Area("AR1402");
            Scenes.Object("Hafa, Naked", null);
            Scenes.Object("Ibzu, Naked", null);
            TriggerVolume("Trigger - Uniforms", typeof(tr_1402_uniforms));
        });
        Level.Load("AR1402", "WP_1402_FROM_MAP", false);
        EngineHost.Run(4f);
        Assert.Equal("AR1402", Application.loadedLevelName);
        // A path starting with / searches only root objects, which is where the builder put both
        // guards, so null means they were removed on arrival.
        Assert.Null(GameObject.Find("/Hafa, Naked"));
        Assert.Null(GameObject.Find("/Ibzu, Naked"));
        Assert.Equal(1, PlotTable.GetPlotFlag("MQ102_UNIFORMS", "Interjection"));
    }

    [Fact]
    public void TriggerSwitchedOffStaysOffWhenTheAreaIsEnteredAgain()
    {
        StartIn("AR2401", delegate { TriggerVolume("Trigger - Egg", typeof(tr_2401_yesheth)); }, "SQ013_YESHETH|Ambush");
        Assert.Equal(1, PlotTable.GetPlotFlag("SQ013_YESHETH", "Ambushed"));

        ((Trigger)GameObject.Find("/Trigger - Egg").GetComponent(typeof(Trigger))).activated = false;
        // The flag is reset to 0 so that any refire on the reload would show up as a 1.
        PlotTable.SetPlotFlag("SQ013_YESHETH", "Ambushed", 0);
        Level.Load("AR2401", "WP_2401_FROM_MAP", false);
        EngineHost.Run(4f);
        // After the reload, activated is still false and the flag is still 0.
        Assert.False(((Trigger)GameObject.Find("/Trigger - Egg").GetComponent(typeof(Trigger))).activated);
        Assert.Equal(0, PlotTable.GetPlotFlag("SQ013_YESHETH", "Ambushed"));
    }

    [Fact]
    public void LockedDoorPickedFromTheActionButtonRunsItsOpenEvent()
    {
        StartIn("AR1403", delegate
        {
            GameObject door = Thing("Back Door", typeof(Door), HudActionType.OpenDoor, false, 1.5f);
            ((Lock)door.AddComponent(typeof(Lock))).isLocked = true;
            ((Door)door.GetComponent(typeof(Door))).Events = (EventScript)door.AddComponent(typeof(dv_1403_back));
            // The door at z 1.5 has a locked Lock and dv_1403_back as its event script before Fill
            // runs.
            Scenes.Fill(door);
        });
        Player.Character.ActionLearnSkill(SkillType.Unlock, 1);
        // Unlock rank 1 is learned, and half a second passes before the tap.
        EngineHost.Run(0.5f);

        Tap("<actionButtonUnlockTexture>");
        EngineHost.Run(3f);
        // Within 3 seconds of the tap the door is open and its event has set BackDoorUsed.
        Assert.True(((Door)GameObject.Find("/Back Door").GetComponent(typeof(Door))).Opened);
        Assert.Equal(1, PlotTable.GetPlotFlag("AREA_1403", "BackDoorUsed"));
    }

    [Fact]
    public void AScriptOpensADoorAndShutsItAgain()
    {
        StartIn("AR1403", delegate { Scenes.Fill(Thing("Back Door", typeof(Door), HudActionType.OpenDoor, false, 1.5f)); });
        Door door = (Door)GameObject.Find("/Back Door").GetComponent(typeof(Door));
        Script.SetOpen("Back Door", true);
        // Opening by script needs half a second of running before Opened reads true, whereas
        // closing is read at once with no time passing.
        EngineHost.Run(0.5f);
        Assert.True(door.Opened);

        Script.SetOpen("Back Door", false);
        Assert.False(door.Opened);
    }

    [Fact]
    public void PlayerSetsATrapWithAKitThatSpringsOnAHostileEnemyButNotOnTheParty()
    {
        // The peaceful guard starts at z 6.
        StartIn("AR1100", delegate { Guard(6f); });
        Player.Character.ActionLearnSkill(SkillType.Trap, 1);
        Player.Inventory.AddInventoryItem("it_kt_trap");
        Player.GUI.ShowTrapWindow();
        EngineHost.Run(0.2f);
        Assert.Contains("Available Trap Kits: 1", EngineHost.PrintScreen());

        Tap(1);   // the spike trap
        EngineHost.Run(6f);
        Trap trap = (Trap)Object.FindObjectOfType(typeof(TrapSpike));
        // The trap is laid exactly where the player stands, and the kit is used up.
        Assert.Equal(Player.Character.transform.position, trap.transform.position);
        Assert.False(Player.Inventory.ContainsItem("it_kt_trap"));
        // The player is still at full health, so the party's own trap did not spring on it.
        Assert.Equal(Player.Character.GetMaxHealthPoints(), Player.Character.GetHealthPoints());

        // a guard at peace walks over it; a hostile one springs it
        Enemy guard = (Enemy)Object.FindObjectOfType(typeof(Enemy));
        At(guard.gameObject, 0f, 0f);
        EngineHost.Run(0.5f);
        Assert.Equal(40, guard.GetHealthPoints());
        // The guard is moved off first, so that after turning hostile it arrives on the trap
        // again.
        At(guard.gameObject, 0f, 6f);
        EngineHost.Run(0.5f);
        guard.Hostile = true;
        At(guard.gameObject, 0f, 0f);
        EngineHost.Run(2f);
        Assert.True(guard.GetHealthPoints() < 40);
        // A sprung trap is destroyed, and Unity's == reports it as null.
        Assert.True(trap == null);
    }

    [Fact]
    public void TrapWindowWantsAKitAndTheRankOfTheTrap()
    {
        StartIn("AR1100", null);
        Player.Character.ActionLearnSkill(SkillType.Trap, 1);
        Player.GUI.ShowTrapWindow();
        EngineHost.Run(0.2f);
        Tap(1);
        // With no kit, choosing a trap prints this message.
        Assert.Contains("No trap kits in inventory.", EngineHost.PrintScreen());

        Player.Inventory.AddInventoryItem("it_kt_trap");
        Player.GUI.ShowTrapWindow();
        EngineHost.Run(0.2f);
        Tap(3);   // the fire trap
        Assert.Contains("Requires Traps Rank 2", EngineHost.PrintScreen());
        // With a kit but only rank 1, the fire trap is refused and the kit is kept.
        Assert.True(Player.Inventory.ContainsItem("it_kt_trap"));
    }

    [Fact]
    public void AreaTrapSpringsOnThePartyAndIsDisarmedOnlyWithItsRankThenALeverClearsTheRest()
    {
        StartIn("AR1404", delegate
        {
            // Traps at z 0, 3 and 30 with difficulties 1, 2 and 1, plus a lever with
            // pv_1404_lever1 at z 40.
            AreaTrap(0f, 1);
            AreaTrap(3f, 2);
            AreaTrap(30f, 1);
            GameObject lever = Thing("Lever", typeof(Placeable), HudActionType.Use, false, 40f);
            ((Placeable)lever.GetComponent(typeof(Placeable))).Events = (EventScript)lever.AddComponent(typeof(pv_1404_lever1));
        });

        // the trap at the entry springs on the player and is gone; the blood it drew shows a moment at the chest
        EngineHost.Run(1f);
        // The z 0 trap has hurt the player within the first second.
        Assert.True(Player.Character.GetHealthPoints() < Player.Character.GetMaxHealthPoints());
        Transform chest = Player.Object.transform.Find("DAMAGE_CHEST");
        // GetComponentsInChildren includes the chest transform itself, so a single result means no
        // splatter is attached.
        Assert.Single(chest.GetComponentsInChildren<Transform>());
        Player.Character.ShowVisualEffect(VisualEffectType.Blood, 1f);
        Assert.Equal(2, chest.GetComponentsInChildren<Transform>().Length);   // the chest and one splatter
        EngineHost.Run(0.5f);
        Assert.Single(chest.GetComponentsInChildren<Transform>());
        // Of the three spike traps, only the sprung one is gone.
        Assert.Equal(2, Object.FindObjectsOfType(typeof(TrapSpike)).Length);

        // the next one needs rank 2 of Disarm Traps
        Trap trap = (Trap)GameObject.Find("/Spikes 3").GetComponent(typeof(Trap));
        // Untrap rank 1 is tried against the difficulty 2 trap at z 3.
        Player.Character.ActionLearnSkill(SkillType.Untrap, 1);
        // ActionDisarmTrap is a coroutine, so it is started on the player and given three seconds.
        Player.Character.StartCoroutine(Player.Character.ActionDisarmTrap(trap.gameObject));
        EngineHost.Run(3f);
        Assert.Contains("Disarm Failed: Tier 2 Disarm Traps Skill Required", EngineHost.PrintScreen());
        // XP and the disarm count are read before the second try, so the asserts below measure
        // that try alone.
        int xp = Player.Character.GetXP();
        int disarmed = Stats.TrapsDisarmed;
        Player.Character.ActionLearnSkill(SkillType.Untrap, 2);
        Player.Character.StartCoroutine(Player.Character.ActionDisarmTrap(trap.gameObject));
        EngineHost.Run(3f);
        Assert.Contains("Disarm Success: Tier 2 Skill", EngineHost.PrintScreen());
        Assert.True(trap == null);
        Assert.Equal(xp + Constants.XP_SKILL_USE, Player.Character.GetXP());
        Assert.Equal(disarmed + 1, Stats.TrapsDisarmed);

        // the lever destroys the traps still set
        ((Placeable)GameObject.Find("/Lever").GetComponent(typeof(Placeable))).Use(Player.Object);
        EngineHost.Run(0.5f);
        // After the lever is used, the z 30 trap, the last one left, is gone too.
        Assert.Empty(Object.FindObjectsOfType(typeof(TrapSpike)));
    }

    [Fact]
    public void SignExaminedFromTheActionButtonShowsItsTextAndRaisesItsReadEvent()
    {
        StartIn("AR1805", delegate
        {
            GameObject sign = Thing("Exhibit - Crown", typeof(Readable), HudActionType.Examine, false, 1.5f);
            Readable readable = (Readable)sign.GetComponent(typeof(Readable));
            readable.TextFile = new TextAsset();
            // The text asset's content is written through reflection on its bytes property.
            typeof(TextAsset).GetProperty("bytes").SetValue(readable.TextFile,
                System.Text.Encoding.UTF8.GetBytes("<N><N><Text>The crown of the first emperor.</Text></N></N>"));
            readable.Events = (EventScript)sign.AddComponent(typeof(pv_1805_exhibit));
            Scenes.Fill(sign);
        });

        Tap("<actionButtonExamineTexture>");
        EngineHost.Run(2f);
        string screen = EngineHost.PrintScreen();
        Assert.Contains("Exhibit - Crown", screen);
        Assert.Contains("The crown of the first emperor.", screen);
        // pv_1805_exhibit has set a flag under _MUSEUM_EXHIBIT named after the sign's display
        // name.
        Assert.Equal(1, PlotTable.GetPlotFlag("_MUSEUM_EXHIBIT", "Exhibit - Crown"));

        Tap("Close");
        // After Close and 1.5 seconds, the text is gone and the HUD is visible again.
        EngineHost.Run(1.5f);
        Assert.DoesNotContain("The crown of the first emperor.", EngineHost.PrintScreen());
        Assert.True(Player.HUD.Visible);
    }

    [Fact]
    public void BookPickedUpAddsItsEntriesAndIsReadFromTheInventory()
    {
        StartIn("AR1100", null);
        GameObject go = Scenes.Object("it_bk_prophecy", null, typeof(InventoryItemText));
        InventoryItemText book = (InventoryItemText)go.GetComponent(typeof(InventoryItemText));
        book.DisplayName = "Prophecy of Aya";
        book.codexEntry = "History|AyasWrath";
        book.TextFile = new TextAsset();
        typeof(TextAsset).GetProperty("bytes").SetValue(book.TextFile, System.Text.Encoding.UTF8.GetBytes("<N><N><Text>When the sun darkens.</Text></N></N>"));
        // The unread count is read first, so the assert allows for History entries the area
        // already had.
        int unread = CodexEngine.GetUnreadCount("History");
        Player.Inventory.AddInventoryItem(go);
        Assert.Equal(unread + 1, CodexEngine.GetUnreadCount("History"));

        Rect portrait = Player.HUD.playerButton.GetScreenRect();
        // The y is flipped with Screen.height, because EngineHost.Tap takes GUI coordinates
        // measured from the top.
        EngineHost.Tap(portrait.x + portrait.width / 2, Screen.height - portrait.y - portrait.height / 2);
        EngineHost.Run(0.5f);
        // ScreenItems rects are tapped without flipping; only the first item showing the book's
        // name is tapped.
        foreach (EngineHost.ScreenItem item in EngineHost.ScreenItems)
            if (item.Text == "Prophecy of Aya")
            {
                EngineHost.Tap(item.Rect.x + item.Rect.width / 2, item.Rect.y + item.Rect.height / 2);
                break;
            }
        EngineHost.Run(0.2f);
        Tap("Read");
        Assert.Contains("When the sun darkens.", EngineHost.PrintScreen());
    }

    [Fact]
    public void SecretIsFoundOnAPerceptionCheckForExperienceOnceAndStaysFound()
    {
        System.Action secrets = delegate
        {
            // Two secrets of difficulty 5 and 6, both at z 10, each with a hidden model and a
            // TriggerSecret child.
            foreach (int difficulty in new[] { 5, 6 })
            {
                GameObject go = Scenes.Object("Secret " + difficulty, null, typeof(Beacon));
                ((Beacon)go.GetComponent(typeof(Beacon))).beaconType = BeaconType.Secret;
                Scenes.Object("Model", go.transform, typeof(MeshRenderer)).SetActive(false);
                GameObject trigger = Scenes.Object("Trigger", go.transform, typeof(SphereCollider), typeof(TriggerSecret));
                ((SphereCollider)trigger.collider).isTrigger = true;
                TriggerSecret secret = (TriggerSecret)trigger.GetComponent(typeof(TriggerSecret));
                secret.difficulty = difficulty;
                secret.message = "Secret Found";
                At(go, 0f, 10f);
            }
        };
        StartIn("AR1700", secrets);
        // Perception 5 lies between the two difficulties: the difficulty 5 secret is found and the
        // difficulty 6 secret stays hidden.
        Assert.Equal(5, Player.Character.GetAbility(AbilityType.Perception));
        int xp = Player.Character.GetXP();
        int found = Stats.SecretsFound;

        // walking by, the easy one is seen: its hidden parts show, with experience and the message
        At(Player.Object, 0f, 10f);
        // The checks run half a second after the player is moved onto both secrets.
        EngineHost.Run(0.5f);
        Assert.True(GameObject.Find("/Secret 5").transform.Find("Model").gameObject.activeSelf);
        Assert.False(GameObject.Find("/Secret 6").transform.Find("Model").gameObject.activeSelf);
        // its beacon shows, pulsing between its small and large sizes
        Transform beacon = GameObject.Find("/Secret 5/Beacon").transform;
        Assert.True(beacon.gameObject.activeSelf);
        Assert.InRange(beacon.localScale.x, 0.8f, 0.9f);
        Assert.Equal(xp + Constants.XP_SECRET_FOUND, Player.Character.GetXP());
        Assert.Equal(found + 1, Stats.SecretsFound);
        string messages = "";
        // The message may appear on any frame, so the screen text of 300 frames is gathered and
        // searched together.
        for (int i = 0; i < 300; i++)
        {
            EngineHost.Frame();
            messages += EngineHost.PrintScreen();
        }
        Assert.Contains("Secret Found", messages);

        // back in the area, it is already open and gives nothing more
        xp = Player.Character.GetXP();
        Level.Load("AR1700", "WP_1700_FROM_MAP", false);
        EngineHost.Run(4f);
        // After the reload, the found secret's model is already shown and the other is still
        // hidden.
        Assert.True(GameObject.Find("/Secret 5").transform.Find("Model").gameObject.activeSelf);
        Assert.False(GameObject.Find("/Secret 6").transform.Find("Model").gameObject.activeSelf);
        At(Player.Object, 0f, 10f);
        EngineHost.Run(0.5f);
        // Walking over the secrets again adds no XP and no found secret.
        Assert.Equal(xp, Player.Character.GetXP());
        Assert.Equal(found + 1, Stats.SecretsFound);
    }
}
