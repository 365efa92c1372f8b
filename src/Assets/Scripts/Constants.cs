/// <summary>
/// Holds game-wide values as static readonly fields: UI window sizes and touch-scroll thresholds,
/// gameplay counts, physics layers with matching bit masks, tags, area and save settings,
/// experience awards, combat movement values and store product codes. These are fields rather than
/// const, so their values are read at run time.
/// </summary>
public class Constants
{
    // UI
    public static readonly int WIN_BUTTON_HEIGHT = 40;
    public static readonly int WIN_ICON_BUTTON_HEIGHT = 50;
    public static readonly int WIN_TITLE_HEIGHT = 40;
    public static readonly int WIN_TEXT_HEIGHT = 30;
    public static readonly int WIN_PADDING = 5;
    public static readonly int WIN_SCROLL_KNOB_HEIGHT = 24;
    public static readonly int WIN_SCROLL_KNOB_WIDTH = 12;

    // Input
    public static readonly float WIN_BOUNCE_SPEED = 200.0f;
    public static readonly float WIN_MAX_SCROLL_VELOCITY = 50.0f;
    public static readonly float WIN_MINIMUM_DELTA = 10.0f;
    public static readonly float WIN_SWIPE_LENGTH = 10.0f;
    public static readonly float WIN_X_TOLERANCE = 50.0f;
    public static readonly float WIN_Y_TOLERANCE = 10.0f;

    // Gameplay balance
    public static readonly int NUM_SPELLS = 7;
    public static readonly int NUM_ATTACKS = 8;
    public static readonly int NUM_EQUIPMENT_SLOTS = 7;
	public static readonly int NUM_SKILLS = 19;
	public static readonly int NUM_ABILITIES = 6;
    public static readonly int NUM_RATINGS = 4;

    public static readonly int MAX_WEAPON_PROPS = 3;

    public static readonly float SKIN_WIDTH = 0.04f;

    // Game Layers
    public static readonly int LAYER_DEFAULT = 0;
    /// <summary>
    /// Each mask is 1 shifted left by its layer index; for example, layer 15 gives 32768. Masks can
    /// be combined with | to cover several layers in one raycast or overlap query.
    /// </summary>
    public static readonly int LAYER_MASK_DEFAULT = 1 << LAYER_DEFAULT;

    /// <summary>
    /// Indices 0, 2 and 4 match Unity's built-in Default, Ignore Raycast and Water layers. Indices
    /// 8 and up are user layers, and their numbers must match the project's layer settings.
    /// </summary>
    public static readonly int LAYER_IGNORERAYS = 2;
    public static readonly int LAYER_MASK_IGNORERAYS = 1 << LAYER_IGNORERAYS;

    public static readonly int LAYER_WATER = 4;
    public static readonly int LAYER_MASK_WATER = 1 << LAYER_WATER;

    public static readonly int LAYER_PLAYER = 8;
    public static readonly int LAYER_MASK_PLAYER = 1 << LAYER_PLAYER;

    public static readonly int LAYER_ENEMY = 9;
    public static readonly int LAYER_MASK_ENEMY = 1 << LAYER_ENEMY;

    public static readonly int LAYER_COMMONER = 10;
    public static readonly int LAYER_MASK_COMMONER = 1 << LAYER_COMMONER;

    public static readonly int LAYER_COMPANION = 11;
    public static readonly int LAYER_MASK_COMPANION = 1 << LAYER_COMPANION;

    public static readonly int LAYER_BEACON = 12;
    public static readonly int LAYER_MASK_BEACON = 1 << LAYER_BEACON;

    public static readonly int LAYER_MAP = 13;
    public static readonly int LAYER_MASK_MAP = 1 << LAYER_MAP;

    public static readonly int LAYER_MAPFOG = 14;
    public static readonly int LAYER_MASK_MAPFOG = 1 << LAYER_MAPFOG;

    public static readonly int LAYER_GROUND = 15;
    public static readonly int LAYER_MASK_GROUND = 1 << LAYER_GROUND;

    public static readonly int LAYER_BUMPER = 16;
    public static readonly int LAYER_MASK_BUMPER = 1 << LAYER_BUMPER;

    public static readonly int LAYER_TRAP = 17;
    public static readonly int LAYER_MASK_TRAP = 1 << LAYER_TRAP;

    public static readonly int LAYER_RAGDOLL = 19;
    public static readonly int LAYER_MASK_RAGDOLL = 1 << LAYER_RAGDOLL;

    /// <summary>
    /// 1 &lt;&lt; 31 sets the sign bit, so this mask is int.MinValue, a negative number; it still
    /// works as a single-bit mask.
    /// </summary>
    public static readonly int LAYER_TRIGGER = 31;
    public static readonly int LAYER_MASK_TRIGGER = 1 << LAYER_TRIGGER;

    public static readonly int LAYER_HUD = 30;
    public static readonly int LAYER_MASK_HUD = 1 << LAYER_HUD;

    // Game Tags
    public static readonly string TAG_HOSTILE = "Hostile";
    public static readonly string TAG_NONE = "Untagged";
    public static readonly string TAG_PLAYER = "Player";

    // Game Areas
    public static readonly float CAMERA_FARCLIP_OUTSIDE = 600.0f;
    public static readonly float CAMERA_FARCLIP_INSIDE = 60.0f;
    public static readonly string START_WAYPOINT_NAME = "WP_0000_START";
    public static readonly string START_AREA_NAME = "start";
    public static readonly string LOADING_AREA_NAME = "loading";
    public static readonly int NUM_AREAS = 74;
    public static readonly int NUM_SECRETS = 13;
    public static readonly int NUM_QUESTS = 31;

    // Game Saves
    public static readonly int SCRATCH_SLOT = -1;
    public static readonly int AUTOSAVE_SLOT = 0;
	public static readonly int NUM_SAVE_SLOTS = 16;

    // Game Experience
    public static readonly int XP_SKILL_USE = 10;
    public static readonly int XP_SECRET_FOUND = 25;
	/// <summary>
	/// The three conversation awards rise in steps of 100, each well above the 10 given for
	/// ordinary skill use.
	/// </summary>
	public static readonly int XP_SKILL_USE_CONVO_1 = 100;
	public static readonly int XP_SKILL_USE_CONVO_2 = 200;
	public static readonly int XP_SKILL_USE_CONVO_3 = 300;

	// Companions
    public static readonly int NUM_COMPANIONS = 4;
	
	// Combat
	public static readonly float ROTATION_SPEED_FAST = 15.0f;
	public static readonly float ROTATION_SPEED_NORMAL = 10.0f;
	public static readonly float ROTATION_SPEED_SLOW = 5.0f;
	
	public static readonly float COMBAT_LEAP_DISTANCE = 3.0f;
	/// <summary>
	/// Knockback distances grow from 0.5 to 3.0, the critical one equal to COMBAT_LEAP_DISTANCE,
	/// and all share the 0.5 KNOCKBACK_DURATION.
	/// </summary>
	public static readonly float KNOCKBACK_MINOR_DISTANCE = 0.5f;
	public static readonly float KNOCKBACK_MAJOR_DISTANCE = 1.25f;
	public static readonly float KNOCKBACK_CRITICAL_DISTANCE = 3.0f;
	public static readonly float KNOCKBACK_DURATION = 0.5f;
	
	public static readonly int MAX_ACTIONBAR_SIDES = 3;
	
	// Traps
	public static readonly float TRAP_DISARM_RANGE = 2.0f;
	
	// In App Purchases - Apple
    public static readonly bool DEBUG_ALLOWED = false;
    /// <summary>
    /// Product identifiers must match the store's registered codes exactly; four share one prefix
    /// and the bonus items use a BONUS_ prefix.
    /// </summary>
    public static readonly string IAP_PRODUCT_CODE_GUIDE = "OSTSS010101_IAP_01";
    public static readonly string IAP_PRODUCT_CODE_WARRIOR = "OSTSS010101_IAP_02";
    public static readonly string IAP_PRODUCT_CODE_ROGUE = "OSTSS010101_IAP_03";
    public static readonly string IAP_PRODUCT_CODE_ARCANE = "OSTSS010101_IAP_04";
    public static readonly string IAP_PRODUCT_CODE_PURSE = "BONUS_01";
    public static readonly string IAP_PRODUCT_CODE_BARTER = "BONUS_02";
    public static readonly string IAP_PRODUCT_CODE_SONG = "BONUS_03";
    public static readonly string IAP_PRODUCT_CODE_PERILS = "BONUS_04";
    public static readonly string IAP_PRODUCT_CODE_PROSE = "BONUS_05";
    public static readonly string IAP_PRODUCT_CODE_POEMS = "BONUS_06";
}
