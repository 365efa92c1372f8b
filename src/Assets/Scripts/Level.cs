using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One area (scene) of the game: its look, music and ambient sounds, the saved state of its
/// scene objects, and what happens when the party enters it.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class Level : MonoBehaviour
{
    private const string CREATED_PREFIX = "_Created_";
    private const string EVENTS_OBJECT = "Events - Area Enter";

    /// <summary>
    /// Name of the area as the player sees it
    /// </summary>
    public string DisplayName;

    /// <summary>
    /// Surroundings that companions remark on
    /// </summary>
    public EnvironmentType environment;

    /// <summary>
    /// True outdoors (footsteps, movement)
    /// </summary>
    public bool exterior;

    /// <summary>
    /// True where the sun lights the area (shaders, camera clip)
    /// </summary>
    public bool sunlight;

    /// <summary>
    /// Light map that tints the characters
    /// </summary>
    public Texture2D lightMap;

    /// <summary>
    /// Far clip of the cameras, 0 for the default inside or outside
    /// </summary>
    public float cameraFarClip;

    /// <summary>
    /// Event script of the area; found on "Events - Area Enter" when not set
    /// </summary>
    public EventScript Events;

    public AudioClip backgroundMusic;
    public AudioClip combatMusic;

    private static Level currentLevel;
    private static PersistentTable areaTable;
    private static string areaName;
    private static bool isEntering;
    private static string enterWaypoint;
    private static Location enterLocation;

    private MusicType musicType = MusicType.None;
    private bool isMusicStopping;
    private float musicFadeSpeed;
    private List<Sound> sounds = new List<Sound>();
    private float ambientVolume;
    private float ambientFadeSpeed;

    /// <summary>
    /// The area that is loaded
    /// </summary>
    public static Level CurrentLevel
    {
        get { return currentLevel; }
    }

    private void Awake()
    {
        currentLevel = this;

        if (Events == null)
        {
            GameObject go = GameObject.Find("/" + EVENTS_OBJECT);
            if (go != null)
            {
                Events = (EventScript)go.GetComponent(typeof(EventScript));
            }
        }
    }

    private void Start()
    {
        // sounds that woke before the level register now
        Sound[] found = FindObjectsOfType(typeof(Sound)) as Sound[];
        for (int i = 0; i < found.Length; i++)
        {
            RegisterSound(found[i]);
        }

        // entered through Load (not the start menu's own level)
        if (isEntering)
        {
            isEntering = false;
            StartCoroutine(Enter());
        }
    }

    private void Update()
    {
        // music follows the settings' volume, or fades out to a stop
        if (audio.isPlaying)
        {
            float target = isMusicStopping ? 0f : Settings.MusicVolume;
            audio.volume = Approach(audio.volume, target, musicFadeSpeed * Time.deltaTime);
            if (isMusicStopping && audio.volume <= 0f)
            {
                isMusicStopping = false;
                audio.Stop();
            }
        }

        // ambient sounds fade together
        for (int i = 0; i < sounds.Count; i++)
        {
            if (sounds[i] != null)
            {
                sounds[i].Volume = Approach(sounds[i].Volume, ambientVolume, ambientFadeSpeed * Time.deltaTime);
            }
        }
    }

    private IEnumerator Enter()
    {
        Game.Paused = false;
        SpawnSceneObjects();
        Stats.PegAreaEnter(areaName);

        if (enterLocation != null)
            Party.TeleportToLocation(enterLocation);
        else
            Party.TeleportToWaypoint(enterWaypoint);

        Player.Map.OnAreaEnter();
        if (Party.Companion != null) Party.Companion.OnAreaEnter();
        if (Party.Pet != null) Party.Pet.OnAreaEnter();

        Player.Camera1.Use(true);
        Player.Camera1.ResetCamera();
        MusicPlay(MusicType.Background, null);
        AudioStart(1f);

        // the area's events may take over instead (cutscene, conversation, teleport)
        if (Events == null || Events.EventEnter())
        {
            float duration = Player.HUD.FadeFromBlack();
            yield return new WaitForSeconds(duration);
            Player.HUD.SetActive(true);
        }
    }

    private static float Approach(float value, float target, float step)
    {
        if (value < target)
            return Mathf.Min(value + step, target);
        return Mathf.Max(value - step, target);
    }

    private static float GetFadeSpeed(float fadeTime)
    {
        return 1f / Mathf.Max(fadeTime, 0.01f);
    }

    #region Travel
    /// <summary>
    /// Leaves the current area for a waypoint in another, through the loading screen
    /// </summary>
    /// <param name="area">name of the area scene</param>
    /// <param name="waypoint">name of the waypoint object the party arrives at</param>
    /// <param name="interrupted">true when an encounter interrupts a journey</param>
    public static void Load(string area, string waypoint, bool interrupted)
    {
        // the area being left has its say first (the hideout sends the chosen companion along)
        if (currentLevel != null && currentLevel.Events != null)
        {
            currentLevel.Events.EventExit();
        }
        Save();
        OpenArea(area);
        enterWaypoint = waypoint;
        enterLocation = null;
        isEntering = true;
        LoadScreen.Show(area, interrupted);
    }

    /// <summary>
    /// Loads the area of a saved location and places the party where it was
    /// </summary>
    public static void Load(Location location)
    {
        OpenArea(location.Level);
        enterWaypoint = null;
        enterLocation = location;
        isEntering = true;
        LoadScreen.Show(location.Level, false);
    }

    /// <summary>
    /// Saves the state of the current area's scene objects to the scratch slot
    /// </summary>
    public static void Save()
    {
        if (areaTable == null || areaName != Application.loadedLevelName)
        {
            return;
        }

        SceneObject[] objects = FindObjectsOfType(typeof(SceneObject)) as SceneObject[];
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].OnSaveData();
        }
        AreaMapFog[] fogs = FindObjectsOfType(typeof(AreaMapFog)) as AreaMapFog[];
        for (int i = 0; i < fogs.Length; i++)
        {
            fogs[i].OnSaveData();
        }
        areaTable.Save();
    }

    private static void OpenArea(string area)
    {
        areaName = area;
        areaTable = new PersistentTable(GameDirectory.PathToFile(Constants.SCRATCH_SLOT, area + ".sav"));
        areaTable.Load();
    }

    private static PersistentTable GetAreaTable()
    {
        if (areaTable == null)
        {
            OpenArea(Application.loadedLevelName);
        }
        return areaTable;
    }
    #endregion

    #region Scene objects
    /// <summary>
    /// Stores the saved state of a scene object of this area
    /// </summary>
    public static void SetObjectData(string guid, byte[] data)
    {
        GetAreaTable()[guid] = data;
    }

    /// <summary>
    /// Gets the saved state of a scene object of this area; false if none was saved
    /// </summary>
    /// <param name="owner">the object asking</param>
    /// <param name="guid">unique id of the scene object</param>
    /// <param name="version">version of the game that saved it</param>
    /// <param name="data">the saved bytes</param>
    public static bool GetObjectData(GameObject owner, string guid, out int version, out byte[] data)
    {
        PersistentTable table = GetAreaTable();
        version = table.Version;
        data = null;
        if (guid == null || !table.ContainsKey(guid))
        {
            return false;
        }
        data = table[guid];
        return true;
    }

    /// <summary>
    /// Creates a scene object from a prefab (Resources path); it is created again each time the area loads
    /// </summary>
    public static GameObject CreateSceneObject(string guid, string blueprint, Vector3 position, Quaternion rotation)
    {
        GameObject prefab = Resources.Load(blueprint) as GameObject;
        if (prefab == null)
        {
            return null;
        }

        ByteStream record = new ByteStream();
        record.WriteString(blueprint);
        record.WriteVector3(position);
        record.WriteVector3(rotation.eulerAngles);
        GetAreaTable()[CREATED_PREFIX + guid] = record.ToArray();

        return Spawn(guid, prefab, position, rotation);
    }

    /// <summary>
    /// Destroys a scene object so that it stays gone when the area loads again
    /// </summary>
    public static void DestroySceneObject(GameObject go, float delay)
    {
        if (go == null)
        {
            return;
        }

        SceneObject sceneObject = (SceneObject)go.GetComponent(typeof(SceneObject));
        if (sceneObject != null)
        {
            if (GetAreaTable().ContainsKey(CREATED_PREFIX + sceneObject.guid))
            {
                // a created object is simply not created again
                ClearSceneObject(sceneObject.guid);
            }
            else
            {
                sceneObject.SetSceneState(SceneStateType.Destroyed);
                sceneObject.OnSaveData();
            }
        }
        Destroy(go, delay);
    }

    /// <summary>
    /// Forgets all saved state of a scene object, so a new copy starts fresh
    /// </summary>
    public static void ClearSceneObject(string guid)
    {
        PersistentTable table = GetAreaTable();
        table.Remove(guid);
        table.Remove(CREATED_PREFIX + guid);
    }

    private static void SpawnSceneObjects()
    {
        PersistentTable table = GetAreaTable();
        ArrayList keys = new ArrayList(table.Keys);
        foreach (string key in keys)
        {
            if (key.StartsWith(CREATED_PREFIX))
            {
                ByteStream record = new ByteStream(table[key]);
                GameObject prefab = Resources.Load(record.ReadString()) as GameObject;
                Vector3 position = record.ReadVector3();
                Quaternion rotation = Quaternion.Euler(record.ReadVector3());
                if (prefab != null)
                {
                    Spawn(key.Substring(CREATED_PREFIX.Length), prefab, position, rotation);
                }
            }
        }
    }

    private static GameObject Spawn(string guid, GameObject prefab, Vector3 position, Quaternion rotation)
    {
        GameObject go = (GameObject)Instantiate(prefab, position, rotation);
        go.name = prefab.name;

        SceneObject sceneObject = (SceneObject)go.GetComponent(typeof(SceneObject));
        if (sceneObject != null)
        {
            sceneObject.OnGuidChanged(guid);
        }
        return go;
    }
    #endregion

    #region Music and ambient sound
    /// <summary>
    /// Plays the area's background or combat music, or the given track in its place
    /// </summary>
    public void MusicPlay(MusicType type, AudioClip clip)
    {
        MusicPlay(type, clip, 1f);
    }

    /// <summary>
    /// Plays the area's background or combat music, or the given track, fading in over a time
    /// </summary>
    public void MusicPlay(MusicType type, AudioClip clip, float fadeTime)
    {
        if (clip == null)
        {
            clip = (type == MusicType.Combat) ? combatMusic : backgroundMusic;
        }
        musicType = type;

        // a track that is already on plays on
        if (clip == audio.clip && audio.isPlaying && !isMusicStopping)
        {
            return;
        }

        audio.clip = clip;
        isMusicStopping = false;
        if (Settings.Music && clip != null)
        {
            audio.loop = true;
            audio.volume = 0f;
            musicFadeSpeed = GetFadeSpeed(fadeTime);
            audio.Play();
        }
    }

    /// <summary>
    /// Plays again the music last chosen (after music is switched back on)
    /// </summary>
    public void MusicStart()
    {
        MusicPlay(musicType == MusicType.None ? MusicType.Background : musicType, audio.clip);
    }

    /// <summary>
    /// Fades the music out over a time and stops it
    /// </summary>
    public void MusicStop(float fadeTime)
    {
        if (fadeTime <= 0f)
        {
            isMusicStopping = false;
            audio.Stop();
        }
        else
        {
            isMusicStopping = true;
            musicFadeSpeed = GetFadeSpeed(fadeTime);
        }
    }

    /// <summary>
    /// Fades the area's ambient sounds in
    /// </summary>
    public void AudioStart(float fadeTime)
    {
        ambientVolume = 1f;
        ambientFadeSpeed = GetFadeSpeed(fadeTime);
    }

    /// <summary>
    /// Fades the area's ambient sounds out
    /// </summary>
    public void AudioStop(float fadeTime)
    {
        ambientVolume = 0f;
        ambientFadeSpeed = GetFadeSpeed(fadeTime);
    }

    /// <summary>
    /// Adds an ambient sound of the area to those the level fades in and out
    /// </summary>
    public void RegisterSound(Sound sound)
    {
        if (!sounds.Contains(sound))
        {
            sounds.Add(sound);
        }
    }
    #endregion
}
