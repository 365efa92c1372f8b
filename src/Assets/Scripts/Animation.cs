/*
 * Declares the shared vocabulary of enums, plain data structs and integer constant holders that
 * other scripts use to describe abilities, actions, animations, combat results, items, models, HUD
 * state and visual effects. None of these types has behaviour. Every enum here numbers its members
 * implicitly from 0 in declaration order. Inserting or reordering a member therefore renumbers
 * every member after it, while appending at the end keeps existing values. Where None is listed
 * first, it is also the value of any unset field or fresh array element of that type.
 */
using UnityEngine;

/// <summary>
/// With no None member, Strength is 0 and is therefore the value of an unset AbilityType field;
/// Charisma is 5.
/// </summary>
public enum AbilityType
{
    Strength,
    Dexterity,
    Endurance,
    Perception,
    Intelligence,
    Charisma
}
/// <summary>
/// None is 0, so a default ActionType means no action; Look, the last member, is 8.
/// </summary>
public enum ActionType
{
    None,
    Attack,
    Cast,
    Parry,
    Reload,
    Untrap,
    Sheath,
    Unsheath,
    Look
}
public enum AmbientAnimationType
{
    Idle,
    Fidget,
    Chat,
    Pray,
    Drink,
    Sick,
    Sleep,
    Clean,
    Angry,
    Wander,
    Beg
}
/// <summary>
/// None is 0, so a default value means no ambient movement; the other four modes take 1 to 4.
/// </summary>
public enum AmbientMovementType
{
    None,
    Jitter,
    Patrol,
    Social,
    Solo
}
public enum AnchorType
{
    None,
    TopLeft,
    TopRight,
    Arbitrary
}
/// <summary>
/// None (0) is the default; Busy, Freeze and Lock take 1, 2 and 3.
/// </summary>
public enum AnimationState
{
    None,
    Busy,
    Freeze,
    Lock
}
/// <summary>
/// Numbered variants hold consecutive values: Idle1 to Idle3 are 1 to 3, Attack1 to Attack3 are 7
/// to 9, and Chain1 to Chain5 are 10 to 14. An offset from the first member of a run lands on the
/// others, and inserting a member inside a run would break that.
/// </summary>
public enum AnimationType
{
	None,
	Idle1,
	Idle2,
	Idle3,
	Shuffle,
	Walk,
	Run,
	Attack1,
	Attack2,
	Attack3,
	Chain1,
	Chain2,
	Chain3,
	Chain4,
	Chain5,
	Block1,
	Parry1,
	Damage1,
	Damage2,
	Death1,
	Death2,
	Cast,
	Untrap,
	Awaken1,
	Awaken2,
	Reload,
	Knockback1,
	Knockback2,
	Sheath,
	Unsheath,
	Dodge,
	Leap1,
	Leap2
}
/// <summary>
/// The trailing comma after Gray is legal C# and adds no member; None (0) is the default tint.
/// </summary>
public enum ArmourTintType
{
	None,
	Red,
	Green,
	Gray, 
}
/// <summary>
/// There is no None member, so an unset ArmourType reads as RobeGrand (0).
/// </summary>
public enum ArmourType
{
    RobeGrand,
    Leather,
    StuddedLeather,
    Hide,
    ChainShirt,
    ChainMail,
    BandedMail,
    HalfPlate,
    FullPlate,
    Oblong,
    NorthernLeather,
    RobeScholar,
    EldwynMage,
    EldwynRogue,
    EldwynFighter
}
/// <summary>
/// As a struct this is copied on assignment and when passed by value, so changing a copy's fields
/// leaves the original untouched. A default instance has result Miss, all numbers 0, every flag
/// false and attack at its type's default value.
/// </summary>
public struct AttackInfoType
{
    public AttackResultType result;
    public float distance;
    public float speed;
    public float contactTime;
    public Attack attack;
    public int number;
    public int chain;
    public bool isRanged;
    public bool isLeap;
    public bool isCritical;
    public bool isSneaky;
    public bool isLucky;
    public int knockbackModifier;
    public int damageModifier;
}

/// <summary>
/// Miss is 0, so a default AttackResultType, including the result field of a default
/// AttackInfoType, reports a miss.
/// </summary>
public enum AttackResultType
{
    Miss,
    Hit,
    Block,
    Dodge,
    Immune
}

/// <summary>
/// None (0) is the default; the attacks run from Flurry (1) to Shatter (7).
/// </summary>
public enum AttackType
{
    None,
    Flurry,
    Cripple,
    PreciseStrike,
    MightyBlow,
    Rage,
    Knockback,
    Shatter
}
public enum AttributeType
{
    Attack,
    Hide
}
/// <summary>
/// An int constant rather than an enum member; Disabled is 0, the same value an unset int field
/// holds, and as a const it is compiled into each place that reads it.
/// </summary>
public static class BeaconMode
{
    public const int Disabled = 0;
}
public enum BeaconType
{
    Door,
    Merchant,
    Quest,
    Secret
}
public enum BonusType
{
    ArmourRating,
    DamageRating,
    DodgeRating
}
public enum ButtonIconLocation
{
    Left,
    Center
}
public enum CameraEffectType
{
    None,
    Rage,
    Bloom
}
/// <summary>
/// The string fields of a default CharacterVaultEntry are null, not empty.
/// </summary>
public struct CharacterVaultEntry
{
    public string firstName;
    public string lastName;
    public string description;
    public string background;
}
public enum CoinType
{
    Copper,
    Silver,
    Gold
}
public enum CombatActionType
{
    Attack,
    Retreat,
    Taunt,
    Rest,
    Wait,
    Battlecry
}
public enum CombatModeType
{
    Defend,
    Attack,
    Stealth
}
/// <summary>
/// The trailing comma after Stay adds no member; None (0) is the default command.
/// </summary>
public enum CommandType
{
    None,
    Move,
    Attack,
    Stay,
}
public enum CompanionModeType
{
    Attack,
    Support
}
public enum ConversationAnimationType
{
	None,
	Standing,
	Listening,
	Angry,
    Haughty,
	Fearful,
	Pensive,
	Dejected,
	ArmsCrossed,
	HandOnHip,
	HandsOnHips,
	HandsOnBelt,
	Sick,
	Worship,
	Plead,
	SitChair,
	SitDrunk,
	SitSlump,
	SitGround,
	Asleep,
	Threaten,
	Laugh,
	Nervous,
	Happy,
	Welcome,
	Taunt,
	Bow,
	Victory,
	Yawn,
	Confused,
    DustOff,
    Drink,
    SitDrink
}
public enum ConversationTextType
{
    Normal,
    Bold,
    Italics
}
/// <summary>
/// None is 2, not 0, so an unset CorpseType reads as Bag, and a comparison with None does not
/// detect an unassigned value.
/// </summary>
public enum CorpseType
{
    Bag,
    Corpse,
    None,
    Actual
}
public enum DamageType
{
    None,
    Slashing,
    Piercing,
    Bludgeoning,
    Fire,
    Cold,
    Acid,
    Electric,
    Earth,
    Curse,
    Poison
}
public enum DeathType
{
    Normal,
    Shatter,
    Incinerate,
    Vampire,
    Petrify
}
public enum DirectionType
{
    None,
    North,
    East,
    South,
    West
}
public enum EffectType
{
    None,
    Curse,
    ArcaneShield,
    WeaponCoating,
	Poison,
    Stun,
    Frozen,
    AbilityChange,
    SkillChange,
    HealthChange,
    ManaChange,
    Petrify,
    FrontShield,
    SlowReaction,
    SlowMovement,
    Rage,
    Burn,
    Bleeding,
    RatingChange,
	WeaponCoatingPoison,
	Knockdown
}
public enum EnvironmentType
{
    None,
    Swamp,
    Desert,
    Sewer,
    Cave,
    City
}
/// <summary>
/// Commoner is 0 and so is the faction of any unset field.
/// </summary>
public enum FactionType
{
    Commoner,
    Player,
    Hostile
}
public enum GameMaterialType
{
    None,
    Frozen,
    Stone,
    Rage,
    Poisoned,
    Debilitated
}
public enum GameResourceType
{
    None,
    CharacterBillBoard,
    CharacterHealthBar,
    CharacterTargetCircle,
    BeaconDoor,
    BeaconMerchant,
    BeaconQuest,
    ShadowPlane,
    ShadowProjector,
    BeaconSecret
}
public enum GenderType
{
	Male,
	Female
}
public enum HairColorType
{
	Black,
	Brown,
	Red,
	Blonde
}
public enum HandType
{
    Right, 
    Left
}
public enum HudActionType
{
    None,
    Talk,
    OpenDoor,
    UnlockDoor,
    OpenChest,
    UnlockChest,
    Use,
    Examine,
    Lockpick,
    Pickup,
	Attack, 
	Disarm
}
public enum HudBackgroundType
{
    None,
    Death
}
public enum HudButtonType
{
    None,
    Joystick,
    Levelup,
    Player,
    Companion,
    Action,
    Attack,
    Critical,
    ActionBar,
    QuickBar
}
/// <summary>
/// Declared without an access modifier, this struct is internal. A default message has null text, a
/// null sound and priority None.
/// </summary>
struct HudMessage
{
    public string text;
    public AudioClip sound;
    public HudMessageType priority;
}
public enum HudMessageType
{
    None,
    Normal,
    Popup,
    Important,
    Critical
}
public enum HudModeType
{
    Normal,
    Companion,
    Pet
}
/// <summary>
/// Holds only the int constants 2 and 3; no names are defined for other values.
/// </summary>
public static class InterjectionID
{
    public const int PortalTrigger2 = 2;
    public const int PortalTrigger3 = 3;
}
public enum ItemClassificationType
{
    None,
    Weapon,
    Trinket,
    Potion,
    Plot
}
/// <summary>
/// A static class that serves only as a container, so the nested enum is named ItemSlot.ItemType;
/// its None (0) is the default.
/// </summary>
public static class ItemSlot
{
    public enum ItemType
    {
        None,
        Attack,
        Spell,
        Skill
    }
}
public enum MaterialType
{
    None,
    Wood,
    Cloth,
    Leather,
    Bronze,
    Steel,
    Meteorium,
    Stone,
    Flesh
}
public enum ModelItemType
{
    None,
    Weapon,
    Shield,
    Helm
}
public enum ModelNodeType
{
    Chest,
    Crown,
    Feet,
    Hand,
    Head,
	Neck,
	Hair,
	Body
}
public enum ModelPartType
{
    None,
    Head,
    Hair,
    Body
}
/// <summary>
/// Related variants are not all grouped: Commoner_Male_2A and Commoner_Female_2A, for example, sit
/// after Lich rather than beside the other commoners. Adding new models at the end keeps every
/// existing value unchanged, such as Animal_Jaglion at 1.
/// </summary>
public enum ModelType
{
    None,
    Animal_Jaglion,
    Animal_Dromedary,
    Animal_Bronur,
    Animal_Ox,
    Animal_Rat,
    Animal_Cat,
    Animal_Vulture_Perched,
    Animal_Vulture_Flying,
	Animal_Dog,
    Assassin_Female_1A,
	Assassin_Female_1C,
    Beggar_Male_1A,
    Beggar_Female_1A,
    Bellissary_Male_1A,
    Bol_Monk_1A,
    Child_Male_1A,
    Child_Female_1A,
    Companion_Abbadas,
    Companion_Ashe,
    Companion_Davorn,
    Companion_Zehira,
    Commoner_Male_1A,
    Commoner_Male_1B,
    Commoner_Male_1C,
    Commoner_Female_1A,
    Commoner_Female_1B,
    Commoner_Female_1C,
    Diplomat_Male_1A,
    Diplomat_Male_1B,
    Hooded_Male_1A,
    Hooded_Female_1A,
    Merchant_Male_1A,
    Merchant_Male_2A,
    Merchant_Male_2B,
    Merchant_Female_1A,
    Merchant_Female_1B,
    Merchant_Female_1C,
    Monk_Male_1A,
    Noble_Male_1A,
    Noble_Male_1C,
    Noble_Male_2A,
    Noble_Male_2B,
    Noble_Male_2C,
    Noble_Female_1A,
    Noble_Female_2A,
    OblongGuard_Male_1A,
    OblongGuard_Female_1A,
    Pirate_Male_1A,
    Pirate_Captain_1A,
    Priest_Male_1A,
    Worker_Male_1A,
    Worker_Male_1B,
    Worker_Male_1C,
    NPC_Maljinn,
    NPC_Emperor,
    Ghal_Warrior,
    Ghal_Leader,
    Ghal_Temple,
    Gnasher,
    Creep,
    Quatnoot,
    Wark,
    Wark_Priest,
    Wark_Commander,
    Sandmaw,
    WaterHood,
    ShaggySpider,
    Icadylian,
    Icadylian_Plagued,
    Icadylian_Undead,
    Xerian,
    Risen_1A,
    Risen_1B,
    Risen_1C,
    Parasite,
    Xerian_Queen,
    Xerian_Worker,
    Xerian_Hominoid,
    Gorgoroth_Head,
    Gorgoroth_Body,
    Lich,
    Commoner_Male_2A,
    BloodySheath_Female_1A,
    Commoner_Female_2A,
    NPC_Kala,
    NPC_Darro,
    NPC_Female_Leather_1A,
    NPC_Female_Leather_1B,
    NPC_Female_Leather_1C,
    NPC_Female_Leather_2A,
    NPC_Female_Studded_1A,
    NPC_Female_Studded_1B,
    NPC_Female_Studded_1C,
    NPC_Female_Hide_1A,
    NPC_Female_Hide_1B,
    NPC_Zephus,
    NPC_Scorpion,
    NPC_Karanak,
    NPC_JavedSorcerer,
    NPC_Izmus,
    NPC_Salazar,
    NPC_Ramash,
    NPC_Pirate_1A,
    NPC_Pirate_1B,
    NPC_Watchman_1A,
    NPC_MaljiinFist_1A,
    NPC_AyanGuard_1A,
    NPC_Male_Naked_1A,
    NPC_Male_Leather_1A,
    NPC_Male_Leather_1B,
    NPC_Male_Leather_1C,
    NPC_Male_Leather_2A,
    NPC_Male_Studded_1A,
    NPC_Male_Studded_1B,
    NPC_Male_Studded_1C,
    NPC_Male_Studded_1D,
    NPC_Male_Hide_1A,
    NPC_Male_Hide_1B,
    NPC_Male_Hide_1C,
    NPC_Male_Chainshirt_1A,
    NPC_Male_Chainshirt_1B,
    NPC_Male_Chainshirt_1C,
    NPC_Male_ChainmailBronze_1A,
    NPC_Male_ChainmailBronze_1B,
    NPC_Male_ChainmailBronze_1C,
    NPC_Male_ChainmailSteel_1A,
    NPC_Male_ChainmailSteel_1B,
    NPC_Male_Bandedmail_Steel_1A,
    NPC_Male_Bandedmail_Steel_1B,
    NPC_Male_HalfPlateBronze_1A,
    NPC_Male_HalfPlateSteel_1A,
    NPC_Balthalus
}
/// <summary>
/// Immobile is 0, so an unset speed means no movement; the player variants WalkPlayer (7) and
/// RunPlayer (8) follow RunFast (6) rather than sitting beside Walk and Run.
/// </summary>
public enum MovementSpeedType
{
    Immobile,
    WalkSlow,
    Walk,
    WalkFast,
    RunSlow,
    Run,
    RunFast,
    WalkPlayer,
    RunPlayer
}
public enum MusicType
{
    None,
    Background,
    Combat
}
public enum PerceptionRangeType
{
    Short,
    Medium,
    Long
}
public enum PocketMoneyType
{
    Poor,
    Common,
    Wealthy
}
public enum RacialType
{
    Human,
    Undead,
    Xerian
}
public enum RatingType
{
    Armour,
    Damage,
    Dodge,
    Critical
}
public enum RendererType
{
    Body,
    Hair,
    Helm,
    Weapon,
    Shield,
    Holster
}
public enum SceneStateType
{
    Default,
    Active,
    Inactive,
    Destroyed
}
/// <summary>
/// None is 0 and Low, Medium and High take 1, 2 and 3, so a higher setting compares greater.
/// </summary>
public enum SettingsType
{
    None,
    Low,
    Medium,
    High
}
public enum ShadowType
{
    None,
    Blob,
    Projection
}
public enum ShieldType
{
    Buckler,
    Medium,
    Large
}
public enum ShoutType
{
    None,
    Acknowledge,
    Greeting,
    Dead,
    Healed,
    PlayerSpot,
    Spot,
    Unlock,
    Untrap,
    Stealth,
    PlayerDeath,
    PlayerHurt,
    PlayerCriticalHit,
    PlayerIdle,
    Environment
}
/// <summary>
/// Tiny (0) through Huge (4) ascend with size, so relational comparisons between SizeType values
/// follow size order.
/// </summary>
public enum SizeType
{
    Tiny,
    Small,
    Medium,
    Large,
    Huge
}
public enum SkillClassificationType
{
    Weapon,
    Attack,
    Spell,
    Rogue,
    General
}
public enum SkillType
{
    None,
    Knife,
    Sword,
    Club,
    Axe,
    Bow,
    Shield,
    Stealth,
    Evasion,
    Unlock,
    Untrap,
    Stealing,
    Trap,
    Intimidate,
    Persuade,
    Barter,
    Lucky,
    Toughness,
    Gifted
}
public enum SkinColorType
{
    White,
    Brown,
    Black
}
public enum SpellType
{
    None,
    Fire,
    Ice,
    Earth,
    Curse,
    Shield,
    Heal
}
public enum VisualEffectType
{
    Conjure,
    ConjureFire,
    ConjureIce,
    ConjureEarth,
    ConjureCurse,
    ConjureHeal,
    Stun,
    Curse,
    Shatter,
    Stealth,
    Splash,
    DamagePoison,
    ImpactAcid,
    ImpactCurse,
    ImpactEarth,
    ImpactElectric,
    ImpactFire,
    ImpactIce,
    ImpactPoison,
    ImpactHeal,
    PotionAntidote,
    PotionHeal,
    PotionMana,
    Dust,
    ArcaneShieldOff,
    DeathDrain,
    Equip,
    Blood,
    Levelup,
    Teleport,
    Lightning,
    ImpactExplode
}
public enum WaypointRouteType
{
    Once,
    Linear,
    Circle
}
public enum WeaponGroup
{
    None,
    Knife,
    Sword,
    Axe,
    Blunt,
    Ranged,
    Wand
}
/// <summary>
/// None is 0 and Fist is 1; Wand, the last member, is 14.
/// </summary>
public enum WeaponType
{
    None,
    Fist,
    Dagger,
    ShortSword,
    LongSword,
    Scimitar,
    TwoHandedSword,
    Club,
    Mace,
    HandAxe,
    BattleAxe,
    LongBow,
    CrossBow,
    Flintlock,
    Wand
}
/// <summary>
/// There is no None member: Character is 0 and is the default; Options is 6.
/// </summary>
public enum WindowType
{
    Character,
    Inventory,
    Skill,
    Journal,
    Codex,
    AreaMap,
    Options
}
