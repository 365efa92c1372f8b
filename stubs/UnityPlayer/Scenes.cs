// Stand-in for the Unity player's scene files: one builder per scene name the game loads. Each builds only what the
// code looks up in that scene (by name, path or type), with the inspector values the code reads; art is blank
// placeholders named after the field, data files come from src/Assets/Resources by the field's name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    /// <summary>The first scene (the Unity player's own: it holds the logo screen).</summary>
    public const string First = "logo";

    // Areas the code loads by name; every area with an rv_xxxx_events script is added to these.
    static readonly string[] areasNamedInCode =
    {
        "AR1000", "AR1100", "AR1200", "AR1301", "AR1400", "AR1404", "AR1500", "AR1600", "AR1700", "AR1800",
        "AR1900", "AR2300", "AR2400", "AR2800", "arena"
    };

    static readonly Assembly gameScripts = typeof(Player).Assembly;

    /// <summary>Registers every scene with the engine, the first scene first (build index 0).</summary>
    public static void RegisterAll()
    {
        EngineHost.RegisterScene(First, Logo);
        EngineHost.RegisterScene(Constants.START_AREA_NAME, Start);
        EngineHost.RegisterScene(Constants.LOADING_AREA_NAME, Loading);
        EngineHost.RegisterScene("cinematic0", delegate { Cinematic(typeof(mv_00_intro), 6); });
        EngineHost.RegisterScene("cinematic1", delegate { Cinematic(typeof(mv_01_ch1end), 5); });
        EngineHost.RegisterScene("cinematic2", delegate { Cinematic(typeof(mv_02_ch2end), 4); });
        EngineHost.RegisterScene("cinematic3", delegate { Cinematic(typeof(mv_03_ch3end), 5); });
        EngineHost.RegisterScene("end", End);
        foreach (string area in AreaNames())
        {
            EngineHost.RegisterScene(area, delegate { Area(area); });
        }
    }

    /// <summary>The names of the areas: those the code names and those that have an rv_xxxx_events script.</summary>
    public static List<string> AreaNames()
    {
        List<string> names = new List<string>(areasNamedInCode);
        foreach (Type t in gameScripts.GetTypes())
            if (t.Name.StartsWith("rv_") && t.Name.EndsWith("_events") && t.Name.Length == 14 && t.Name != "rv_0000_events"
                && !names.Contains("AR" + t.Name.Substring(3, 4)))
                names.Add("AR" + t.Name.Substring(3, 4));
        names.Sort(StringComparer.Ordinal);
        return names;
    }

    // ---- scenes ----

    /// <summary>The first scene: the logo screen with its horn.</summary>
    public static void Logo()
    {
        Fill(Object("LogoScreen", null, typeof(LogoScreen)));
    }

    /// <summary>The start menu, and the game-wide objects that live on through every area.</summary>
    public static void Start()
    {
        // kept by DontDestroyOnLoad: made once (the loading screen destroys them before "start" loads again)
        if (GameObject.Find("/Player") == null)
        {
            Game();
            Fill(Object("Clock", null, typeof(Clock)));
            Fill(Object("StoreLicenseManager", null, typeof(StoreLicenseManager), typeof(DoNotDestroy)));
            GameObject player = Player();
            Cameras(player.transform);
            Hud();
        }

        GameObject menu = Object("Menu", null, typeof(StartMenu), typeof(CreationWindow), typeof(WindowTouchManager));
        CreationWindow creation = (CreationWindow)menu.GetComponent(typeof(CreationWindow));
        creation.menuCamera = Object("Menu Camera", null, typeof(Camera)).camera;
        creation.mainCamera = Object("Creation Camera", null, typeof(Camera), typeof(PlayerCameraCreation)).camera;
        ((PlayerCameraCreation)creation.mainCamera.GetComponent(typeof(PlayerCameraCreation))).target = GameObject.Find("/Player").transform;
        creation.mainCamera.gameObject.SetActive(false);
        creation.bodyCamera = Inactive(Object("Body Camera", null, typeof(Camera))).camera;
        creation.headCamera = Inactive(Object("Head Camera", null, typeof(Camera))).camera;
        creation.portraits = Assets<Texture>("portrait", 66);
        creation.hairStyleNames = HairStyleNames();
        // the clothes the character wears while being made: the start kit's armour, or a starter pack's
        creation.startingClothes = Armour("it_ar_leather_northern");
        creation.warriorPackClothes = Armour("it_ar_chainmail");
        creation.roguePackClothes = Armour("it_ar_leather_northern");
        creation.arcanePackClothes = Armour("it_ar_robe_arcane");
        Fill(menu);

        // the menu's music plays through the start scene's level
        Fill(Object("Level", null, typeof(Level)));
    }

    /// <summary>The loading screen with its hints.</summary>
    public static void Loading()
    {
        Fill(Object("LoadScreen", null, typeof(LoadScreen)));
    }

    /// <summary>A chapter cinematic: its board (a quad with a camera), its slides and its camera positions.</summary>
    public static void Cinematic(Type cinematicType, int screenCount)
    {
        GameObject board = Object("Board", null, typeof(MeshRenderer));
        Object("Board Camera", board.transform, typeof(Camera)).camera.orthographic = true;
        GameObject go = Object(cinematicType.Name, null, typeof(AudioSource), cinematicType);
        Cinematic cinematic = (Cinematic)go.GetComponent(cinematicType);
        cinematic.board = board;
        cinematic.screens = Assets<Texture>("screen", screenCount);
        foreach (FieldInfo f in cinematicType.GetFields())
            if (f.FieldType == typeof(Camera))
            {
                Camera shot = Object(f.Name, null, typeof(Camera)).camera;
                shot.orthographic = true;
                shot.enabled = false;
                f.SetValue(cinematic, shot);
            }
        Fill(go);
    }

    /// <summary>The end: area 0000 with the credits.</summary>
    public static void End()
    {
        Area("AR0000");
        Fill(Object("CreditsScreen", null, typeof(CreditsScreen)));
    }

    /// <summary>
    /// An area "ARxxxx": its Level, the "Events - Area Enter" object with rv_xxxx_events where that script exists, and
    /// the waypoint the party enters at. Its other content (people, doors, chests) is built by the tests that need it.
    /// </summary>
    public static void Area(string name)
    {
        // the area's name is the one the world map gives it
        GameObject level = Object("Level", null, typeof(Level));
        PlayerMap map = (PlayerMap)UnityEngine.Object.FindObjectOfType(typeof(PlayerMap));
        ((Level)level.GetComponent(typeof(Level))).DisplayName = map != null ? map.GetMapDestinationName(name) : null;
        Fill(level);
        Type events = name.Length == 6 ? gameScripts.GetType("rv_" + name.Substring(2) + "_events") : null;
        if (events != null)
        {
            Fill(Object("Events - Area Enter", null, events));
        }
        // Level keeps the waypoint it was asked to enter at while the area loads
        string waypoint = (string)typeof(Level).GetField("enterWaypoint", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        if (!string.IsNullOrEmpty(waypoint))
        {
            Object(waypoint, null);
        }
        // the intro that plays where a new game enters the first area
        if (name == "AR1000" && waypoint == "WP_1000_FROM_START")
        {
            mv_1000_intro intro = (mv_1000_intro)Cutscene(typeof(mv_1000_intro), "Cutscene - Intro", waypoint);
            // Ashe, the companion it spawns beside the party, and what she says when it ends
            intro.asheBlueprint = (GameObject)Resources.Load("Companions/Ashe", typeof(GameObject));
            ((Conversation)intro.GetComponent(typeof(Conversation))).ConversationFile = Text("Conversations/dlg_ashe_ar1000");
            Object("WP_1000_CUT1_ASHE_START", null).transform.position = new Vector3(1.1f, 0f, 0f);
        }
        // the journey encounters that rv_2800_events plays: the Fists, the bounty hunters and Javed's goons
        if (name == "AR2800")
        {
            rv_2800_events encounters = (rv_2800_events)GameObject.Find("/Events - Area Enter").GetComponent(typeof(rv_2800_events));
            encounters.fistCutscene = Encounter(typeof(mv_2800_enc1), "Cutscene - Fists",
                "WP_2800_ENC1_FIST1", "WP_2800_ENC1_FANATIC1", "WP_2800_ENC1_FANATIC2", "WP_2800_ENC1_FANATIC3");
            encounters.bountyCutscene = Encounter(typeof(mv_2800_enc2), "Cutscene - Bounty Hunters",
                "WP_2800_ENC2_LEADER", "WP_2800_ENC2_HUNTER1", "WP_2800_ENC2_HUNTER2", "WP_2800_ENC2_ARCHER1", "WP_2800_ENC2_ARCHER2");
            encounters.javedCutscene = Encounter(typeof(mv_2800_enc3), "Cutscene - Goons",
                "WP_2800_ENC3_SORCERER", "WP_2800_ENC3_GNASHER", "WP_2800_ENC3_GOON1", "WP_2800_ENC3_GOON2");
        }
    }

    // A journey encounter: its cutscene, the waypoints its people stand at, and their blueprints: blank enemies with
    // the model, shaders, (unarmed) weapon and hit effects that an enemy's code looks up.
    static Cutscene Encounter(Type cutsceneType, string name, params string[] waypoints)
    {
        foreach (string waypoint in waypoints)
        {
            Object(waypoint, null);
        }
        Cutscene cutscene = Cutscene(cutsceneType, name, null);
        foreach (FieldInfo f in cutsceneType.GetFields())
            if (f.FieldType == typeof(GameObject))
            {
                GameObject blueprint = Prefab(f.Name, typeof(Enemy), typeof(ShaderManager), typeof(ShaderSetDiffuse));
                if (blueprint.transform.Find("Model") == null)
                {
                    Object("Model", blueprint.transform, typeof(Animation), typeof(MeshRenderer));
                }
                ((ShaderManager)blueprint.GetComponent(typeof(ShaderManager))).shaders = (ShaderSet)blueprint.GetComponent(typeof(ShaderSetDiffuse));
                Enemy enemy = (Enemy)blueprint.GetComponent(typeof(Enemy));
                enemy.weaponBlueprint = (InventoryItemWeapon)Prefab("Items/it_wp_fist").GetComponent(typeof(InventoryItemWeapon));
                enemy.visualSet = (VisualSet)Prefab("Sets/vs_creature").GetComponent(typeof(VisualSet));
                enemy.ChestNode = blueprint.transform.Find("Model");
                f.SetValue(cutscene, blueprint);
            }
        return cutscene;
    }

    /// <summary>
    /// A cutscene of an area: its camera and the cameras that mark its shots, and the conversation it may start. At a
    /// waypoint it stands in a trigger there, and plays when the party arrives.
    /// </summary>
    public static Cutscene Cutscene(Type cutsceneType, string name, string waypoint)
    {
        GameObject go = Object(name, null, typeof(AudioSource), typeof(Conversation), cutsceneType);
        Cutscene cutscene = (Cutscene)go.GetComponent(cutsceneType);
        foreach (FieldInfo f in cutsceneType.GetFields())
            if (f.FieldType == typeof(Camera))
            {
                Camera shot = Object(f.Name, null, typeof(Camera)).camera;
                shot.enabled = false;
                f.SetValue(cutscene, shot);
            }
        if (waypoint != null)
        {
            go.transform.position = GameObject.Find("/" + waypoint).transform.position;
            ((Collider)go.AddComponent(typeof(BoxCollider))).isTrigger = true;
        }
        Fill(go);
        return cutscene;
    }

    // ---- the game-wide objects of the start scene ----

    static void Game()
    {
        GameObject go = Object("Game", null, typeof(Game));
        Game game = (Game)go.GetComponent(typeof(Game));
        game.characterBillBoard = Prefab("characterBillBoard", typeof(HudBillboard));
        game.characterHealthBar = Prefab("characterHealthBar", typeof(FloatingHealthBar));
        game.characterTargetCircle = Prefab("characterTargetCircle", typeof(Animation));
        game.beaconDoor = Prefab("beaconDoor", typeof(MeshRenderer));
        game.beaconMerchant = Prefab("beaconMerchant", typeof(MeshRenderer));
        game.beaconQuest = Prefab("beaconQuest", typeof(MeshRenderer));
        game.beaconSecret = Prefab("beaconSecret", typeof(MeshRenderer));
        game.shadowPlane = Prefab("shadowPlane", typeof(MeshRenderer));
        game.shadowProjector = Prefab("shadowProjector");
        Fill(go);
    }

    // The player: the character, its inventory, the map, and every window the game opens from it.
    static GameObject Player()
    {
        GameObject go = Object("Player", null, typeof(Player), typeof(ShaderManager), typeof(Inventory),
            typeof(PlayerGUI), typeof(PlayerMap), typeof(WorldMapEvents), typeof(AreaMapDefog),
            typeof(AlertWindow), typeof(AreaMapWindow), typeof(CharacterWindow), typeof(CodesWindow), typeof(CodexWindow),
            typeof(CompanionStatsWindow), typeof(CompanionWindow), typeof(ContainerWindow), typeof(ConversationWindow),
            typeof(DeathWindow), typeof(DebugWindow), typeof(DiceWindow), typeof(GuideWindow), typeof(HelpWindow),
            typeof(InventoryWindow), typeof(JournalWindow), typeof(LicenseWindow), typeof(MapWindow), typeof(OptionsWindow),
            typeof(PetWindow), typeof(ReadableWindow), typeof(SettingsWindow), typeof(SkillWindow), typeof(StorageWindow),
            typeof(StoreWindow), typeof(TrapWindow), typeof(TutorialWindow));
        go.layer = Constants.LAYER_PLAYER;
        GameObject model = Object("Model", go.transform, typeof(PlayerModel));
        Object("vfx_shadowplane", model.transform);
        // the skills' cooldowns and mana costs are read from these (SkillEngine)
        Transform attacks = Object("Attacks", go.transform).transform;
        // attacks by AttackType (Flurry ... Shatter), ranks 1 to 3
        foreach (Type t in new[] { typeof(AttackFlurry), typeof(AttackCripple), typeof(AttackPreciseStrike), typeof(AttackMightyBlow),
            typeof(AttackRage), typeof(AttackKnockback), typeof(AttackShatter) })
            foreach (string rank in new[] { "", "2", "3" })
                Object(t.Name + rank, attacks, t.Assembly.GetType(t.Name + rank));
        // spells by SpellType (Fire, Ice, Earth, Curse, Shield, Heal), ranks 1 to 3
        Transform spells = Object("Spells", go.transform).transform;
        foreach (Type t in new[] { typeof(SpellFlameLance), typeof(SpellFlameIgnite), typeof(SpellFlameInferno), typeof(SpellIceFrost),
            typeof(SpellIceBlast), typeof(SpellIceBlizzard), typeof(SpellEarthTremor), typeof(SpellEarthquake), typeof(SpellEarthWrath),
            typeof(SpellCurseMisfortune), typeof(SpellCurseCondemn), typeof(SpellCurseDamnation), typeof(SpellArcaneShield),
            typeof(SpellArcaneBarrier), typeof(SpellArcaneAegis), typeof(SpellHeal), typeof(SpellHealPurge), typeof(SpellHealRenewal) })
            // its visual effect: the first child, shown while the spell is cast (Spell.ShowVisualEffect)
            Inactive(Object("Mesh", Object(t.Name, spells, t).transform, typeof(MeshRenderer)));
        Transform skills = Object("Skills", go.transform).transform;
        foreach (Type t in new[] { typeof(SkillStealth), typeof(SkillStealing), typeof(SkillTrap) })
            Object(t.Name, skills, t);

        Player player = (Player)go.GetComponent(typeof(Player));
        // the hit and blood effects it shows at its chest (PlayerModel then looks for the model's own "DAMAGE_CHEST")
        player.visualSet = (VisualSet)Prefab("Sets/vs_creature").GetComponent(typeof(VisualSet));
        player.ChestNode = Object("DAMAGE_CHEST", go.transform).transform;
        player.defaultWeapon = (InventoryItemWeapon)((GameObject)Resources.Load("Items/it_wp_fist")).GetComponent(typeof(InventoryItemWeapon));
        player.enemyScanner = (EnemyScanner)Object("EnemyScanner", go.transform, typeof(EnemyScanner)).GetComponent(typeof(EnemyScanner));
        player.enemyScanner.player = player;
        player.enemyScanner.vfx = Inactive(Object("vfx", player.enemyScanner.transform, typeof(ParticleEmitter)));
        player.enemyScanner.vfxGift = Inactive(Object("vfxGift", player.enemyScanner.transform, typeof(ParticleEmitter)));
        // character detail "High" paints with the bump-mapped shaders, lower details with the diffuse ones
        GameObject shaders = Object("Shaders", go.transform, typeof(ShaderSetDelegate), typeof(ShaderSetSpecularBump), typeof(ShaderSetDiffuse));
        ShaderSetDelegate shaderSet = (ShaderSetDelegate)shaders.GetComponent(typeof(ShaderSetDelegate));
        shaderSet.fastShaderSet = (ShaderSet)shaders.GetComponent(typeof(ShaderSetSpecularBump));
        shaderSet.slowShaderSet = (ShaderSet)shaders.GetComponent(typeof(ShaderSetDiffuse));
        ((ShaderManager)go.GetComponent(typeof(ShaderManager))).shaders = shaderSet;
        ((LicenseWindow)go.GetComponent(typeof(LicenseWindow))).productIcons = Assets<Texture2D>("productIcons", 12);
        ((ConversationWindow)go.GetComponent(typeof(ConversationWindow))).convoReplyIcons = Assets<Texture>("convoReplyIcons", 8);
        GuideWindow guide = (GuideWindow)go.GetComponent(typeof(GuideWindow));
        guide.books = new TextAsset[] { Text("Guide/Walkthrough"), Text("Guide/Tactics") };
        guide.bookIcons = Assets<Texture2D>("bookIcons", guide.books.Length);
        WorldMap((PlayerMap)go.GetComponent(typeof(PlayerMap)));
        Fill(go);
        return go;
    }

    // The world map's points: the areas the code reveals on it, with the names its comments give them (mv_1301_intro,
    // _CX_1100_Corpse, cv_2300_neyam): the city of Shar on the first sheet, the lands beyond on the second. The party
    // arrives at the area's WP_xxxx_FROM_MAP. Locations are fractions of the screen (MapWindow).
    static void WorldMap(PlayerMap map)
    {
        map.mapPointNames = new[] { "The Oblong", "Cutthroat Alley", "Scorpion Coffee House", "Any Good Ship", "Fangs and Lashes",
            "Intellexual Domination", "Span of Bedrock", "Splintered Sanctum", "Oasis of Long Knives", "Nibaz Quarry" };
        map.mapPointDestinationAreas = new[] { "AR1100", "AR1200", "AR1301", "AR1400", "AR1500", "AR1600", "AR1700", "AR1800", "AR1900", "AR2400" };
        int count = map.mapPointNames.Length;
        map.mapPointDestinationWaypoints = new string[count];
        map.mapPointSheets = new int[count];
        map.mapPointLocations = new Vector2[count];
        for (int i = 0; i < count; i++)
        {
            map.mapPointDestinationWaypoints[i] = "WP_" + map.mapPointDestinationAreas[i].Substring(2) + "_FROM_MAP";
            map.mapPointSheets[i] = i < 8 ? 0 : 1;
            map.mapPointLocations[i] = i < 8 ? new Vector2(0.2f + 0.3f * (i % 3), 0.25f + 0.25f * (i / 3)) : new Vector2(0.3f + 0.4f * (i - 8), 0.45f);
        }
        map.mapPointIcons = Assets<Texture>("mapPointIcons", count);
    }

    // "/Player Camera": the main (third person) camera and the closeup (conversation) camera, switched separately.
    static void Cameras(Transform player)
    {
        GameObject group = Object("Player Camera", null, typeof(DoNotDestroy));
        GameObject main = Object("Main Camera", group.transform, typeof(Camera), typeof(AudioListener), typeof(PlayerCameraMain));
        main.tag = "MainCamera";
        ((PlayerCameraMain)main.GetComponent(typeof(PlayerCameraMain))).target = player;
        Object("Closeup Camera", group.transform, typeof(Camera), typeof(Light), typeof(PlayerCameraCloseup));
        Fill(group);
    }

    // The HUD: PlayerHUD and the buttons, bars, lines and markers its Awake looks up. Positions are viewport
    // fractions (y from the bottom) and sizes pixels, as GUITextures take them.
    static void Hud()
    {
        GameObject go = Object("HUD", null, typeof(GUITexture), typeof(AudioSource), typeof(TouchManager),
            typeof(PlayerControlsManager), typeof(PlayerHUD), typeof(DoNotDestroy));
        PlayerHUD hud = (PlayerHUD)go.GetComponent(typeof(PlayerHUD));
        Transform root = go.transform;
        go.guiTexture.enabled = false;

        Transform buttons = Object("Buttons", root).transform;
        GameObject playerButton = Gui(buttons, "PlayerButton", 0.07f, 0.9f, 96, typeof(PlayerHealthGauge));
        PlayerHealthGauge gauge = (PlayerHealthGauge)playerButton.GetComponent(typeof(PlayerHealthGauge));
        Portrait(gauge, playerButton.transform);
        gauge.healthCircle = Object("HealthCircle", gauge.imageList).transform;
        gauge.manaCircle = Object("ManaCircle", gauge.imageList).transform;
        gauge.portraitCircle = Object("Portrait", gauge.imageList, typeof(MeshRenderer)).transform;

        GameObject companionButton = Gui(buttons, "CompanionButton", 0.07f, 0.75f, 72, typeof(HudCompanionButton));
        HudCompanionButton companion = (HudCompanionButton)companionButton.GetComponent(typeof(HudCompanionButton));
        Portrait(companion, companionButton.transform);
        companion.healthCircle = Object("HealthCircle", companion.imageList).transform;
        companion.portraitCircle = Object("Portrait", companion.imageList, typeof(MeshRenderer)).transform;
        companion.companionMode1Button = hud.companionMode1Button = Gui(buttons, "CompanionMode1", 0.15f, 0.75f, 56).guiTexture;
        companion.companionMode2Button = hud.companionMode2Button = Gui(buttons, "CompanionMode2", 0.21f, 0.75f, 56).guiTexture;
        companion.companionTalkButton = hud.companionTalkButton = Gui(buttons, "CompanionTalk", 0.27f, 0.75f, 56).guiTexture;

        GameObject petButton = Gui(buttons, "PetButton", 0.07f, 0.62f, 64, typeof(HudPetButton));
        HudPetButton pet = (HudPetButton)petButton.GetComponent(typeof(HudPetButton));
        Portrait(pet, petButton.transform);
        pet.healthCircle = Object("HealthCircle", pet.imageList).transform;
        pet.portraitCircle = Object("Portrait", pet.imageList, typeof(MeshRenderer)).transform;
        pet.petTalkButton = hud.petTalkButton = Gui(buttons, "PetTalk", 0.15f, 0.62f, 56).guiTexture;

        hud.playerButton = playerButton.guiTexture;
        hud.companionButton = companionButton.guiTexture;
        hud.petButton = petButton.guiTexture;
        hud.actionButton = Gui(buttons, "ActionButton", 0.9f, 0.15f, 112).guiTexture;
        hud.attackButton = Gui(buttons, "AttackButton", 0.78f, 0.1f, 80).guiTexture;
        hud.chainAttack3Icon = Gui(buttons, "ChainAttack3", 0.9f, 0.3f, 48).guiTexture;
        hud.levelupButton = Gui(buttons, "LevelupButton", 0.15f, 0.92f, 48, typeof(HudLevelupMarker)).guiTexture;
        hud.debugButton = Gui(buttons, "DebugButton", 0.5f, 0.95f, 48).guiTexture;

        // the action bar rolls out from the right edge, the quick bar from the bottom edge (HudBar moves their insets)
        GameObject actionBar = Gui(root, "ActionBar", 1f, 0.55f, 24, typeof(HudActionBar));
        HudActionBar bar = (HudActionBar)actionBar.GetComponent(typeof(HudActionBar));
        bar.rightSide = true;
        // the action bar uses the player's own: spells and attacks by type and rank
        Transform player = GameObject.Find("/Player").transform;
        bar.spellList = player.FindChild("Spells").GetComponentsInChildren<Spell>();
        bar.skillList = player.FindChild("Skills").GetComponentsInChildren<SkillActive>();
        bar.attackList = player.FindChild("Attacks").GetComponentsInChildren<Attack>();
        hud.actionBarButton = actionBar.guiTexture;
        for (int i = 1; i <= 6; i++)
        {
            GameObject slot = Gui(actionBar.transform, "ActionSlot" + i, 1f, 0.9f - 0.1f * i, 64, typeof(HudActionSlot));
            HudActionSlot actionSlot = (HudActionSlot)slot.GetComponent(typeof(HudActionSlot));
            actionSlot.actionBarRef = bar;
            actionSlot.cooldownIcon = Gui(slot.transform, "Cooldown", 1f, 0.9f - 0.1f * i, 64).guiTexture;
            actionSlot.busyIcon = Gui(slot.transform, "Busy", 1f, 0.9f - 0.1f * i, 64).guiTexture;
            Set(hud, "actionSlot" + i + "Button", slot.guiTexture);
        }
        hud.actionBarToggleButton = Gui(actionBar.transform, "Toggle", 1f, 0.2f, 48).guiTexture;

        GameObject quickBar = Gui(root, "QuickBar", 0.5f, 0f, 24, typeof(HudQuickBar));
        ((HudQuickBar)quickBar.GetComponent(typeof(HudQuickBar))).bottomSide = true;
        hud.quickBarButton = quickBar.guiTexture;
        for (int i = 1; i <= 6; i++)
        {
            float x = 0.25f + 0.1f * (i - 1);
            GameObject slot = Gui(quickBar.transform, "QuickSlot" + i, x, 0f, 64, typeof(HudQuickSlot));
            HudQuickSlot quickSlot = (HudQuickSlot)slot.GetComponent(typeof(HudQuickSlot));
            quickSlot.quantityText = Object("Quantity", slot.transform, typeof(GUIText)).guiText;
            quickSlot.cooldownIcon = Gui(slot.transform, "Cooldown", x, 0f, 64).guiTexture;
            Set(hud, "quickSlot" + i + "Button", slot.guiTexture);
        }

        Gui(root, "Joystick", 0.12f, 0.18f, 128);
        Gui(root, "TouchMarker", 0f, 0f, 16, typeof(HudTouchMarker));
        TextLines(Object("MessageLine", root, typeof(HudMessageLine)).GetComponent(typeof(HudMessageLine)), 0.8f);
        TextLines(Object("StatusLine", root, typeof(HudStatusLine)).GetComponent(typeof(HudStatusLine)), 0.72f);
        Object("FramesPerSecond", root, typeof(GUIText), typeof(HudFramesPerSecond)).transform.localPosition = new Vector3(0.02f, 0.98f, 0f);
        hud.deathBackground = (HudTexture)Gui(root, "DeathBackground", 0.5f, 0.5f, 0, typeof(HudTextureFullscreen)).GetComponent(typeof(HudTexture));
        hud.deathBackground.guiTexture.enabled = false;
        GameObject hudCamera = Object("HUD Camera", root, typeof(Camera));
        hudCamera.camera.orthographic = true;
        hud.hudCamera = hudCamera.camera;
        // PlayerHUD finds the joystick and the buttons that taps on the ground keep clear of by their pixelInset alone
        foreach (GUITexture button in new[] { root.Find("Joystick").guiTexture, hud.actionButton, hud.companionButton, hud.petButton })
        {
            Anchor(button);
        }
        Fill(go);
    }

    // A HUD portrait's damage flash and the list of pictures it shows.
    static void Portrait(HudPortrait portrait, Transform button)
    {
        portrait.damageCircle = Inactive(Object("DamageCircle", button)).transform;
        portrait.imageList = Object("Images", button).transform;
    }

    // A HUD text line and its four shadows (HudMessageLine, HudStatusLine).
    static void TextLines(Component line, float y)
    {
        line.transform.localPosition = new Vector3(0.5f, y, 0f);
        foreach (string field in new[] { "textLine", "textShadow1", "textShadow2", "textShadow3", "textShadow4" })
        {
            GameObject text = Object(field, line.transform, typeof(GUIText));
            text.transform.localPosition = new Vector3(0.5f, y, 0f);
            Set(line, field, text.guiText);
        }
    }

    // The player's hair looks, one per portrait: a six letter prefix (gender, skin, hair colour) and the style.
    // The pre-generated characters' portraits are 0, 23, 28, 45 and 60 (CreationWindow).
    static string[] HairStyleNames()
    {
        List<string> names = new List<string>();
        foreach (string look in new[] { "mwhbr", "mwhbl", "mwhrd", "mbrbk", "mbrbr" })
            foreach (string style in new[] { "bald", "long", "tail", "short", "corn" })
                names.Add(look + "_" + style);
        foreach (string style in new[] { "bald", "long", "tail", "corn", "short" })
            names.Add("mbkbk_" + style);
        foreach (string look in new[] { "fwhbl", "fwhbr", "fwhrd", "fbkbk", "fbrbk", "fbrbr" })
            foreach (string style in new[] { "cleo", "short", "long", "braids", "bun", "tail" })
                names.Add(look + "_" + style);
        return names.ToArray();
    }

    // ---- helpers ----

    /// <summary>A new scene object (child of parent when given) with the components, in that order.</summary>
    public static GameObject Object(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        foreach (Type t in components)
        {
            if (go.GetComponent(t) == null)
            {
                go.AddComponent(t);
            }
        }
        return go;
    }

    static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    // A HUD element: a GUITexture at a viewport point, size pixels square, its picture a placeholder named after it.
    static GameObject Gui(Transform parent, string name, float x, float y, int size, params Type[] components)
    {
        GameObject go = Object(name, parent, typeof(GUITexture));
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        go.transform.localPosition = new Vector3(x, y, 0f);
        go.transform.localScale = Vector3.zero;
        // under a bar (scale zero) the element sits where the bar is: its inset carries it to its own place
        Vector3 p = go.transform.position;
        go.guiTexture.pixelInset = new Rect((x - p.x) * Screen.width - size / 2, (y - p.y) * Screen.height - size / 2, size, size);
        go.guiTexture.texture = new Texture2D { name = name };
        return go;
    }

    // Moves a HUD element to the screen corner nearest to it, keeping its place: its pixelInset is then its offset from
    // the left and bottom edges, or (negative) from the right and top ones.
    static void Anchor(GUITexture element)
    {
        Rect r = element.GetScreenRect();
        Vector3 corner = new Vector3(r.x + r.width / 2 < Screen.width / 2 ? 0f : 1f, r.y + r.height / 2 < Screen.height / 2 ? 0f : 1f, 0f);
        element.transform.localPosition = corner;
        element.guiTexture.pixelInset = new Rect(r.x - corner.x * Screen.width, r.y - corner.y * Screen.height, r.width, r.height);
    }

    /// <summary>A blank prefab (an asset, not in the scene) with the components, named after the field it fills.</summary>
    public static GameObject Prefab(string name, params Type[] components)
    {
        GameObject prefab = (GameObject)Resources.Load(name, typeof(GameObject));
        foreach (Type t in components)
        {
            if (prefab.GetComponent(t) == null)
            {
                prefab.AddComponent(t);
            }
        }
        Fill(prefab);
        return prefab;
    }

    // An armour item prefab of src/Assets/Resources/Items.
    static InventoryItemArmour Armour(string item)
    {
        return (InventoryItemArmour)Prefab("Items/" + item).GetComponent(typeof(InventoryItemArmour));
    }

    /// <summary>The data file src/Assets/Resources/&lt;path&gt;.*</summary>
    public static TextAsset Text(string path)
    {
        return (TextAsset)Resources.Load(path, typeof(TextAsset));
    }

    // An array of blank assets named after the field and their index, as many as the code indexes.
    static T[] Assets<T>(string name, int count) where T : UnityEngine.Object, new()
    {
        T[] array = new T[count];
        for (int i = 0; i < count; i++)
        {
            array[i] = new T();
            array[i].name = name + i;
        }
        return array;
    }

    static bool IsAsset(Type t)
    {
        return typeof(UnityEngine.Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)
            && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null;
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field).SetValue(target, value);
    }

    /// <summary>
    /// Gives every script of the object and its children what the editor's inspector held: TextAsset fields the data
    /// file of the field's name (a blank one where there is none), other assets blank placeholders.
    /// </summary>
    public static void Fill(GameObject go)
    {
        foreach (Component c in go.GetComponentsInChildren(typeof(MonoBehaviour), true))
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    Array array = f.GetValue(c) as Array;
                    Type element = f.FieldType.GetElementType();
                    if (f.FieldType == typeof(TextAsset) && f.GetValue(c) == null)
                    {
                        f.SetValue(c, Text(f.Name));
                    }
                    else if (array != null && IsAsset(element))
                    {
                        // arrays the inspector sized: blank assets in the empty places
                        for (int i = 0; i < array.Length; i++)
                            if (array.GetValue(i) == null)
                            {
                                UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(element);
                                asset.name = f.Name + i;
                                array.SetValue(asset, i);
                            }
                    }
                }
            EngineHost.FillPlaceholders(c);
        }
    }
}
