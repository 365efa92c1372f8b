/*
 * Keeps the game's options as static state, fills in defaults from the device's CPU and memory
 * profiles, and saves them to a fixed binary layout. Load first calls Initialize, so defaults and
 * profiles are set even when no file exists, and then any saved file overwrites the stored
 * options. Most setters apply a change at once to the engine, characters, audio or camera, but
 * Load and Initialize write the backing fields directly, so none of those updates runs while
 * loading. Save writes the fields in the same order Load reads them. The read-only AmbientDetail,
 * PartyDetail and FrameRate values come from the profiles, which stay at zero until Load has run.
 */
using System;
using System.IO;
using UnityEngine;

public class Settings
{
    /// <summary>
    /// Never returns Medium; for example, cpuProfile 1 gives Low and cpuProfile 2 or higher gives
    /// High, and before Load runs the profile is 0, so the result is Low.
    /// </summary>
    public static SettingsType AmbientDetail
    {
        get
        {
            // HIGH profile means we can use Low ScreenQuality
            //     which means people can has lights
            if (cpuProfile >= 2)
                return SettingsType.High;

            // MEDIUM and LOW profiles both must get screen quality of Low
            return SettingsType.Low;
        }
    }

    /// <summary>
    /// Uses the memory profile rather than the CPU profile: memProfile 2 or more gives High, and
    /// anything lower gives Low.
    /// </summary>
    public static SettingsType PartyDetail
    {
        get
        {
            if (memProfile >= 2)
                return SettingsType.High;

            return SettingsType.Low;
        }
    }

    /// <summary>
    /// Backing fields are written directly by Load and Initialize, which skips the side effects in
    /// the public setters.
    /// </summary>
    private static SettingsType _graphicDetail;
    private static SettingsType _characterDetail;
    private static SettingsType _shadowDetail;
    private static SettingsType _textureDetail;
    private static SettingsType _lightingDetail;
    private static SettingsType _animationDetail;
    private static SettingsType _difficulty;

    private static bool   _music;
    private static float  _volume;
    private static float  _musicVolume;
    private static bool   _tutorial;
    private static bool   _cameraAutoFocus;
    private static bool   _verbose;

    private static bool   _touchMovement;

    private static float _cameraDistance;
    private static float _companionFollowDistance;

    private static bool _rollQuickBar;

    private static bool _debugMode;

    /// <summary>
    /// Calls ConfigureEngine after storing the value so the engine reads the new detail level;
    /// assigning the current value still reconfigures, and Game.Instance must already exist.
    /// </summary>
    public static SettingsType GraphicDetail 
    { 
        get { return _graphicDetail; } 
        set 
        {
            _graphicDetail = value;
            Game.Instance.ConfigureEngine();
        }
    }

    public static SettingsType LightingDetail
    {
        get { return _lightingDetail; }
        set
        {
            _lightingDetail = value;
            Game.Instance.ConfigureEngine();
        }
    }

    /// <summary>
    /// Rebuilds the light map of every Character found in the scene, so the cost of setting this
    /// grows with the number of characters loaded.
    /// </summary>
    public static SettingsType CharacterDetail 
    {
        get { return _characterDetail; } 
        set 
        {
            _characterDetail = value;

            Character[] characters = UnityEngine.Object.FindObjectsOfType(typeof(Character)) as Character[];
            for (int i = 0; i < characters.Length; i++)
            {
                characters[i].UpdateLightMap(true);
            }
        } 
    }

    /// <summary>
    /// Recreates the player's shadow right away, which needs Player.Character to be set when this
    /// is assigned.
    /// </summary>
    public static SettingsType ShadowDetail 
    {
        get { return _shadowDetail; }
        set 
        {
            _shadowDetail = value;
            Player.Character.CreateShadow();
        } 
    }

    public static SettingsType TextureDetail 
    { 
        get { return _textureDetail; } 
        set 
        {
            _textureDetail = value;

            Game.Instance.ConfigureEngine();
        } 
    }

    /// <summary>
    /// Only stores the value; nothing is refreshed when it changes.
    /// </summary>
    public static SettingsType AnimationDetail
    {
        get { return _animationDetail; }
        set
        {
            _animationDetail = value;
        }
    }

    /// <summary>
    /// With a level loaded, music starts or stops at once; with no level, only the flag changes.
    /// </summary>
    public static bool Music
    {
        get { return _music; }
        set
        {
            _music = value;

            if (Level.CurrentLevel != null)
            {
                if (_music == true)
                    Level.CurrentLevel.MusicStart();
                else
                    Level.CurrentLevel.MusicStop(0);
            }
        }
    }

    /// <summary>
    /// Sets Unity's global listener volume, which scales all audio output, not only music.
    /// </summary>
    public static float Volume
    {
        get { return _volume; }
        set 
        {
            _volume = value;
            AudioListener.volume = _volume;
        }
    }

    /// <summary>
    /// Applies only to the current level's audio source; with no level loaded, the value is just
    /// stored.
    /// </summary>
    public static float MusicVolume
    {
        get { return _musicVolume; }
        set 
        {
            _musicVolume = value; 

            if (Level.CurrentLevel != null)
                Level.CurrentLevel.audio.volume = _musicVolume;
        }
    }

    public static bool Tutorial
    {
        get { return _tutorial; }
        set { _tutorial = value; }
    }

    public static bool DebugMode
    {
        get { return _debugMode; }
        set { _debugMode = value; }
    }

    public static bool CameraAutoFocus
    {
        get { return _cameraAutoFocus; }
        set { _cameraAutoFocus = value; }
    }

    public static SettingsType Difficulty
    {
        get { return _difficulty; }
        set { _difficulty = value; }
    }

    public static bool Verbose
    {
        get { return _verbose; }
        set { _verbose = value; }
    }

    public static bool TouchMovement
    {
        get { return _touchMovement; }
        set { _touchMovement = value; }
    }

    /// <summary>
    /// Also locks the player camera to the new distance, so Player.Camera1 must exist when this is
    /// set.
    /// </summary>
    public static float CameraDistance
    {
        get { return _cameraDistance; }
        set 
        { 
            _cameraDistance = value;

            Player.Camera1.LockCameraDistance(value);
        }
    }

    public static float CompanionDistance
    {
        get { return _companionFollowDistance; }
        set { _companionFollowDistance = value; }
    }

    public static bool RollQuickBar
    {
        get { return _rollQuickBar; }
        set { _rollQuickBar = value; }
    }

    /// <summary>
    /// Same cpuProfile threshold as AmbientDetail: profile 2 or higher gives 60, and anything lower
    /// gives 30.
    /// </summary>
    public static int FrameRate
    {
        get
        {
            // HIGH profile means we can use 60 because we don't need to do lots of other things
            // which means people can has game at 60 FPS
            if (cpuProfile >= 2)
                return 60;

            // MEDIUM and LOW profiles both must get frame rate of 30
            return 30;
        }
    }

    #region Everything below is required

    /// <summary>
    /// Returns the enum member's name, for example "Medium" for SettingsType.Medium, which suits
    /// display in an options list.
    /// </summary>
    public static string GetSettingName(SettingsType type)
    {
        return Enum.GetName(typeof(SettingsType), type);
    }

    public static string GetSettingName(bool type)
    {
        if (type == true)
            return "On";
        else
            return "Off";
    }

    /// <summary>
    /// Cycles Low to Medium to High; High or any other value wraps back to Low, so repeated calls
    /// loop through the three levels.
    /// </summary>
    public static SettingsType IncrementSetting(SettingsType type)
    {
        if (type == SettingsType.Low)
        {
            return SettingsType.Medium;
        }
        else if (type == SettingsType.Medium)
        {
            return SettingsType.High;
        }
        else
        {
            return SettingsType.Low;
        }
    }

    /// <summary>
    /// For a bool option, incrementing simply flips it.
    /// </summary>
    public static bool IncrementSetting(bool type)
    {
        return !type;
    }

    /// <summary>
    /// Uses the same rule as Initialize: cpuProfile 2 or more gives High, and 0 or 1 gives Medium.
    /// </summary>
    public static SettingsType GetDefaultSettingValue()
    {
        if (cpuProfile > 1)
            return SettingsType.High;

        return SettingsType.Medium;
    }

    /// <summary>
    /// Set only in Initialize and never saved, so they are read again from Device each time Load
    /// runs.
    /// </summary>
    private static int cpuProfile;
    private static int memProfile;

    #region saving and loading

    /// <summary>
    /// Each field must be read in exactly the order and width Save writes it, because BinaryReader
    /// reads bytes in sequence, and one mismatch shifts every later value.
    /// </summary>
    public static void Load()
    {
        Initialize();

        String filepath = GameDirectory.GetSettingsPath();
        if (File.Exists(filepath))
        {
            Stream stream = File.Open(filepath, FileMode.Open);
            BinaryReader reader = new BinaryReader(stream);

            // Reading this four-byte value moves the stream past the header Save writes before the
            // detail bytes.
            int version = reader.ReadInt32();

            _graphicDetail = (SettingsType)reader.ReadByte();
            _textureDetail = (SettingsType)reader.ReadByte();
            _characterDetail = (SettingsType)reader.ReadByte();
            _shadowDetail = (SettingsType)reader.ReadByte();
            _lightingDetail = (SettingsType)reader.ReadByte();
            _animationDetail = (SettingsType)reader.ReadByte();

            _music = reader.ReadBoolean();
            _musicVolume = reader.ReadSingle();
            _volume = reader.ReadSingle();

            _tutorial = reader.ReadBoolean();
            _cameraAutoFocus = reader.ReadBoolean();
            _verbose = reader.ReadBoolean();

            _difficulty = (SettingsType)reader.ReadByte();

            _touchMovement = reader.ReadBoolean();

           
            _cameraDistance = reader.ReadSingle();
            _companionFollowDistance = reader.ReadSingle();

            _rollQuickBar = reader.ReadBoolean();

            // some data here is unused but we must keep it here to load old files
            float reserveF1 = reader.ReadSingle();
            float reserveF2 = reader.ReadSingle();
            float reserveF3 = reader.ReadSingle();
            float reserveF4 = reader.ReadSingle();

            byte reserveB1 = reader.ReadByte();
            byte reserveB2 = reader.ReadByte();
            byte reserveB3 = reader.ReadByte();
            byte reserveB4 = reader.ReadByte();

            bool reserveBoo1 = reader.ReadBoolean();
            bool reserveBoo2 = reader.ReadBoolean();
            bool reserveBoo3 = reader.ReadBoolean();
            bool reserveBoo4 = reader.ReadBoolean();

            reader.Close();
            stream.Close();
        }
    }

    /// <summary>
    /// Produces a fixed 57-byte file: a 4-byte version, 6 detail bytes, then music (1), music
    /// volume (4), volume (4), three flags (3), difficulty (1), touch (1), two distances (8),
    /// quick-bar flag (1), and 24 placeholder bytes.
    /// </summary>
    public static void Save()
    {
        String filepath = GameDirectory.GetSettingsPath();
        // FileMode.Create replaces an existing file, so the old contents are dropped before the
        // new ones are written.
        Stream stream = File.Open(filepath, FileMode.Create, FileAccess.Write, FileShare.None);
        BinaryWriter writer = new BinaryWriter(stream);

        // Written as a four-byte int, which matches the ReadInt32 in Load.
        writer.Write(1);    // version number

        writer.Write((byte)_graphicDetail);
        writer.Write((byte)_textureDetail);
        writer.Write((byte)_characterDetail);
        writer.Write((byte)_shadowDetail);
        writer.Write((byte)_lightingDetail);
        writer.Write((byte)_animationDetail);
        writer.Write(_music);
        writer.Write(_musicVolume);
        writer.Write(_volume);
        writer.Write(_tutorial);
        writer.Write(_cameraAutoFocus);
        writer.Write(_verbose);
        writer.Write((byte)_difficulty);

        writer.Write(_touchMovement);

        writer.Write(_cameraDistance);
        writer.Write(_companionFollowDistance);

        writer.Write(_rollQuickBar);

        // here as place holders to keep file size the same
        writer.Write(0f);
        writer.Write(0f);
        writer.Write(0f);
        writer.Write(0f);
        writer.Write((byte)0);
        writer.Write((byte)0);
        writer.Write((byte)0);
        writer.Write((byte)0);
        writer.Write(false);
        writer.Write(false);
        writer.Write(false);
        writer.Write(false);

        writer.Close();
        stream.Close();
    }

    /// <summary>
    /// Sets every option to its default and reads both device profiles; DebugMode is not part of
    /// the file, so this value is the one that stays after Load.
    /// </summary>
    private static void Initialize()
    {
        cpuProfile = Device.GetCpuProfile();
        memProfile = Device.GetMemoryProfile();

        _music = true;
        _volume = 1f;
        _musicVolume = .50f;

        _tutorial = true;
        _cameraAutoFocus = true;
        _verbose = false;

        _difficulty = SettingsType.Medium;

        _touchMovement = false;

        _cameraDistance = 3.0f;
        _companionFollowDistance = 2.0f;

        _rollQuickBar = true;

        _debugMode = false;
		
		// Running inside the Unity editor turns debug mode on, whatever the file holds.
		if (Application.isEditor) 
		{
			_debugMode = true;
		}

        // placing graphics settings here based on profile
        _graphicDetail = SettingsType.Medium;
        if (cpuProfile > 1)
            _graphicDetail = SettingsType.High;

        _characterDetail = SettingsType.Medium;
        if (cpuProfile > 1)
            _characterDetail = SettingsType.High;

        _shadowDetail = SettingsType.Medium;
        if (cpuProfile > 1)
            _shadowDetail = SettingsType.High;

        _animationDetail = SettingsType.Medium;
        if (cpuProfile > 1)
            _animationDetail = SettingsType.High;

        _lightingDetail = SettingsType.Medium;

        _textureDetail = SettingsType.High;
    }

    #endregion
    #endregion
}
