using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The game itself: starts the game's systems, begins, saves, loads and restarts games,
/// and keeps the game-wide state (pause, time scale, globals, shared resources).
/// Lives on "/Game" in the start scene and survives area changes.
/// </summary>
public class Game : MonoBehaviour
{
    /// <summary>
    /// Version written into every save file
    /// </summary>
    public const int Version = 1;

    private const float BULLET_TIME_SCALE = 0.3f;
    private const string GAME_FILE = "game.sav";
    private const string LOCATION_KEY = "_Location";
    private const string GLOBAL_PREFIX = "_GLOBAL_";

    /// <summary>
    /// Build number shown on the start menu
    /// </summary>
    public string buildNumber = "Version 1.0";

    /// <summary>
    /// The talk table (.tlk) with the game's texts
    /// </summary>
    public TextAsset talkTableFile;

    // prefabs handed out by GetResource
    public GameObject characterBillBoard;
    public GameObject characterHealthBar;
    public GameObject characterTargetCircle;
    public GameObject beaconDoor;
    public GameObject beaconMerchant;
    public GameObject beaconQuest;
    public GameObject beaconSecret;
    public GameObject shadowPlane;
    public GameObject shadowProjector;

    // materials handed out by GetMaterial
    public Material frozenMaterial;
    public Material stoneMaterial;
    public Material rageMaterial;
    public Material poisonedMaterial;
    public Material debilitatedMaterial;

    /// <summary>
    /// True while the game world stands still (menus, creation, talk triggers)
    /// </summary>
    public static bool Paused;

    private static Game myInstance;
    private static PersistentTable gameTable;
    private static bool isServicesStarted;
    private static bool isSuspended;
    private static bool isBulletTime;
    private static bool isScreenSaverEnabled = true;

    /// <summary>
    /// The game object of the running game
    /// </summary>
    public static Game Instance
    {
        get
        {
            if (myInstance == null)
            {
                GameObject g = GameObject.Find("/Game");
                if (g != null)
                {
                    myInstance = (Game)g.GetComponent(typeof(Game));
                }
            }
            return myInstance;
        }
    }

    private void Awake()
    {
        // the start scene may load again while this game lives on
        if (myInstance != null && myInstance != this)
        {
            Destroy(gameObject);
            return;
        }
        myInstance = this;
        DontDestroyOnLoad(this);
        ResetTime();

        GameDirectory.Init();
        Settings.Load();
        if (talkTableFile != null)
        {
            TalkTable.Load(talkTableFile.text);
        }
        gameTable = new PersistentTable(GameDirectory.PathToFile(Constants.SCRATCH_SLOT, GAME_FILE));
        ConfigureEngine();
    }

    private void Start()
    {
        // platform services start once per launch
        if (!isServicesStarted)
        {
            isServicesStarted = true;
            AchievementEngine.Start();
            AnalyticsEngine.Start();
        }

        if (Clock.Instance != null)
        {
            Clock.Instance.StartTicking();
        }
    }

    #region Game flow
    /// <summary>
    /// Begins a new game with the current player at a waypoint of an area
    /// </summary>
    /// <param name="area">name of the area scene</param>
    /// <param name="waypoint">name of the waypoint object the party starts at</param>
    public static void Play(string area, string waypoint)
    {
        // the scratch slot holds the game in progress: start it empty
        GameDirectory.Clear(Constants.SCRATCH_SLOT);
        gameTable = new PersistentTable(GameDirectory.PathToFile(Constants.SCRATCH_SLOT, GAME_FILE));
        PlotTable.Clear();

        // with no saved data the engines start from nothing
        LoadEngines();

        Level.Load(area, waypoint, false);
    }

    /// <summary>
    /// Saves the game in progress to a save slot
    /// </summary>
    /// <param name="slot">index of save slot</param>
    public static void Save(int slot)
    {
        Player player = Player.Character;

        // the player, the party and the game-wide engines
        player.OnSaveData();
        Player.Map.OnSaveData();
        Player.Camera1.OnSaveData();
        Clock.Instance.OnSaveData();
        if (Party.Companion != null) Party.Companion.OnSaveData();
        if (Party.Pet != null) Party.Pet.OnSaveData();
        CodexEngine.OnSaveData();
        JournalEngine.OnSaveData();
        Stats.OnSaveData();
        AchievementEngine.OnSaveData();
        AreaMap.OnSaveData();
        SetObjectData(LOCATION_KEY, new Location(player.transform).ToArray());

        // the area's scene objects, then the tables, all in the scratch slot
        Level.Save();
        GetGameTable().Save();
        PlotTable.Save();

        // the scratch slot becomes the save
        GameDirectory.Copy(Constants.SCRATCH_SLOT, slot);
        Texture portrait = player.GetPortrait();
        GameDirectory.SetSlotName(slot, player.firstName + " " + player.lastName,
            DateTime.Now.ToString("g"), portrait != null ? portrait.name : "None");
    }

    /// <summary>
    /// Loads a saved game and travels to where it was saved. An empty slot is refused.
    /// </summary>
    /// <param name="slot">index of save slot</param>
    /// <returns>false if the slot holds no saved game</returns>
    public static bool Load(int slot)
    {
        if (!GameDirectory.ContainsSave(slot))
        {
            return false;
        }

        // the save becomes the game in progress
        GameDirectory.Copy(slot, Constants.SCRATCH_SLOT);
        gameTable = new PersistentTable(GameDirectory.PathToFile(Constants.SCRATCH_SLOT, GAME_FILE));
        gameTable.Load();
        PlotTable.Load();

        Player.Character.OnLoadData();
        Player.Map.OnLoadData();
        Player.Camera1.OnLoadData();
        Clock.Instance.OnLoadData();
        LoadEngines();
        LoadParty();

        Location location = new Location();
        int version;
        byte[] data;
        if (GetObjectData(null, LOCATION_KEY, out version, out data))
        {
            location.FromArray(data);
        }
        Level.Load(location);
        return true;
    }

    /// <summary>
    /// Leaves the game for the start menu, which then loads a slot (or -1 to stay in the menu)
    /// </summary>
    /// <param name="slot">index of save slot to load, or -1</param>
    public static void Restart(int slot)
    {
        ResetTime();
        StartMenu.slotToLoad = slot;
        LoadScreen.Show(Constants.START_AREA_NAME, false);
    }

    private static void LoadEngines()
    {
        CodexEngine.OnLoadData();
        JournalEngine.OnLoadData();
        Stats.OnLoadData();
        AchievementEngine.Clear();
        AchievementEngine.OnLoadData();
        AreaMap.OnLoadData();
    }

    private static void LoadParty()
    {
        Companion companion = (Companion)CreatePartyMember(Player.Character.Companion, typeof(Companion));
        if (companion != null)
        {
            Party.Companion = companion;
        }
        Pet pet = (Pet)CreatePartyMember(Player.Character.Pet, typeof(Pet));
        if (pet != null)
        {
            Party.Pet = pet;
        }
    }

    private static Component CreatePartyMember(string memberName, Type type)
    {
        if (string.IsNullOrEmpty(memberName))
        {
            return null;
        }
        GameObject blueprint = Resources.Load("Companions/" + memberName) as GameObject;
        if (blueprint == null)
        {
            return null;
        }
        Transform t = Player.Character.transform;
        GameObject member = (GameObject)Instantiate(blueprint, t.position, t.rotation);
        member.name = memberName;
        return member.GetComponent(type);
    }
    #endregion

    #region Saved data
    /// <summary>
    /// Stores the saved state of a game-wide object (player, party, engines) under a key
    /// </summary>
    public static void SetObjectData(string key, byte[] data)
    {
        GetGameTable()[key] = data;
    }

    /// <summary>
    /// Gets the saved state of a game-wide object; false if none was saved
    /// </summary>
    /// <param name="owner">the object asking (may be null)</param>
    /// <param name="key">key the state was saved under</param>
    /// <param name="version">version of the game that saved it</param>
    /// <param name="data">the saved bytes</param>
    public static bool GetObjectData(GameObject owner, string key, out int version, out byte[] data)
    {
        PersistentTable table = GetGameTable();
        version = table.Version;
        data = null;
        if (key == null || !table.ContainsKey(key))
        {
            return false;
        }
        data = table[key];
        return true;
    }

    /// <summary>
    /// Sets a global text value that is saved with the game
    /// </summary>
    public static void SetGlobal(string name, string value)
    {
        ByteStream stream = new ByteStream();
        stream.WriteString(value);
        SetObjectData(GLOBAL_PREFIX + name, stream.ToArray());
    }

    /// <summary>
    /// Gets a global text value, or null if it was never set
    /// </summary>
    public static string GetGlobal(string name)
    {
        int version;
        byte[] data;
        if (GetObjectData(null, GLOBAL_PREFIX + name, out version, out data))
        {
            return new ByteStream(data).ReadString();
        }
        return null;
    }

    /// <summary>
    /// Returns an identifier no other object will ever get
    /// </summary>
    public static string GetUniqueID()
    {
        return Guid.NewGuid().ToString("N");
    }

    private static PersistentTable GetGameTable()
    {
        if (gameTable == null)
        {
            gameTable = new PersistentTable(GameDirectory.PathToFile(Constants.SCRATCH_SLOT, GAME_FILE));
        }
        return gameTable;
    }
    #endregion

    #region Time and device
    /// <summary>
    /// Stops (true) or resumes (false) the game world while a menu is up
    /// </summary>
    public static void Suspend(bool suspend)
    {
        isSuspended = suspend;
        Paused = suspend;
        ApplyTimeScale();
    }

    /// <summary>
    /// Turns slow motion on or off
    /// </summary>
    public static void SetBulletTime(bool on)
    {
        if (Instance != null)
        {
            Instance.StopCoroutine("BulletTime");
        }
        isBulletTime = on;
        ApplyTimeScale();
    }

    /// <summary>
    /// Plays slow motion for a time (of game time)
    /// </summary>
    public static void SetBulletTime(float duration)
    {
        SetBulletTime(true);
        if (Instance != null)
        {
            Instance.StartCoroutine("BulletTime", duration);
        }
    }

    private IEnumerator BulletTime(float duration)
    {
        yield return new WaitForSeconds(duration);
        isBulletTime = false;
        ApplyTimeScale();
    }

    private static void ResetTime()
    {
        isSuspended = false;
        isBulletTime = false;
        Paused = false;
        ApplyTimeScale();
    }

    private static void ApplyTimeScale()
    {
        if (isSuspended)
            Time.timeScale = 0f;
        else if (isBulletTime)
            Time.timeScale = BULLET_TIME_SCALE;
        else
            Time.timeScale = 1f;
    }

    /// <summary>
    /// Lets the device dim and sleep (true) or keeps it awake (false)
    /// </summary>
    public static void SetScreenSaver(bool enabled)
    {
        isScreenSaverEnabled = enabled;
    }

    /// <summary>
    /// Applies the graphics and sound settings to the engine
    /// </summary>
    public void ConfigureEngine()
    {
        // lighting detail: bloom on the main camera only when high
        PlayerCameraMain mainCamera = Player.Camera1;
        if (mainCamera != null)
        {
            mainCamera.Effect(CameraEffectType.Bloom, mainCamera.camera.enabled);
        }
        // graphics detail picks the quality level, then texture detail halves the textures once per step below high
        // (a quality level carries its own texture limit, so the level goes first)
        QualitySettings.SetQualityLevel((int)Settings.GraphicDetail);
        QualitySettings.masterTextureLimit = (int)SettingsType.High - (int)Settings.TextureDetail;
        // master volume: the listener does not keep it between runs
        AudioListener.volume = Settings.Volume;
    }
    #endregion

    #region Resources
    /// <summary>
    /// Returns a shared prefab
    /// </summary>
    public GameObject GetResource(GameResourceType type)
    {
        switch (type)
        {
            case GameResourceType.CharacterBillBoard: return characterBillBoard;
            case GameResourceType.CharacterHealthBar: return characterHealthBar;
            case GameResourceType.CharacterTargetCircle: return characterTargetCircle;
            case GameResourceType.BeaconDoor: return beaconDoor;
            case GameResourceType.BeaconMerchant: return beaconMerchant;
            case GameResourceType.BeaconQuest: return beaconQuest;
            case GameResourceType.BeaconSecret: return beaconSecret;
            case GameResourceType.ShadowPlane: return shadowPlane;
            case GameResourceType.ShadowProjector: return shadowProjector;
        }
        return null;
    }

    /// <summary>
    /// Returns a shared material for a body effect
    /// </summary>
    public Material GetMaterial(GameMaterialType type)
    {
        switch (type)
        {
            case GameMaterialType.Frozen: return frozenMaterial;
            case GameMaterialType.Stone: return stoneMaterial;
            case GameMaterialType.Rage: return rageMaterial;
            case GameMaterialType.Poisoned: return poisonedMaterial;
            case GameMaterialType.Debilitated: return debilitatedMaterial;
        }
        return null;
    }

    /// <summary>
    /// Returns the portrait texture of a save slot, or null for none
    /// </summary>
    /// <param name="name">portrait name as GameDirectory keeps it</param>
    public Texture GetPortraitResource(string name)
    {
        if (name == null || name == "None")
        {
            return null;
        }
        return Resources.Load("Textures/" + name) as Texture;
    }
    #endregion
}
