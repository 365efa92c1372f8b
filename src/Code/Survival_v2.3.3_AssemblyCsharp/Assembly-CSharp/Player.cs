/*
 * Runs the single player character. It holds the stats, appearance, money and progression that are
 * saved and restored. It turns input requests into coroutines for movement, interaction, spells
 * and attacks, and keeps the HUD, cameras, companion and pet in step with its state. Static
 * properties find and cache the scene objects that other code reaches through Player, and Start
 * launches two endless loops: a one-second tick for effects and regeneration, and a per-frame walk
 * toward a commanded destination. Combat lasts while Combat = true keeps being set and ends on its
 * own after three quiet seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Overrides of Combatant members replace the base ratings, ability and skill lookups with the
/// player's own arrays and send most state changes on to the HUD.
/// </summary>
public class Player : Combatant
{
    /// <summary>
    /// Per-tick amounts used by OneSecondUpdateLoop; they stay at 1 until the first ApplyLevelUp
    /// derives them from the maximum health and mana.
    /// </summary>
    private int healthPointRegeneration = 1;
    private int manaPointRegeneration = 1;
    /// <summary>
    /// Used instead of manaPointRegeneration while in combat; health gets no regeneration at all
    /// during combat.
    /// </summary>
    private int manaPointRegenerationInCombat = 1;

    /// <summary>
    /// Cleared while a spell, special attack, trap action or the windup of a normal attack runs, so
    /// IsSpecialAttackPossible refuses a second one until that coroutine sets it back.
    /// </summary>
    private bool isSpecialAttackPossible = true;

    public string firstName;
    public string lastName;

    public InventoryItemWeapon defaultWeapon;
    public EnemyScanner enemyScanner;

    /// <summary>
    /// Base scores indexed by the enum value cast to int; the matching adjustment arrays hold
    /// bonuses added by ApplyAbilityAdjustment and ApplySkillAdjustment, and the getters return
    /// base plus adjustment.
    /// </summary>
    private int[] abilities = new int[Constants.NUM_ABILITIES];
    private int[] abilityAdjustments = new int[Constants.NUM_ABILITIES];
    private int[] skills = new int[Constants.NUM_SKILLS];
    private int[] skillAdjustments = new int[Constants.NUM_SKILLS];
    /// <summary>
    /// Spell and attack ranks have no adjustment array here; GetSpellRank and GetAttackRank return
    /// them as stored.
    /// </summary>
    private int[] spells = new int[Constants.NUM_SPELLS];
    private int[] attacks = new int[Constants.NUM_ATTACKS];

    private int coins = 0;
    private int experiencePoints = 0;
    private int skillPoints = 0;
    private int abilityPoints = 0;

    /// <summary>
    /// Fraction added to earned experience, summed by ApplyExperienceAdjustment; 0.25 gives 25
    /// percent more.
    /// </summary>
    private float experienceAdjustment = 0f;

    private string companionName;
    private string petName;

    private bool isAttacking;
    /// <summary>
    /// Chain state shared by AttackTarget and ActionAttack: chainAttackPossible opens a window
    /// after a qualifying hit, a press inside it sets chainAttackPending, and a critical press also
    /// sets devStrikePending, which lets a chain run past three.
    /// </summary>
    private int chainAttackNumber;
    private bool chainAttackPossible;
    private bool chainAttackPending;
    private bool devStrikePending;
    /// <summary>
    /// Compared with Target at the start of each swing; switching to a different target restarts
    /// the chain count at zero.
    /// </summary>
    private Combatant lastCombatTarget;
    private bool scanForNearbyEnemies;

    private Texture portrait;
    private SkinColorType skinColor;
    private HairColorType hairColor;
    private string hairStyle;

    /// <summary>
    /// Set by ActionMove and used by AmbientLoop each frame until the player arrives or is blocked,
    /// or until ActionStop or ActionJoystick clears commandMove.
    /// </summary>
    private Vector3 commandMoveDestination;
    private bool commandMove;

    /// <summary>
    /// Time.time of the last input; 0 means the idle clock is off, which GetIsIdle treats as not
    /// idle.
    /// </summary>
    private float lastInputTime;
    /// <summary>
    /// Lets ActionTeleport run at most one teleport coroutine at a time.
    /// </summary>
    private bool isTeleporting;

    /// <summary>
    /// Caches filled on first use by the static accessors below. Unity's == null is also true for
    /// destroyed objects, so a cached reference to a destroyed object is looked up again on the
    /// next access.
    /// </summary>
    private static GameObject myPlayerObject = null;
    private static Player myPlayerCharacter = null;
    private static Inventory myInventory = null;
    private static PlayerGUI myGUI = null;
    private static PlayerMap myMap = null;
    private static PlayerModel myPlayerModel = null;
    private static PlayerHUD myHUD = null;
    private static PlayerCameraMain myCamera = null;
    private static PlayerCameraCloseup myCameraCloseup = null;
    private static PlayerControlsManager myMovementData = null;
    private static Transform myTransform1 = null;
    /// <summary>
    /// Incremented by every Combat = true; CombatLoop compares it across three-second waits to tell
    /// when combat has gone quiet.
    /// </summary>
    private int combatModeCounter;

    public static GameObject Object
    {
        get
        {
            // Found by root path in the scene hierarchy, so the player must be a root object named
            // Player.
            if (myPlayerObject == null)
            {
                myPlayerObject = GameObject.Find("/Player");
            }
            return myPlayerObject;
        }
    }
    public static Player Character
    {
        get
        {
            if (myPlayerCharacter == null)
            {
                myPlayerCharacter = (Player)(Player.Object.GetComponent(typeof(Player)));
            }
            return myPlayerCharacter;
        }
    }
    public static Inventory Inventory
    {
        get
        {
            if (myInventory == null)
            {
                myInventory = (Inventory)(Object.GetComponent(typeof(Inventory)));
            }
            return myInventory;
        }
    }
    public static PlayerGUI GUI
    {
        get
        {
            if (myGUI == null)
            {
                myGUI = (PlayerGUI)(Object.GetComponent(typeof(PlayerGUI)));
            }
            return myGUI;
        }
    }
    public static PlayerMap Map
    {
        get
        {
            if (myMap == null)
            {
                myMap = (PlayerMap)(Object.GetComponent(typeof(PlayerMap)));
            }
            return myMap;
        }
    }
    public static PlayerModel Model
    {
        get
        {
            if (myPlayerModel == null)
            {
                // Searched among children, unlike Inventory, GUI and Map, which are read from the
                // player root object itself.
                myPlayerModel = (PlayerModel)(Object.GetComponentInChildren(typeof(PlayerModel)));
            }
            return myPlayerModel;
        }
    }
    public static PlayerHUD HUD
    {
        get
        {
            if (myHUD == null)
            {
                // The HUD, cameras and controls manager are searched for across the loaded scene
                // rather than on the player object.
                myHUD = (PlayerHUD)FindObjectOfType(typeof(PlayerHUD));
            }
            return myHUD;
        }
    }
    public static PlayerCameraMain Camera1
    {
        get
        {
            if (myCamera == null)
            {
                myCamera = FindObjectOfType(typeof(PlayerCameraMain)) as PlayerCameraMain;
            }
            return myCamera;
        }
    }
    public static PlayerCameraCloseup Camera2
    {
        get
        {
            if (myCameraCloseup == null)
            {
                myCameraCloseup = FindObjectOfType(typeof(PlayerCameraCloseup)) as PlayerCameraCloseup;
            }
            return myCameraCloseup;
        }
    }
    public static PlayerControlsManager MovementData
    {
        get
        {
            if (myMovementData == null)
            {
                myMovementData = (PlayerControlsManager)FindObjectOfType(typeof(PlayerControlsManager));
            }
            return myMovementData;
        }
    }
    public static Transform Transform1
    {
        get
        {
            if (myTransform1 == null)
            {
                // Cached from Character, so the first use also resolves Object and Character.
                myTransform1 = Character.transform;
            }
            return myTransform1;
        }
    }

    public static bool IsPlayer(GameObject obj)
    {
        // Also true on the ragdoll layer, which ActionOpenInventory moves the player to while the
        // inventory is open.
        return obj.layer == Constants.LAYER_PLAYER ||
               obj.layer == Constants.LAYER_RAGDOLL;
    }
    public GenderType Gender
    {
        get
        {
            return gender;
        }
        set
        {
            gender = value;
            // Each appearance setter reloads the whole body with the current armour; SetAppearance
            // changes all four fields with a single reload.
            Player.Model.LoadBody(gender, skinColor, hairColor, hairStyle, Armour);
        }
    }
    public SkinColorType SkinColor
    {
        get
        {
            return skinColor;
        }
        set
        {
            skinColor = value;
            Player.Model.LoadBody(gender, skinColor, hairColor, hairStyle, Armour);
        }
    }
    public HairColorType HairColor
    {
        get
        {
            return hairColor;
        }
        set
        {
            hairColor = value;
            Player.Model.LoadBody(gender, skinColor, hairColor, hairStyle, Armour);
        }
    }
    public string HairStyle
    {
        get
        {
            return hairStyle;
        }
        set
        {
            hairStyle = value;
            Player.Model.LoadBody(gender, skinColor, hairColor, hairStyle, Armour);
        }
    }
    public string Companion
    {
        get
        {
            // Returns an empty string instead of null, so OnSaveData always has a string to write.
            if (companionName == null)
            {
                return string.Empty;
            }
            return companionName;
        }
        set
        {
            companionName = value;
        }
    }
    public string Pet
    {
        get
        {
            if (petName == null)
            {
                return string.Empty;
            }
            return petName;
        }
        set
        {
            petName = value;
        }
    }
    public override FactionType Faction
    {
        get
        {
            // Fixed faction; assignments are ignored.
            return FactionType.Player;
        }
        set
        {
        }
    }
    public int Coins
    {
        get { return coins; }
    }
    public bool DetectEnemies
    {
        get
        {
            return scanForNearbyEnemies;
        }
        set
        {
            scanForNearbyEnemies = value;
            // Also switches the scanner component so the flag and scanner stay in step, and
            // OnLoadData restores the value through this setter.
            enemyScanner.Scan = value;
        }
    }
    public bool IsAttacking
    {
        get
        {
            return isAttacking;
        }
        set
        {
            isAttacking = value;
        }
    }
    public bool IsCommandMove()
    {
        return this.commandMove;
    }
    public override InventoryItemArmour Armour
    {
        get
        {
            return base.Armour;
        }
        set
        {
            // Changing armour removes an active ArcaneShield effect before the new armour is
            // applied and the body is reloaded.
            if (GetHasEffect(EffectType.ArcaneShield))
            {
                RemoveEffect(EffectType.ArcaneShield);
            }
            base.Armour = value;
            Player.Model.LoadBody(gender, skinColor, hairColor, hairStyle, Armour);
        }
    }
    public override InventoryItemHelm Helm
    {
        get
        {
            return base.Helm;
        }
        set
        {
            base.Helm = value;
            // Helm changes only raise a model update event and do not reload the body.
            base.EventModelUpdate(ModelPartType.None);
        }
    }
    public override int GetArmourRating()
    {
        // Armour adjustment plus the worn armour's base defense; with no armour only the
        // adjustment counts. For example, an adjustment of 2 and baseDefense 10 give 12.
        int n = ratingAdjustments[(int)RatingType.Armour];
        if (Armour != null)
        {
            n += Armour.baseDefense;
        }
        return n;
    }
    public override int GetDamageRating()
    {
        // Sum of the damage adjustment and the rules' skill and damage modifiers for the current
        // weapon.
        return ratingAdjustments[(int)RatingType.Damage] + Rules.GetWeaponSkillModifier(this, Weapon) + Rules.GetWeaponDamageModifier(this, Weapon);
    }
    public override int GetDodgeRating(Combatant attacker)
    {
        return ratingAdjustments[(int)RatingType.Dodge] + Rules.GetDodgeRating(attacker, this);
    }
    public override int GetCriticalRating()
    {
        return ratingAdjustments[(int)RatingType.Critical] + base.GetCriticalRating();
    }
    public override int GetAttackLayer()
    {
        return Constants.LAYER_MASK_ENEMY;
    }
    public override int GetAbility(AbilityType type)
    {
        // Effective score is base plus adjustment; for example, base 6 with +2 gives 8.
        return abilities[(int)type] + abilityAdjustments[(int)type];
    }
    public override int GetAbilityAdjustment(AbilityType type)
    {
        return abilityAdjustments[(int)type];
    }
    public override void SetAbility(AbilityType type, int score)
    {
        // Scores outside the rules' minimum and maximum are ignored without notice, and the old
        // value stays.
        if (score >= Rules.GetMinAbilityscore() && score <= Rules.GetMaxAbilityScore())
        {
            abilities[(int)type] = score;
        }
    }
    public override int GetSkillRank(SkillType type)
    {
        return skills[(int)type] + skillAdjustments[(int)type];
    }
    public override int GetSkillAdjustment(SkillType type)
    {
        return skillAdjustments[(int)type];
    }
    public override int GetSpellRank(SpellType spellID)
    {
        return spells[(int)spellID];
    }
    public override int GetAttackRank(AttackType type)
    {
        return attacks[(int)type];
    }
    public override bool Active
    {
        get
        {
            // Reports inactive while the animation manager is busy even if the base flag is set,
            // so AttackTarget's Active check also ends a chain during a busy animation.
            if (myAnimationManager.Busy == true)
            {
                return false;
            }
            return base.Active;
        }
        set
        {
            // Setting the flag also shows or hides the HUD before the base flag changes.
            HUD.SetActive(value);
            base.Active = value;
        }
    }
    public int GetXP()
    {
        return experiencePoints;
    }
    public int GetSkillPoints()
    {
        return skillPoints;
    }
    public int GetAbilityPoints()
    {
        return abilityPoints;
    }
    public bool GetIsIdle()
    {
        if (!Alive)
        {
            return false;
        }
        // A zero timestamp means Reset cleared the clock, so the player is not idle until the next
        // ResetIdleTimer.
        if (lastInputTime == 0)
        {
            return false;
        }
        // Idle after more than 25 seconds without input; for example, last input at 100 and now
        // 126 gives true.
        return Time.time - lastInputTime > 25f;
    }
    public Dictionary<string, int> GetSummaryStatus()
    {
        Dictionary<string, int> summary;

        // Each summary builds a label-to-value dictionary for display that holds only entries that
        // apply; here the value is always 1 and only the key's presence matters.
        summary = new Dictionary<string, int>();
        if (GetHasEffect(EffectType.Poison))
        {
            summary.Add("Poisoned", 1);
        }
        if (GetHasEffect(EffectType.Curse))
        {
            summary.Add("Cursed", 1);
        }
        if (GetHasEffect(EffectType.Stun))
        {
            summary.Add("Stunned", 1);
        }
        return summary;
    }
    public Dictionary<string, int> GetSummaryResistance()
    {
        Dictionary<string, int> summary;

        // Lists only non-zero resistances. The labels are distinct, so Add never meets a duplicate
        // key.
        summary = new Dictionary<string, int>();
        if (damageReduction[(int)DamageType.Acid] != 0)
        {
            summary.Add("* Acid:", damageReduction[(int)DamageType.Acid]);
        }
        if (damageReduction[(int)DamageType.Bludgeoning] != 0)
        {
            summary.Add("* Bludgeoning:", damageReduction[(int)DamageType.Bludgeoning]);
        }
        if (damageReduction[(int)DamageType.Cold] != 0)
        {
            summary.Add("* Cold:", damageReduction[(int)DamageType.Cold]);
        }
        if (damageReduction[(int)DamageType.Curse] != 0)
        {
            summary.Add("* Curse:", damageReduction[(int)DamageType.Curse]);
        }
        if (damageReduction[(int)DamageType.Earth] != 0)
        {
            summary.Add("* Earth:", damageReduction[(int)DamageType.Earth]);
        }
        if (damageReduction[(int)DamageType.Electric] != 0)
        {
            summary.Add("* Electric:", damageReduction[(int)DamageType.Electric]);
        }
        if (damageReduction[(int)DamageType.Fire] != 0)
        {
            summary.Add("* Fire:", damageReduction[(int)DamageType.Fire]);
        }
        if (damageReduction[(int)DamageType.Piercing] != 0)
        {
            summary.Add("* Piercing:", damageReduction[(int)DamageType.Piercing]);
        }
        if (damageReduction[(int)DamageType.Poison] != 0)
        {
            summary.Add("* Poison:", damageReduction[(int)DamageType.Poison]);
        }
        if (damageReduction[(int)DamageType.Slashing] != 0)
        {
            summary.Add("* Slashing:", damageReduction[(int)DamageType.Slashing]);
        }
        // Effect reductions follow the damage reductions, and each one is read through
        // GetEffectReduction twice.
        if (GetEffectReduction(EffectType.Stun) != 0)
        {
            summary.Add("* Stun:", GetEffectReduction(EffectType.Stun));
        }
        if (GetEffectReduction(EffectType.Curse) != 0)
        {
            summary.Add("* Curse Effect:", GetEffectReduction(EffectType.Curse));
        }
        if (GetEffectReduction(EffectType.AbilityChange) != 0)
        {
            summary.Add("* Ability:", GetEffectReduction(EffectType.AbilityChange));
        }
        return summary;
    }
    public Dictionary<string, int> GetSummarySkill()
    {
        Dictionary<string, int> summary;

        // Non-zero skill bonuses come first, then non-zero spell bonuses from spellAdjustments,
        // all in the same dictionary.
        summary = new Dictionary<string, int>();
        if (skillAdjustments[(int)SkillType.Axe] != 0)
        {
            summary.Add("* Axe:", skillAdjustments[(int)SkillType.Axe]);
        }
        if (skillAdjustments[(int)SkillType.Club] != 0)
        {
            summary.Add("* Blunt Weapons:", skillAdjustments[(int)SkillType.Club]);
        }
        if (skillAdjustments[(int)SkillType.Sword] != 0)
        {
            summary.Add("* Long Blades:", skillAdjustments[(int)SkillType.Sword]);
        }
        if (skillAdjustments[(int)SkillType.Knife] != 0)
        {
            summary.Add("* Short Blades:", skillAdjustments[(int)SkillType.Knife]);
        }
        if (skillAdjustments[(int)SkillType.Bow] != 0)
        {
            summary.Add("* Ranged Weapons:", skillAdjustments[(int)SkillType.Bow]);
        }
        if (skillAdjustments[(int)SkillType.Shield] != 0)
        {
            summary.Add("* Shields:", skillAdjustments[(int)SkillType.Shield]);
        }
        if (skillAdjustments[(int)SkillType.Unlock] != 0)
        {
            summary.Add("* Open Locks:", skillAdjustments[(int)SkillType.Unlock]);
        }
        if (skillAdjustments[(int)SkillType.Untrap] != 0)
        {
            summary.Add("* Disarm Traps:", skillAdjustments[(int)SkillType.Untrap]);
        }
        if (skillAdjustments[(int)SkillType.Stealth] != 0)
        {
            summary.Add("* Stealth:", skillAdjustments[(int)SkillType.Stealth]);
        }
        if (skillAdjustments[(int)SkillType.Evasion] != 0)
        {
            summary.Add("* Evasion:", skillAdjustments[(int)SkillType.Evasion]);
        }
        if (skillAdjustments[(int)SkillType.Barter] != 0)
        {
            summary.Add("* Barter:", skillAdjustments[(int)SkillType.Barter]);
        }
        if (skillAdjustments[(int)SkillType.Intimidate] != 0)
        {
            summary.Add("* Intimidate:", skillAdjustments[(int)SkillType.Intimidate]);
        }
        if (skillAdjustments[(int)SkillType.Persuade] != 0)
        {
            summary.Add("* Persuade:", skillAdjustments[(int)SkillType.Persuade]);
        }
        if (spellAdjustments[(int)SpellType.Curse] != 0)
        {
            summary.Add("* Curse:", spellAdjustments[(int)SpellType.Curse]);
        }
        if (spellAdjustments[(int)SpellType.Earth] != 0)
        {
            summary.Add("* Earth:", spellAdjustments[(int)SpellType.Earth]);
        }
        if (spellAdjustments[(int)SpellType.Fire] != 0)
        {
            summary.Add("* Fire:", spellAdjustments[(int)SpellType.Fire]);
        }
        if (spellAdjustments[(int)SpellType.Heal] != 0)
        {
            summary.Add("* Heal:", spellAdjustments[(int)SpellType.Heal]);
        }
        if (spellAdjustments[(int)SpellType.Ice] != 0)
        {
            summary.Add("* Ice:", spellAdjustments[(int)SpellType.Ice]);
        }
        if (spellAdjustments[(int)SpellType.Shield] != 0)
        {
            summary.Add("* Shield:", spellAdjustments[(int)SpellType.Shield]);
        }
        return summary;
    }
    public Dictionary<string, int> GetSummaryAbility()
    {
        Dictionary<string, int> summary;

        // Lists ability adjustments only, not the base scores.
        summary = new Dictionary<string, int>();
        if (abilityAdjustments[(int)AbilityType.Strength] != 0)
        {
            summary.Add("* Strength:", abilityAdjustments[(int)AbilityType.Strength]);
        }
        if (abilityAdjustments[(int)AbilityType.Dexterity] != 0)
        {
            summary.Add("* Dexterity:", abilityAdjustments[(int)AbilityType.Dexterity]);
        }
        if (abilityAdjustments[(int)AbilityType.Endurance] != 0)
        {
            summary.Add("* Endurance:", abilityAdjustments[(int)AbilityType.Endurance]);
        }
        if (abilityAdjustments[(int)AbilityType.Perception] != 0)
        {
            summary.Add("* Perception:", abilityAdjustments[(int)AbilityType.Perception]);
        }
        if (abilityAdjustments[(int)AbilityType.Intelligence] != 0)
        {
            summary.Add("* Intelligence:", abilityAdjustments[(int)AbilityType.Intelligence]);
        }
        if (abilityAdjustments[(int)AbilityType.Charisma] != 0)
        {
            summary.Add("* Charisma:", abilityAdjustments[(int)AbilityType.Charisma]);
        }
        return summary;
    }
    public Dictionary<string, int> GetSummaryRating()
    {
        Dictionary<string, int> summary;

        summary = new Dictionary<string, int>();
        if (ratingAdjustments[(int)RatingType.Armour] != 0)
        {
            summary.Add("* Armor:", ratingAdjustments[(int)RatingType.Armour]);
        }
        if (ratingAdjustments[(int)RatingType.Critical] != 0)
        {
            summary.Add("* Critical:", ratingAdjustments[(int)RatingType.Critical]);
        }
        if (ratingAdjustments[(int)RatingType.Damage] != 0)
        {
            summary.Add("* Damage:", ratingAdjustments[(int)RatingType.Damage]);
        }
        if (ratingAdjustments[(int)RatingType.Dodge] != 0)
        {
            summary.Add("* Evade:", ratingAdjustments[(int)RatingType.Dodge]);
        }
        if (experienceAdjustment != 0)
        {
            // The experience bonus is shown as a whole percentage rounded up; for example, 0.125
            // becomes 13.
            summary.Add("* Experience:", Mathf.CeilToInt(experienceAdjustment * 100f));
        }
        return summary;
    }
    public Texture GetPortrait()
    {
        return portrait;
    }
    public void SetAppearance(GenderType newGender, SkinColorType newSkinColor, HairColorType newHairColor, string newHairStyle)
    {
        // Sets all four fields directly, bypassing the per-property setters, so the body reloads
        // once instead of four times.
        gender = newGender;
        skinColor = newSkinColor;
        hairColor = newHairColor;
        hairStyle = newHairStyle;
        Player.Model.LoadBody(gender, skinColor, hairColor, hairStyle, Armour);
    }
    public override Combatant Target
    {
        get
        {
            return base.Target;
        }
        set
        {
            // Acts only on a real change: the old target's name plate and circle are hidden before
            // the switch and the new one's are shown after it, so at most one target is
            // highlighted.
            if (Target != value)
            {
                if (Target != null)
                {
                    Target.ShowNamePlate(false, true, 0f);
                    Target.ShowTargetCircle(false);
                }
                base.Target = value;
                if (Target != null)
                {
                    Target.ShowNamePlate(true, true, 0f);
                    Target.ShowTargetCircle(true);
                }
            }
        }
    }
    public override float GetAttackRange()
    {
        float range = base.GetAttackRange();

        // Weapons that allow leap attacks reach COMBAT_LEAP_DISTANCE further, which also widens
        // the search in SelectTarget and IsTargetInRange.
        if (Weapon.GetAllowsLeapAttacks())
        {
            range += Constants.COMBAT_LEAP_DISTANCE;
        }
        return range;
    }
    /***
     * 
     * Coroutines
     * 
     */
    private IEnumerator OneSecondUpdateLoop()
    {
        while (true)
        {
            // Nothing ticks while paused, in a cutscene or conversation, or while dead; the loop
            // keeps running and checks again a second later.
            if (Game.Paused == false && Cutscene.Playing == false && ConversationEngine.Playing == false && Alive == true)
            {
                // active effects
                if (effectList != null)
                {
                    effectList.Tick();
                }
                // stats regen
                if (Combat == false)
                {
                    // Health regenerates only out of combat. The clamp's lower bound is the
                    // current value, so a step never lowers it; for example, 98 of 100 plus 3
                    // gives 100.
                    if (currentHealthPoints != GetMaxHealthPoints())
                    {
                        int n = healthPointRegeneration;
                        currentHealthPoints = Mathf.Clamp(currentHealthPoints + n, currentHealthPoints, GetMaxHealthPoints());
                        HUD.UpdateHealthBar(currentHealthPoints, GetMaxHealthPoints());
                    }
                }
                if (currentManaPoints != GetMaxManaPoints())
                {
                    int n = manaPointRegeneration;
                    // Mana regenerates in and out of combat, at the in-combat rate while fighting.
                    if (isInCombat == true)
                    {
                        n = manaPointRegenerationInCombat;
                    }
                    currentManaPoints = Mathf.Clamp(currentManaPoints + n, currentManaPoints, GetMaxManaPoints());
                    HUD.UpdateManaBar(currentManaPoints, GetMaxManaPoints());
                }
            }
            yield return new WaitForSeconds(1f);
        }
    }
    private IEnumerator AmbientLoop()
    {
        Vector3 direction;
        float distance;
        Vector3 capsuleBase;
        Vector3 capsuleTop;
        RaycastHit hit;
        float hitDistance;
        Vector3 tempDest;
        Vector3 tempDir;

        while (true)
        {
            // A command move only advances while alive, active and unpaused; otherwise the
            // destination is kept and the walk resumes later.
            if (Alive == true && Active == true && Game.Paused == false)
            {
                if (commandMove == true)
                {
                    // The destination is flattened to the player's height every frame, so height
                    // differences do not keep the player from arriving.
                    commandMoveDestination.y = transform.position.y;
                    direction = commandMoveDestination - transform.position;
                    // Counts as arrived within 0.25 units, since 0.0625 is 0.25 squared.
                    if (direction.sqrMagnitude < 0.0625f)
                    {
                        ActionStop(false);
                    }
                    else
                    {
                        distance = Vector3.Distance(transform.position, commandMoveDestination);
                        // Builds a capsule matching the character controller, with the base at its
                        // bottom and the top one height above. The base is then raised by 0.75, so
                        // the cast's lower end sits above the feet.
                        capsuleBase = transform.position + myCharacterController.center + (Vector3.up * -myCharacterController.height * 0.5f);
                        capsuleTop = capsuleBase + (Vector3.up * myCharacterController.height);
                        capsuleBase += new Vector3(0f, 0.75f, 0f);
                        // Sweeps along the path only as far as the destination; a hit shortens the
                        // move to just before the obstacle.
                        if (Physics.CapsuleCast(capsuleBase, capsuleTop, myCharacterController.radius, direction, out hit, distance))
                        {
                            // Backs off by the controller radius and never below zero; for
                            // example, a hit at 2.3 with radius 0.3 leaves 2.0.
                            hitDistance = hit.distance - myCharacterController.radius;
                            hitDistance = Mathf.Max(0f, hitDistance);
                            tempDest = transform.position + (direction.normalized * hitDistance);
                            tempDir = tempDest - transform.position;
                            // When less than 0.1 units of free path remain, the command is dropped
                            // instead of pressing into the obstacle.
                            if (tempDir.magnitude > 0.1f)
                            {
                                MoveTowards(transform.position + (direction.normalized * hitDistance), true);
                            }
                            else
                            {
                                ActionStop(false);
                            }
                        }
                        else
                        {
                            MoveTowards(commandMoveDestination, true);
                        }
                    }
                }
            }
            // Runs once per frame.
            yield return null;
        }
    }
    /***
     * 
     * Actions
     * 
     */

    /**
     * 
     * Core
     * 
     */
    public void BuildDebugCharacter(GenderType gender)
    {
        // Starts from a level 1 character. The four level-ups raise it to level 5 and grant their
        // points before the fixed values below overwrite abilities, skills and points.
        Create(gender);
        Settings.Tutorial = false;
        for (int n = 0; n < 4; n++)
        {
            ApplyLevelUp();
        }
        for (int n = 0; n < Constants.NUM_ABILITIES; n++)
        {
            abilities[n] = 6;
        }
        for (int n = 0; n < Constants.NUM_SKILLS; n++)
        {
            skills[n] = 1;
        }
        skillPoints = 20;
        abilityPoints = 10;
        // Each learn to rank 2 costs one skill point because every current rank is lower (Heal
        // starts at 1, the rest at 0), so the twelve calls leave 8 of the 20.
        ActionLearnSpell(SpellType.Fire, 2);
        // The second argument is 0 for every spell and 1 for every attack, and the third runs 0 to
        // 5 within each group.
        HUD.PostSpell(SpellType.Fire, 0, 0);
        ActionLearnSpell(SpellType.Ice, 2);
        HUD.PostSpell(SpellType.Ice, 0, 1);
        ActionLearnSpell(SpellType.Earth, 2);
        HUD.PostSpell(SpellType.Earth, 0, 2);
        ActionLearnSpell(SpellType.Curse, 2);
        HUD.PostSpell(SpellType.Curse, 0, 3);
        ActionLearnSpell(SpellType.Shield, 2);
        HUD.PostSpell(SpellType.Shield, 0, 4);
        ActionLearnSpell(SpellType.Heal, 2);
        HUD.PostSpell(SpellType.Heal, 0, 5);
        ActionLearnAttack(AttackType.PreciseStrike, 2);
        HUD.PostAttack(AttackType.PreciseStrike, 1, 0);
        ActionLearnAttack(AttackType.Cripple, 2);
        HUD.PostAttack(AttackType.Cripple, 1, 1);
        ActionLearnAttack(AttackType.MightyBlow, 2);
        HUD.PostAttack(AttackType.MightyBlow, 1, 2);
        ActionLearnAttack(AttackType.Knockback, 2);
        HUD.PostAttack(AttackType.Knockback, 1, 3);
        ActionLearnAttack(AttackType.Flurry, 2);
        HUD.PostAttack(AttackType.Flurry, 1, 4);
        ActionLearnAttack(AttackType.Rage, 2);
        HUD.PostAttack(AttackType.Rage, 1, 5);
        // Health and mana are filled after ranks and abilities are set, then Initialize refreshes
        // the name, portraits, sound set, maxima and HUD bars.
        currentHealthPoints = GetMaxHealthPoints();
        currentManaPoints = GetMaxManaPoints();
        Initialize();
    }
    public void Create(GenderType startingGender)
    {
        gender = startingGender;
        skinColor = SkinColorType.White;
        hairColor = HairColorType.Brown;
        hairStyle = "short";
        firstName = "Kevin";
        lastName = "Smith";
        experiencePoints = 0;
        level = 1;
        ResetSkillsToDefaultValues();
        ResetAbilitiesToDefaultValues();
        // The body is loaded with no armour.
        Model.LoadBody(gender, skinColor, hairColor, hairStyle, null);
    }
    public void ResetSkillsToDefaultValues()
    {
        // reset skills
        for (int n = 0; n < skills.Length; n++)
        {
            skills[n] = 0;
        }
        // reset combat abilities
        for (int n = 0; n < attacks.Length; n++)
        {
            attacks[n] = 0;
        }
        // reset spells
        for (int n = 0; n < spells.Length; n++)
        {
            spells[n] = 0;
        }
        // starter spell
        spells[(int)SpellType.Heal] = 1;
        // Skill points restart from the rules' starting value, so any unspent points are dropped.
        skillPoints = Rules.GetStartingSkillPoints();
    }
    public void ResetAbilitiesToDefaultValues()
    {
        for (int n = 0; n < Constants.NUM_ABILITIES; n++)
        {
            // Scores are set before the maxima, so GetMaximumHealthPoints and GetMaximumManaPoints
            // get this player with the reset scores; current health and mana are then filled to
            // the new maxima.
            abilities[n] = Rules.GetStartingAbilityValue();
        }
        maximumHealthPoints = currentHealthPoints = Rules.GetMaximumHealthPoints(this);
        maximumManaPoints = currentManaPoints = Rules.GetMaximumManaPoints(this);
        abilityPoints = Rules.GetStartingAbilityPoints();
    }
    public override void Awake()
    {
        base.Awake();
        // Starts in attack mode with the default weapon, and the object is kept across scene
        // loads, which lets the static caches stay valid after a load.
        CombatMode = CombatModeType.Attack;
        Weapon = defaultWeapon;
        DontDestroyOnLoad(this);
    }
    public override void Start()
    {
        base.Start();
        // The two loops run for the object's whole life; neither one ever exits.
        StartCoroutine(OneSecondUpdateLoop());
        StartCoroutine(AmbientLoop());
    }
    public void Destroy()
    {
        // Tears down the objects that live alongside the player, found by root path and each
        // skipped when absent, then clears the party slots and destroys the player object itself.
        if (HUD != null)
        {
            Destroy(HUD.gameObject);
        }
        if (Clock.Instance != null)
        {
            Destroy(Clock.Instance.gameObject);
        }
        GameObject obj = GameObject.Find("/Player Camera");
        if (obj != null)
        {
            Destroy(obj);
        }
        obj = GameObject.Find("/Game");
        if (obj != null)
        {
            Destroy(obj);
        }
        obj = GameObject.Find("/StoreLicenseManager");
        if (obj != null)
        {
            Destroy(obj);
        }
        Party.Companion = null;
        Party.Pet = null;
        Destroy(this.gameObject);
    }
    public void Reset()
    {
        // Setting Combat to false runs the full combat exit only if combat was active.
        Combat = false;
        this.isAttacking = false;
        // Turns the idle clock off until the next input.
        lastInputTime = 0;
        myAnimationManager.Reset();
    }
    public void ResetIdleTimer()
    {
        lastInputTime = Time.time;
        // The companion's idle clock is reset together with the player's.
        if (Party.Companion != null)
        {
            Party.Companion.ResetIdleTimer();
        }
    }
    /**
     * 
     * Loading & Saving
     * 
     */
    void OnLevelWasLoaded(int n)
    {
        // The light map update is skipped for scene indices 0 and 1.
        if (n > 1)
        {
            UpdateLightMap(true);
        }
        if (Party.Companion != null)
        {
            // Every scene load zeroes the companion's interjection counters and restarts the idle
            // clock.
            Party.Companion.InterjectionCurrent = 0;
            Party.Companion.InterjectionPending = 0;
        }
        ResetIdleTimer();
    }
    public override void OnSaveData()
    {
        ByteStream stream;

        // Field order here is the save format, and OnLoadData reads the same sequence. The two
        // ints and two bools at the end are written as zero, and loading reads them and discards
        // them.
        stream = new ByteStream();
        stream.WriteInt(level);
        stream.WriteInt(experiencePoints);
        stream.WriteInt(skillPoints);
        stream.WriteInt(abilityPoints);
        stream.WriteInt(currentHealthPoints);
        stream.WriteInt(currentManaPoints);
        // Writes the base field combatMode, while loading restores it through the CombatMode
        // setter.
        stream.WriteInt((int)combatMode);
        stream.WriteString(Companion);
        stream.WriteString(Pet);
        stream.WriteInt((int)gender);
        stream.WriteInt((int)skinColor);
        stream.WriteInt((int)hairColor);
        stream.WriteString(hairStyle);
        stream.WriteString(firstName);
        stream.WriteString(lastName);
        stream.WriteInt(coins);
        stream.WriteBool(scanForNearbyEnemies);
        stream.WriteIntArray(abilities);
        stream.WriteIntArray(skills);
        stream.WriteIntArray(spells);
        stream.WriteIntArray(attacks);
        // Inventory capacity is written before the item names, so loading can set the size before
        // filling it.
        stream.WriteInt(Inventory.GetMaximumInventorySize());
        stream.WriteStringArray(Inventory.GetInventoryItemNames());
        stream.WriteStringArray(GetEquipmentList());
        stream.WriteStringArray(HUD.QuickBar.GetItemNames());
        stream.WriteByteArray(effectList.ToArray());
        stream.WriteByteArray(HUD.ActionBar.ToArray());
        stream.WriteInt(0); // reserved
        stream.WriteInt(0); // reserved
        stream.WriteBool(false); // reserved
        stream.WriteBool(false); // reserved
        Game.SetObjectData("_Player", stream.ToArray());
    }
    public override void OnLoadData()
    {
        int version;
        byte[] data;

        // Nothing is restored when no saved data exists for this object.
        if (Game.GetObjectData(gameObject, "_Player", out version, out data) == true)
        {
            ByteStream stream = new ByteStream(data);
            level = stream.ReadInt();
            experiencePoints = stream.ReadInt();
            skillPoints = stream.ReadInt();
            abilityPoints = stream.ReadInt();
            currentHealthPoints = stream.ReadInt();
            currentManaPoints = stream.ReadInt();
            // Restored through the setter, so its stealth side effects (companion stealth, sounds,
            // message) run as on a normal change.
            CombatMode = (CombatModeType)stream.ReadInt();
            Companion = stream.ReadString();
            Pet = stream.ReadString();
            gender = (GenderType)stream.ReadInt();
            skinColor = (SkinColorType)stream.ReadInt();
            hairColor = (HairColorType)stream.ReadInt();
            hairStyle = stream.ReadString();
            firstName = stream.ReadString();
            lastName = stream.ReadString();
            coins = stream.ReadInt();
            DetectEnemies = stream.ReadBool();
            // The arrays are replaced by the loaded ones, so their lengths come from the save data
            // rather than the sizes in Constants.
            abilities = stream.ReadIntArray();
            skills = stream.ReadIntArray();
            spells = stream.ReadIntArray();
            attacks = stream.ReadIntArray();
            // Runs after the stats are read, so the maxima are recomputed from the loaded
            // abilities. It also runs before the equipment is restored, whose armour setter
            // reloads the body.
            Initialize();
            Inventory.SetMaximumInventorySize(stream.ReadInt());
            Inventory.PutInventoryItemNames(stream.ReadStringArray());
            // Equips by name from the list that GetEquipmentList wrote.
            EquipItems(stream.ReadStringArray());
            HUD.QuickBar.PutItemNames(stream.ReadStringArray());
            if (effectList != null)
            {
                effectList.FromArray(stream.ReadByteArray());
            }
            HUD.ActionBar.FromArray(stream.ReadByteArray());
            stream.ReadInt(); // reserved
            stream.ReadInt(); // reserved
            stream.ReadBool(); // reserved
            stream.ReadBool(); // reserved
            // The bars are refreshed with the loaded current values against the recomputed maxima.
            HUD.UpdateHealthBar(currentHealthPoints, GetMaxHealthPoints());
            HUD.UpdateManaBar(currentManaPoints, GetMaxManaPoints());
        }
    }
    public void Initialize()
    {
        string path;

        // The display name is the first and last name joined by a space.
        DisplayName = firstName + " " + lastName;
        // Both portraits are chosen by hair style name: one kept for GetPortrait and one posted to
        // the HUD.
        path = "Textures/portrait_" + PlayerHairModel.GetHairStyleName() + "_256";
        portrait = Resources.Load(path) as Texture;
        path = "Textures/hud_port_" + PlayerHairModel.GetHairStyleName() + "_256";
        Texture tex = Resources.Load(path) as Texture;
        HUD.PostPortrait(tex);
        // The sound set is chosen by gender; any value other than Male gets the female set.
        if (gender == GenderType.Male)
        {
            GameObject soundPrefab = Resources.Load("Sets/ss_cr_player_male01") as GameObject;
            soundSet = soundPrefab.GetComponent<SoundSetCreature>();
        }
        else
        {
            GameObject soundPrefab = Resources.Load("Sets/ss_cr_player_female01") as GameObject;
            soundSet = soundPrefab.GetComponent<SoundSetCreature>();
        }
        maximumHealthPoints = Rules.GetMaximumHealthPoints(this);
        maximumManaPoints = Rules.GetMaximumManaPoints(this);
        HUD.UpdateHealthBar(currentHealthPoints, maximumHealthPoints);
        HUD.UpdateManaBar(currentManaPoints, maximumManaPoints);
        // The body is reloaded here only when no armour is worn.
        if (Armour == null)
        {
            Player.Model.LoadBody(gender, skinColor, hairColor, hairStyle, null);
        }
        if (myBillboard != null)
        {
            myBillboard.Clear();
        }
    }
    private string[] GetEquipmentList()
    {
        int n;
        string[] equipmentList;
        bool found;

        n = 0;
        // The result has one entry per equipment slot. Equipped names fill from index 0, a name
        // that is already listed is kept once, and the remaining entries stay null.
        equipmentList = new string[Constants.NUM_EQUIPMENT_SLOTS];
        for (int i = 0; i < Inventory.GetInventorySize(); i++)
        {
            InventoryItem item = Inventory.GetInventoryItem(i);
            if (item.IsEquipped() == true)
            {
                found = false;
                for (int j = 0; j < Constants.NUM_EQUIPMENT_SLOTS; j++)
                {
                    // Duplicate check by name across the entries filled so far.
                    if (equipmentList[j] == item.name)
                    {
                        found = true;
                        break;
                    }
                }
                if (found == false)
                {
                    equipmentList[n++] = item.name;
                }
            }
        }
        return equipmentList;
    }
    private void EquipItems(string[] equipmentList)
    {
        // For each saved name, the first inventory item with that name is equipped, then the
        // search moves on to the next name.
        for (int i = 0; i < equipmentList.Length; i++)
        {
            for (int j = 0; j < Inventory.GetInventorySize(); j++)
            {
                InventoryItem item = Inventory.GetInventoryItem(j);
                if (item.name == equipmentList[i])
                {
                    item.Equip(false);
                    break;
                }
            }
        }
        // Draws or sheathes weapons to match the current combat state after equipping.
        DrawWeapons(Combat, false);
    }
    /**
     * 
     * Interaction
     * 
     */
    public IEnumerator ActionStartConversation(GameObject target)
    {
        float dur;

        if (target != null)
        {
            // Turns slowly, fades to black, then starts the conversation without a further fade.
            yield return StartCoroutine(TurnTowards(target.transform.position, Constants.ROTATION_SPEED_SLOW));
            dur = HUD.FadeToBlack();
            yield return new WaitForSeconds(dur);
            StartConversation(target, null, false);
        }
    }
    public void StartConversation(GameObject target, Conversation convoFile, bool fade)
    {
        if (target != null)
        {
            Character targetCharacter;

            // Before the conversation starts, the whole party stops, leaves stealth and is
            // silenced.
            Party.ActionStop(true);
            Party.ActionStealth(false);
            Party.ActionShush();
            float height = 1f;
            // When no conversation is passed, the target's own Conversation component is used;
            // with neither, the camera height stays 1 and no greeting plays.
            if (convoFile == null)
            {
                convoFile = (Conversation)(target.GetComponent(typeof(Conversation)));
            }
            if (convoFile != null)
            {
                height = convoFile.CameraHeight;
                targetCharacter = (Character)target.GetComponent(typeof(Character));
                if (targetCharacter != null)
                {
                    targetCharacter.ActionPlayVoice(convoFile.greeting);
                    if (convoFile.FacePlayer == true)
                    {
                        targetCharacter.FaceTowards(transform.position);
                    }
                }
            }
            // Switches to the close-up camera and clears the HUD before the window opens.
            Camera2.SetupConversationCamera(target, height);
            HUD.Clear();
            GUI.ShowConversationWindow(target, Camera2.camera, convoFile, fade);
        }
    }
    public void ActionStopConversation(bool showHUD)
    {
        // Returns to the main camera; the screen fades back only when the HUD is to be shown.
        Camera2.Use(false);
        Camera1.Use(true);
        if (showHUD == true)
        {
            StartCoroutine(FadeScreenAfterConversation());
        }
    }
    private IEnumerator FadeScreenAfterConversation()
    {
        float dur;

        // Holds the screen black for the conversation's fade time, fades in, then resets the fade
        // time to zero for the next conversation.
        HUD.BlankScreen(true);
        yield return new WaitForSeconds(ConversationEngine.FadeTime);
        dur = HUD.FadeFromBlack();
        yield return new WaitForSeconds(dur);
        ConversationEngine.FadeTime = 0f;
    }
    public IEnumerator ActionOpenContainer(GameObject target)
    {
        Container c;

        if (target != null)
        {
            yield return StartCoroutine(TurnTowards(target.transform.position, Constants.ROTATION_SPEED_SLOW));
            // Waits a frame and checks the target again, since it may have been destroyed during
            // the turn.
            yield return new WaitForEndOfFrame();
            if (target != null)
            {
                c = target.GetComponent(typeof(Container)) as Container;
                if (c != null)
                {
                    // A locked container needs the player to walk up to it first; an unlocked one
                    // opens from where the player stands.
                    if (c.Locked == true)
                    {
                        yield return StartCoroutine(ActionMoveToObject(target));
                    }
                    c.Open(Object);
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }
    public void ActionCloseContainer(GameObject target)
    {
        // The target is not used; only the screen fade is undone.
        HUD.FadeFromBlack();
    }
    /***
     * 
     * General
     * 
     */
    public override IEnumerator TurnTowards(Vector3 position, float speed)
    {
        // Joystick input is ignored only for the duration of the turn and restored afterwards.
        MovementData.IgnoreJoystickInput = true;
        yield return StartCoroutine(base.TurnTowards(position, speed));
        MovementData.IgnoreJoystickInput = false;
    }
    public void ActionOpenInventory()
    {
        Camera2.SetupInventoryCamera();
        DrawWeapons(true, false);
        UpdateLightMap(false);
        // The player, its model and its scanner move to the ragdoll layer, which IsPlayer still
        // accepts; ActionCloseInventory restores LAYER_PLAYER.
        gameObject.layer = Constants.LAYER_RAGDOLL;
        Geometry.SetLayerRecursively(myModel.gameObject, Constants.LAYER_RAGDOLL);
        Geometry.SetLayerRecursively(enemyScanner.gameObject, Constants.LAYER_RAGDOLL);
        myAnimationManager.Reset();
        myAnimationManager.PlayIdleNow(); // fixes animation blending issues
    }
    public void ActionCloseInventory()
    {
        // Restores the weapon state to match combat and undoes the light map and layer changes of
        // ActionOpenInventory.
        DrawWeapons(Combat, false);
        UpdateLightMap(true);
        Geometry.SetLayerRecursively(myModel.gameObject, Constants.LAYER_PLAYER);
        Geometry.SetLayerRecursively(enemyScanner.gameObject, Constants.LAYER_PLAYER);
        gameObject.layer = Constants.LAYER_PLAYER;
    }
    public override void ActionMove(Vector3 destination)
    {
        // Starts a command move; AmbientLoop does the walking and clears commandMove when it is
        // done.
        myMovementManager.InitializePathwalking();
        commandMove = true;
        commandMoveDestination = destination;
        commandMoveDestination.y = transform.position.y;
    }
    public override void ActionStop(bool idle)
    {
        commandMove = false;
        // Clears the command move and the joystick state before the base stop.
        myMovementData.ResetJoystick();
        base.ActionStop(idle);
    }
    public IEnumerator ActionMoveToObject(GameObject target)
    {
        // Within 0.75 units no walk is needed. Otherwise it waits frame by frame until the command
        // move ends, whether by arrival, blockage or interruption.
        if (!Geometry.IsWithinDistance(transform.position, target.transform.position, 0.75f))
        {
            ActionMove(target.transform.position);
            while (commandMove == true)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        yield return null;
    }
    public void ActionJoystick()
    {
        // Any joystick input cancels a command move and counts as input for the idle clock.
        ResetIdleTimer();
        commandMove = false;
    }
    /**
     * 
     * Skills
     * 
     */
    public void ActionLearnSpell(SpellType spellID, int rank)
    {
        int n;

        // Spends or refunds one skill point per call, however many ranks change. For example, rank
        // 0 to 2 with 5 points leaves 4, and 2 back to 1 returns one; with no points left, a raise
        // still goes through.
        n = (int)spellID;
        if (rank > spells[n])
        {
            if (skillPoints > 0)
            {
                skillPoints--;
            }
        }
        else if (rank < spells[n])
        {
            skillPoints++;
        }
        spells[n] = rank;
        // The new rank is recorded in Stats whatever the direction of the change.
        Stats.PegSkillLearned(spellID, rank);
    }
    public void ActionLearnAttack(AttackType attackID, int rank)
    {
        int n;

        // Same one-point rule as ActionLearnSpell, applied to attack ranks.
        n = (int)attackID;
        if (rank > attacks[n])
        {
            if (skillPoints > 0)
            {
                skillPoints--;
            }
        }
        else if (rank < attacks[n])
        {
            skillPoints++;
        }
        attacks[n] = rank;
        Stats.PegSkillLearned(attackID, rank);
    }
    public void ActionLearnSkill(SkillType skillID, int rank)
    {
        int n;

        // Same one-point rule, applied to skill ranks.
        n = (int)skillID;
        if (rank > skills[n])
        {
            if (skillPoints > 0)
            {
                skillPoints--;
            }
        }
        else if (rank < skills[n])
        {
            skillPoints++;
        }
        skills[n] = rank;
        Stats.PegSkillLearned(skillID, rank);
        // Toughness and Gifted feed the maximum health and mana, so those maxima are recomputed;
        // current values are left as they are.
        if (skillID == SkillType.Toughness)
        {
            maximumHealthPoints = Rules.GetMaximumHealthPoints(this);
        }
        if (skillID == SkillType.Gifted)
        {
            maximumManaPoints = Rules.GetMaximumManaPoints(this);
        }
    }
    public void ActionChangeAbility(AbilityType abilityID, int delta)
    {
        // Delta may be negative, which returns points. Afterwards health and mana are refilled to
        // their new maxima; for example, +1 Endurance costs one ability point.
        abilityPoints -= delta;
        abilities[(int)abilityID] += delta;
        maximumHealthPoints = currentHealthPoints = Rules.GetMaximumHealthPoints(this);
        maximumManaPoints = currentManaPoints = Rules.GetMaximumManaPoints(this);
        HUD.UpdateHealthBar(currentHealthPoints, GetMaxHealthPoints());
        HUD.UpdateManaBar(currentManaPoints, GetMaxManaPoints());
    }
    /**
     * 
     * Misc
     * 
     */
    public IEnumerator ActionOpenDoor(GameObject target)
    {
        Door door;
        Vector3 facing;

        if (target != null)
        {
            door = target.GetComponent(typeof(Door)) as Door;
            if (door != null)
            {
                // Turns toward the door's facing point rather than the door's position.
                facing = door.GetFacingPoint();
                yield return StartCoroutine(TurnTowards(facing, Constants.ROTATION_SPEED_SLOW));
                // Checked again after the turn; a locked door needs the player to walk up before
                // it opens.
                if (door != null)
                {
                    if (door.Locked == true)
                    {
                        yield return StartCoroutine(ActionMoveToObject(target));
                    }
                    door.Open();
                }
            }
        }
    }
    public IEnumerator ActionExamine(GameObject target)
    {
        float fadeDur;
        Readable sign;

        if (target != null)
        {
            yield return StartCoroutine(TurnTowards(target.transform.position, Constants.ROTATION_SPEED_SLOW));
            if (target != null)
            {
                sign = target.GetComponent(typeof(Readable)) as Readable;
                if (sign != null)
                {
                    // Fades to black before Examine.
                    fadeDur = HUD.FadeToBlack();
                    yield return new WaitForSeconds(fadeDur);
                    sign.Examine();
                }
            }
        }
    }
    public IEnumerator ActionUse(GameObject target)
    {
        if (target != null)
        {
            yield return StartCoroutine(TurnTowards(target.transform.position, Constants.ROTATION_SPEED_SLOW));
            if (target != null)
            {
                Placeable p = target.GetComponent(typeof(Placeable)) as Placeable;
                if (p != null)
                {
                    // Placeables are always approached before use.
                    yield return StartCoroutine(ActionMoveToObject(target));
                    p.Use(Player.Object);
                }
            }
        }
    }
    public IEnumerator ActionDisarmTrap(GameObject target)
    {
        Trap t;

        if (target != null)
        {
            // Special attacks stay blocked for the whole disarm, including the trap's own
            // coroutine.
            isSpecialAttackPossible = false;
            yield return StartCoroutine(TurnTowards(target.transform.position, Constants.ROTATION_SPEED_SLOW));
            if (target != null)
            {
                t = target.GetComponent(typeof(Trap)) as Trap;
                if (t != null)
                {
                    yield return StartCoroutine(t.Disarm(Character));
                }
            }
            isSpecialAttackPossible = true;
        }
    }
    public IEnumerator ActionSetTrap(string blueprintName)
    {
        float duration;

        if (blueprintName != null)
        {
            isSpecialAttackPossible = false;
            // The set-trap sound plays 2.5 seconds into the animation, and the trap is spawned
            // when the animation ends, at the player's position at that moment.
            duration = Animations.PlayDisarmTrap();
            yield return new WaitForSeconds(2.5f);
            HUD.PlaySound(GUI.guiSoundSetTrap);
            yield return new WaitForSeconds(duration - 2.5f);
            Vector3 pos = transform.position;
            // A fresh id keeps each placed trap's scene object distinct.
            string uniqueGuid = "pc_trap_" + Game.GetUniqueID();
            GameObject go = Level.CreateSceneObject(uniqueGuid, blueprintName, pos, Quaternion.identity);
            Trap trap = go.GetComponent(typeof(Trap)) as Trap;
            if (trap != null)
            {
                // The player is recorded as the trap's owner.
                trap.SetOwner(this);
            }
            isSpecialAttackPossible = true;
        }
    }
    public void ActionTeleport(string levelName, string waypointName)
    {
        if (isTeleporting == false)
        {
            StartCoroutine(ActionTeleportCoroutine(levelName, waypointName));
        }
    }
    private IEnumerator ActionTeleportCoroutine(string levelName, string waypointName)
    {
        float dur;

        isTeleporting = true;
        dur = HUD.FadeToBlack();
        // Music and ambient audio fade out with the screen only when moving to a different, named
        // level.
        if (levelName != null && levelName != string.Empty && levelName != Application.loadedLevelName && Level.CurrentLevel != null)
        {
            Level.CurrentLevel.MusicStop(dur);
            Level.CurrentLevel.AudioStop(dur);
        }
        yield return new WaitForSeconds(dur);
        Party.ActionShush();
        // An empty or same level name moves the party to the waypoint, resets the camera and fades
        // back in. Otherwise the HUD is cleared and the level is loaded with the waypoint.
        if (levelName == null || levelName == string.Empty || levelName == Application.loadedLevelName)
        {
            Party.TeleportToWaypoint(waypointName);
            Camera1.ResetCamera();
            dur = HUD.FadeFromBlack();
            yield return new WaitForSeconds(dur);
            HUD.SetActive(true);
        }
        else
        {
            HUD.Clear();
            Level.Load(levelName, waypointName, false);
        }
        // The flag is cleared after either branch.
        isTeleporting = false;
    }
    public IEnumerator ActionUseSkill(SkillActive skill)
    {
        if (skill != null)
        {
            yield return StartCoroutine(skill.Use(this));
        }
    }

    public void ActionDiceGame(Character gambler, string betItem, int betValue)
    {
        // Uses the conversation camera at height 1 on the gambler.
        Camera2.SetupConversationCamera(gambler.gameObject, 1f);
        GUI.ShowDiceWindow(gambler, Camera2.camera, betItem, betValue);
    }
    /**
     * 
     * Combat
     * 
     */
    public bool ActionDefend(bool isDefending)
    {
        bool isSuccess;

        isSuccess = false;
        // Leaving defend always succeeds. Entering it is refused when the weapon is ranged, and
        // the method then returns false.
        if (isDefending == false)
        {
            CombatMode = CombatModeType.Attack; ;
            isSuccess = true;
        }
        else if (Weapon.GetIsRanged() == false)
        {
            CombatMode = CombatModeType.Defend;
            isSuccess = true;
            if (IsTargetValid(Target) == false)
            {
                // Picks a target within 30 units when the current one is not valid; a result that
                // is not an Enemy becomes null through the as cast.
                Target = AquireTarget(30f) as Enemy;
            }
            if (IsTargetValid(Target) == true)
            {
                // The turn runs in parallel and is not awaited.
                StartCoroutine(TurnTowards(Target.transform.position, Constants.ROTATION_SPEED_FAST));
            }
        }
        return isSuccess;
    }
    public void ActionAttack(Enemy target, bool isCritical)
    {
        // A fresh attack starts only when none is running. During an attack, presses inside the
        // chain window are stored instead.
        if (isAttacking == false)
        {
            if (Weapon == null)
            {
                Weapon = defaultWeapon; // fix for inventory lock issue: defend and throw ranged weapon
            }
            if (target != null)
            {
                Target = target;
            }
            // The press is dropped while animations are busy. The passed target only seeds
            // SelectTarget, which may keep or replace it.
            if (Animations.Busy == false)
            {
                Target = SelectTarget(GetAttackRange());
                // The main camera moves to the target only when auto focus is on and the target is
                // out of focus.
                if (Target != null && Settings.CameraAutoFocus == true && Camera1.IsInFocus(Target.gameObject) == false)
                {
                    Camera1.MoveToTarget(Target.transform.position);
                }
                ResetIdleTimer();
                StartCoroutine(AttackTarget(Target));
            }
        }
        else if (chainAttackPossible == true)
        {
            chainAttackPending = true;
            if (isCritical == true)
            {
                devStrikePending = true;
            }
        }
    }
    public bool ActionCastSpell(Spell spell)
    {
        bool isSuccess;

        isSuccess = false;
        // Fails when special actions are blocked (an action is running or the player is lying
        // down) or the spell is null. Untargeted spells skip target selection and keep whatever
        // Target holds.
        if (IsSpecialAttackPossible() == true && spell != null)
        {
            if (spell.GetIsTargetRequired() == true)
            {
                Target = SelectTarget(spell.GetSpellRange());
                if (Target != null && Settings.CameraAutoFocus == true && Camera1.IsInFocus(Target.gameObject) == false)
                {
                    Camera1.MoveToTarget(Target.transform.position);
                }
            }
            ResetIdleTimer();
            StartCoroutine(ActionCastSpellTarget(spell, Target));
            isSuccess = true;
        }
        return isSuccess;
    }
    private IEnumerator ActionCastSpellTarget(Spell spell, Combatant target)
    {
        isSpecialAttackPossible = false;
        isAttacking = true;
        // Waits for any damage animation to finish, then checks the player is still alive before
        // each stage, since the waits can span a death.
        while (Animations.IsPlayingDamage() == true)
        {
            yield return null; // don't interrupt damage animation
        }
        if (Alive == true)
        {
            // Reads the Target property rather than the target parameter, so the target current at
            // each step is used.
            if (spell.GetIsTargetRequired() == true && Target != null)
            {
                yield return StartCoroutine(TurnTowards(Target.transform.position, Constants.ROTATION_SPEED_NORMAL));
            }
            if (Alive == true)
            {
                // Joystick input is ignored through the cast animation and the cast itself.
                MovementData.IgnoreJoystickInput = true;
                yield return StartCoroutine(spell.PlayCastAnimation(this, Target));
                if (spell.GetIsTargetRequired() == true)
                {
                    yield return StartCoroutine(spell.Cast(Character, Target));
                }
                else
                {
                    yield return StartCoroutine(spell.Cast(Character, null));
                }
                MovementData.IgnoreJoystickInput = false;
            }
        }
        // Both flags are reset on every path, including death.
        isSpecialAttackPossible = true;
        isAttacking = false;
    }
    public bool ActionSpecialAttack(Attack attack)
    {
        bool isSuccess;

        isSuccess = false;
        // Also requires the attack's own permission check for this player.
        if (IsSpecialAttackPossible() == true && attack != null && attack.IsAttackAllowed(this) == true)
        {
            Target = SelectTarget(attack.GetRange(this));
            if (Target != null && Settings.CameraAutoFocus == true && Camera1.IsInFocus(Target.gameObject) == false)
            {
                Camera1.MoveToTarget(Target.transform.position);
            }
            ResetIdleTimer();
            StartCoroutine(SpecialAttackTarget(attack, Target));
            isSuccess = true;
        }
        return isSuccess;
    }
    private IEnumerator SpecialAttackTarget(Attack attack, Combatant target)
    {
        isAttacking = true;
        isSpecialAttackPossible = false;
        while (Animations.IsPlayingDamage() == true)
        {
            yield return null; // don't interrupt damage animation
        }
        if (Alive == true)
        {
            // Turns only when not already facing the target.
            if (Target != null && IsFacing(Target) == false)
            {
                yield return StartCoroutine(TurnTowards(Target.transform.position, Constants.ROTATION_SPEED_NORMAL));
            }
            if (Alive == true && attack != null)
            {
                yield return StartCoroutine(attack.Use(this, Target));
            }
        }
        isAttacking = false;
        isSpecialAttackPossible = true;
    }
    private IEnumerator AttackTarget(Combatant target)
    {
        AttackInfoType attackInfo;
        float impactTime;
        float animTime;
        float animDur;
        float distance;
        float angleDiff;
        float joystickAngle;

        while (true)
        {
            // Each pass of the loop is one swing; it repeats only when a chained press arrived
            // during the previous swing.
            isAttacking = true;
            isSpecialAttackPossible = false;
            if (Target != lastCombatTarget)
            {
                chainAttackNumber = 0;
            }
            lastCombatTarget = Target;
            if (Target != null)
            {
                if (IsFacing(Target) == false)
                {
                    yield return StartCoroutine(TurnTowards(TargetTransform.position, Constants.ROTATION_SPEED_NORMAL));
                }
                if (Target != null)
                {
                    // The target is told about the incoming attack after the turn, if it still
                    // exists.
                    Target.OnAttackIncoming(this, Weapon);
                }
            }
            if (Alive == false)
            {
                break;
            }
            // The chain position is passed to the weapon with each swing.
            attackInfo = Weapon.Attack(this, null, Target, chainAttackNumber, false);
            ShoutAttack(attackInfo);
            animTime = Weapon.Animate(this, Target, attackInfo);
            impactTime = Weapon.GetAnimationContactTime(attackInfo);
            if (weaponModel != null)
            {
                weaponModel.Animate(this, Target, impactTime);
            }
            // A leap that does not miss pushes the player forward by attackInfo.distance minus one
            // unit over the time to impact; for example, 4 gives a 3-unit push.
            if (attackInfo.result != AttackResultType.Miss && attackInfo.isLeap == true)
            {
                distance = attackInfo.distance - 1f;
                myMovementManager.AddForce(Vector3.forward, distance, impactTime);
            }
            if (attackInfo.result == AttackResultType.Hit)
            {
                // A hit that the rules allow to be followed raises the chain count and opens the
                // chain window; any other outcome restarts the count.
                if (Rules.IsCriticalAttackPossible(this, attackInfo, Target) == true)
                {
                    chainAttackNumber++;
                    chainAttackPossible = true;
                    HUD.PostAttackChain(chainAttackNumber);
                }
                else
                {
                    chainAttackNumber = 0;
                }
            }
            else
            {
                chainAttackNumber = 0;
            }
            // Stored presses are cleared here, so only presses made during this swing's window
            // count.
            chainAttackPending = false;
            devStrikePending = false;
            if (attackInfo.isCritical == true)
            {
                // A critical turns on bullet time for the animation length, and it is turned off
                // after the animation.
                Game.SetBulletTime(animTime);
            }
            yield return StartCoroutine(TrackTarget(Target, impactTime));
            if (Alive == false)
            {
                break;
            }
            // Fire applies the outcome at the impact point; weapons without reload allow special
            // attacks again right after it.
            attackInfo.result = Weapon.Fire(this, attackInfo, Target);
            if (weaponModel != null)
            {
                weaponModel.Fire(this, Target);
            }
            if (Weapon.GetIsReloadRequired() == false)
            {
                isSpecialAttackPossible = true;
            }
            OnAttackImpactPoint();
            // Tracks the target for the rest of the animation after impact; for example, animTime
            // 1.2 and impact 0.4 leave 0.8.
            animDur = animTime - impactTime;
            yield return StartCoroutine(TrackTarget(Target, animDur));
            // The chain window closes when the animation ends.
            chainAttackPossible = false;
            if (attackInfo.isCritical == true)
            {
                Game.SetBulletTime(false);
            }
            if (Active == false)
            {
                break;
            }
            if (Alive == false)
            {
                break;
            }
            if (Weapon.GetIsReloadRequired() == true)
            {
                yield return StartCoroutine(Weapon.Reload(this, weaponModel));
                isSpecialAttackPossible = true;
            }
            // An invalid target clears Target and ends the chain.
            if (IsTargetValid(Target) == false)
            {
                Target = null;
                break;
            }
            if (chainAttackPending == false)
            {
                break;
            }
            // After three chained hits only a critical request continues; for example, a count of
            // 3 with a plain press stops here.
            if (chainAttackNumber >= 3 && devStrikePending == false)
            {
                break;
            }
            // Ends the chain when the move joystick points more than 90 degrees away from the
            // facing; for example, facing 0 with the stick at 180 gives a difference of 180, which
            // breaks.
            joystickAngle = MovementData.GetAngle(MovementData.GetMoveJoystickX(), MovementData.GetMoveJoystickY());
            angleDiff = Geometry.AngleNormalize(transform.eulerAngles.y - joystickAngle);
            if (angleDiff > 90f && angleDiff < 270f)
            {
                break;
            }
        }
        // Leaving the loop always resets the attack flag, the chain count and the HUD chain
        // display.
        isAttacking = false;
        chainAttackNumber = 0;
        HUD.PostAttackChain(0);
    }
    /**
     * 
     * Modes
     * 
     */
    public override bool Combat
    {
        get
        {
            return isInCombat;
        }
        set
        {
            if (value == true)
            {
                // Every true set counts as combat activity, even when already fighting; only the
                // first one starts the combat loop, the music and the companion switch.
                combatModeCounter++;
                if (isInCombat == false)
                {
                    isInCombat = true;
                    HUD.SetCombat(true);
                    DrawWeapons(true);
                    StartCoroutine(CombatLoop());
                    StartCoroutine(CompanionCombatMode(true));
                    // Combat music starts only outside stealth, with a level loaded and no
                    // cutscene playing.
                    if (CombatMode != CombatModeType.Stealth && Level.CurrentLevel != null && Cutscene.Playing == false)
                    {
                        Level.CurrentLevel.MusicPlay(MusicType.Combat, null);
                    }
                }
            }
            else
            {
                if (isInCombat == true)
                {
                    isInCombat = false;
                    HUD.SetCombat(false);
                    DrawWeapons(false);
                    // Leaving combat clears the target and attacker count, returns to attack mode
                    // unless in stealth, restores background music and ends Rage.
                    Target = null;
                    MeleeAttackerCount = 0;
                    if (CombatMode != CombatModeType.Stealth)
                    {
                        CombatMode = CombatModeType.Attack;
                    }
                    StartCoroutine(CompanionCombatMode(false));
                    if (Level.CurrentLevel != null && Cutscene.Playing == false)
                    {
                        Level.CurrentLevel.MusicPlay(MusicType.Background, null);
                    }
                    if (GetHasEffect(EffectType.Rage) == true)
                    {
                        RemoveEffect(EffectType.Rage);
                    }
                }
            }
        }
    }
    private IEnumerator CompanionCombatMode(bool isInCombat)
    {
        float delay;

        // After a random 0.1 to 0.6 second delay, the companion and pet follow the player's combat
        // state and take stealth or attack mode from the player.
        delay = Random.Range(0.1f, 0.6f);
        yield return new WaitForSeconds(delay);
        if (Party.Companion != null)
        {
            Party.Companion.Combat = isInCombat;
            if (Character.CombatMode == CombatModeType.Stealth)
            {
                Party.Companion.CombatMode = CombatModeType.Stealth;
            }
            else
            {
                Party.Companion.CombatMode = CombatModeType.Attack;
            }
        }
        if (Party.Pet != null)
        {
            Party.Pet.Combat = isInCombat;
            if (Character.CombatMode == CombatModeType.Stealth)
            {
                Party.Pet.CombatMode = CombatModeType.Stealth;
            }
            else
            {
                Party.Pet.CombatMode = CombatModeType.Attack;
            }
        }
    }
    public override CombatModeType CombatMode
    {
        get
        {
            return base.CombatMode;
        }
        set
        {
            if (value != CombatMode)
            {
                // Stealth cannot be entered during combat; the change is refused with a popup and
                // nothing else happens.
                if (value == CombatModeType.Stealth && Combat == true)
                {
                    HUD.DisplayMessage("Stealth not possible in Combat", HudMessageType.Popup);
                    return;
                }
                // Leaving stealth outside combat takes the companion and pet out of stealth, while
                // leaving it during combat starts combat music instead.
                if (CombatMode == CombatModeType.Stealth && Combat == false)
                {
                    if (Party.Companion != null)
                    {
                        Party.Companion.ActionStealth(false);
                    }
                    if (Party.Pet != null)
                    {
                        Party.Pet.ActionStealth(false);
                    }
                }
                if (CombatMode == CombatModeType.Stealth && Combat == true)
                {
                    if (Level.CurrentLevel != null)
                    {
                        Level.CurrentLevel.MusicPlay(MusicType.Combat, null);
                    }
                }
                // The exit sound plays when leaving stealth, and the message and enter sound when
                // entering it.
                if (CombatMode == CombatModeType.Stealth)
                {
                    HUD.PlaySound(GUI.guiSoundStealthExit);
                }
                if (value == CombatModeType.Stealth)
                {
                    Billboard.PostCombatMessage("* Stealth Mode *");
                    HUD.PlaySound(GUI.guiSoundStealthEnter);
                }
                if (value == CombatModeType.Stealth)
                {
                    if (Party.Companion != null)
                    {
                        Party.Companion.ActionStealth(true);
                    }
                    if (Party.Pet != null)
                    {
                        Party.Pet.ActionStealth(true);
                    }
                }
                // The base value is set last, so every check above compares against the old mode.
                base.CombatMode = value;
            }
        }
    }
    private IEnumerator CombatLoop()
    {
        int lastValue;

        // Ends combat after a three-second wait in which no Combat = true arrived. For example, a
        // counter of 5 before and 5 after ends it, while 5 then 7 keeps combat going and waits
        // again; paused waits never end it.
        lastValue = combatModeCounter;
        while (true)
        {
            yield return new WaitForSeconds(3f);
            if (Game.Paused == false)
            {
                if (lastValue == combatModeCounter)
                {
                    Combat = false;
                    break;
                }
                else
                {
                    lastValue = combatModeCounter;
                }
            }
        }
    }
    private Combatant SelectTarget(float range)
    {
        // Keeps the current target only when it is valid, faced and within range; otherwise the
        // nearest acquired target replaces it, possibly null.
        if (IsTargetValid(Target) == true)
        {
            if (IsFacing(Target) == false)
            {
                Target = AquireTarget(range);
            }
            else if (Geometry.IsWithinDistance(transform.position, Target.transform.position, range) == false)
            {
                Target = AquireTarget(range);
            }
        }
        else
        {
            Target = AquireTarget(range);
        }
        return Target;
    }
    protected override Combatant AquireTarget(float range)
    {
        Combatant combatTarget;
        Collider[] hitColliders;
        float distance;
        int layerMask;

        combatTarget = null;
        // Candidates are colliders within range on the enemy layer mask.
        hitColliders = Physics.OverlapSphere(transform.position, range, GetAttackLayer());
        // Mask passed to the visibility test, excluding the player, companion, bumper, trap and
        // water layers.
        layerMask = ~(Constants.LAYER_MASK_PLAYER | Constants.LAYER_MASK_COMPANION | Constants.LAYER_MASK_BUMPER | Constants.LAYER_MASK_TRAP | Constants.LAYER_MASK_WATER);
        distance = float.MaxValue;
        for (int i = 0; i < hitColliders.Length; i++)
        {
            // The first pass takes only colliders in front (positive local z); the nearest
            // visible, valid, non-stealth one wins, compared by squared distance.
            if (Vector3.Dot(Vector3.forward, transform.InverseTransformPoint(hitColliders[i].transform.position)) > 0) // dot is forward
            {
                if (Vector3.SqrMagnitude(transform.position - hitColliders[i].transform.position) < distance)
                {
                    Transform t = hitColliders[i].transform;
                    if (IsObjectVisible(t, layerMask) == true)
                    {
                        Combatant target;

                        target = (Combatant)t.GetComponent(typeof(Combatant));
                        if (IsTargetValid(target) == true)
                        {
                            if (target.CombatMode != CombatModeType.Stealth)
                            {
                                combatTarget = target;
                                distance = Vector3.SqrMagnitude(transform.position - hitColliders[i].transform.position);
                            }
                        }
                    }
                }
            }
        }
        // Colliders behind are considered only when nothing qualifies in front. Distance is still
        // float.MaxValue at that point, since it changes only when a target is chosen.
        if (combatTarget != null)
        {
            return combatTarget;
        }
        else
        {
            for (int i = 0; i < hitColliders.Length; i++)
            {
                if (Vector3.Dot(Vector3.forward, transform.InverseTransformPoint(hitColliders[i].transform.position)) <= 0) // dot is backward
                {
                    if (Vector3.SqrMagnitude(transform.position - hitColliders[i].transform.position) < distance)
                    {
                        Transform t = hitColliders[i].transform;
                        if (IsObjectVisible(t, layerMask) == true)
                        {
                            Combatant target;

                            target = (Combatant)t.GetComponent(typeof(Combatant));
                            if (IsTargetValid(target) == true)
                            {
                                if (target.CombatMode != CombatModeType.Stealth)
                                {
                                    combatTarget = target;
                                    distance = Vector3.SqrMagnitude(transform.position - hitColliders[i].transform.position);
                                }
                            }
                        }
                    }
                }
            }
        }
        return combatTarget;
    }
    protected override bool IsTargetInRange(Combatant target)
    {
        // Uses the attack range, which includes the leap bonus.
        return Geometry.IsWithinDistance(transform.position, target.transform.position, GetAttackRange());
    }
    private bool IsSpecialAttackPossible()
    {
        // Blocked either by the running-action flag or by lying down.
        if (isSpecialAttackPossible == false)
        {
            return false;
        }
        if (myAnimationManager.IsLyingDown() == true)
        {
            return false;
        }
        return true;
    }
    protected override void ShoutAttack(AttackInfoType attackInfo)
    {
        int prob;

        if (soundSet != null)
        {
            // Passes 20 as the shout chance argument, raised to 100 for critical, leap or lucky
            // attacks.
            prob = 20;
            if (attackInfo.isCritical == true || attackInfo.isLeap == true || attackInfo.isLucky == true)
            {
                prob = 100;
            }
            if (SoundManager.IsShoutPossible(this, prob) == true)
            {
                ActionPlaySound(soundSet.GetAttackSound());
            }
        }
    }
    protected override void ShoutDamage()
    {
        if (soundSet != null && SoundManager.IsShoutPossible(this, 100) == true)
        {
            ActionPlaySound(soundSet.GetDamageSound());
        }
    }
    public override void ApplyDamage(Combatant attacker, Damage[] damage, DeathType deathType)
    {
        int prev;

        // Health before the damage is kept so a threshold crossing can be detected.
        prev = GetHealthPoints();
        base.ApplyDamage(attacker, damage, deathType);
        HUD.UpdateHealthBar(currentHealthPoints, GetMaxHealthPoints());
        HUD.FlashPortrait();
        if (Party.Companion != null)
        {
            // The companion shouts only when health crosses below a quarter of the maximum. With a
            // maximum of 100, going from 30 to 20 shouts, but 25 to 20 does not, since the
            // previous value must exceed 25.
            int n = GetMaxHealthPoints() / 4;
            if (GetHealthPoints() < n && prev > n)
            {
                Party.Companion.ActionShout(ShoutType.PlayerHurt);
            }
        }
    }
    public override void ApplyHealth(int amount)
    {
        base.ApplyHealth(amount);
        HUD.UpdateHealthBar(currentHealthPoints, GetMaxHealthPoints());
        // Healing numbers appear on the billboard only in verbose mode.
        if (Settings.Verbose == true && myBillboard != null)
        {
            myBillboard.PostHealth(amount);
        }
    }
    public override void ApplyDeath(Combatant attacker, DeathType deathType)
    {
        // Death clears the target and effects, leaves stealth, updates the HUD and camera, alerts
        // the companion and records the event, then Die plays out.
        currentHealthPoints = 0;
        Target = null;
        if (effectList != null)
        {
            effectList.Clear();
        }
        ActionStealth(false);
        HUD.UpdateHealthBar(currentHealthPoints, GetMaxHealthPoints());
        HUD.Death();
        Camera1.UnlockCameraDistance();
        if (Party.Companion != null)
        {
            Party.Companion.ActionShout(ShoutType.PlayerDeath);
        }
        AnalyticsEngine.RecordEvent("campaign.death", Application.loadedLevelName, Clock.GetPlayTimeMinutes());
        StartCoroutine(Die(attacker, deathType));
    }
    protected override void ApplyDamageAmount(int n)
    {
        if (Settings.Verbose == true && myBillboard != null)
        {
            myBillboard.PostDamagePlayer(n);
        }
    }
    private IEnumerator Die(Character attacker, DeathType deathType)
    {
        float deathTime;

        // Petrification freezes the player for 4 seconds. Other deaths play the death animation
        // under bullet time and wait 3 seconds more before the death window opens.
        if (deathType == DeathType.Petrify)
        {
            ActionStop(false);
            myAnimationManager.Freeze(true);
            yield return new WaitForSeconds(4f);
        }
        else
        {
            ShowShadow(false);
            deathTime = myAnimationManager.PlayDeath(attacker);
            Game.SetBulletTime(deathTime);
            yield return new WaitForSeconds(deathTime + 3f);
        }
        GUI.ShowDeathWindow();
    }
    public override void ApplyMana(int amount)
    {
        base.ApplyMana(amount);
        HUD.UpdateManaBar(currentManaPoints, GetMaxManaPoints());
        // Only mana gains are posted to the billboard.
        if (Settings.Verbose == true && amount > 0 && myBillboard != null)
        {
            myBillboard.PostMana(amount);
        }
    }
    public void ApplySkillPoints(int amount)
    {
        // Skill points never go below zero.
        skillPoints += amount;
        if (skillPoints < 0)
        {
            skillPoints = 0;
        }
    }
    public void ApplyAbilityPoints(int amount)
    {
        // Ability points never go below zero.
        abilityPoints += amount;
        if (abilityPoints < 0)
        {
            abilityPoints = 0;
        }
    }
    public override void ApplyExperienceAdjustment(float adjustment)
    {
        experienceAdjustment += adjustment;
    }
    public void ApplyExperiencePoints(int amount)
    {
        // The bonus is truncated to whole points; for example, 10 XP with a 0.15 adjustment gives
        // 11. No XP is gained at the level cap or when the total is not positive.
        amount += (int)(amount * experienceAdjustment);
        if (amount > 0 && level < Rules.GetLevelCap())
        {
            if (Combat == false)
            {
                HUD.DisplayStatusMessage("Gained: +" + amount + " XP");
            }
            experiencePoints += amount;
            // At most one level-up per call, even if the XP passes several thresholds.
            if (experiencePoints >= Rules.GetExperienceForLevel(level + 1) && Rules.CanIncreaseLevel(this))
            {
                ApplyLevelUp();
                AnalyticsEngine.RecordEvent("campaign.levelup." + level, "time", Clock.GetPlayTimeMinutes());
            }
        }
    }
    public override void ApplyAbilityAdjustment(AbilityType type, int adjustment)
    {
        abilityAdjustments[(int)type] += adjustment;
        // Endurance and Intelligence feed the maximum health and mana, so those maxima are
        // recomputed.
        if (type == AbilityType.Endurance)
        {
            maximumHealthPoints = Rules.GetMaximumHealthPoints(this);
        }
        if (type == AbilityType.Intelligence)
        {
            maximumManaPoints = Rules.GetMaximumManaPoints(this);
        }
    }
    public override void ApplySkillAdjustment(SkillType type, int adjustment)
    {
        skillAdjustments[(int)type] += adjustment;
        if (type == SkillType.Toughness)
        {
            maximumHealthPoints = Rules.GetMaximumHealthPoints(this);
        }
        if (type == SkillType.Gifted)
        {
            maximumManaPoints = Rules.GetMaximumManaPoints(this);
        }
    }
    public override void ApplyLootAdjustment(int adjustment)
    {
        // The money bag bonus adds up across calls, while the secret bonus is set from this call's
        // sign alone; for example, +2 then -1 leaves 1 and 0.
        InventoryItemMoneyBag.Bonus += adjustment;
        TriggerSecret.Bonus = adjustment > 0 ? 1 : 0;
    }
    public override void ApplyEffect(Effect e)
    {
        // The effect's sound plays before the base applies it.
        e.PlaySound();
        base.ApplyEffect(e);
    }
    private void ApplyLevelUp()
    {
        int exp;

        level++;
        VisualEffect.ApplyToCreature(this, ModelNodeType.Feet, VisualEffectType.Levelup, 2f);
        HUD.PlaySound(GUI.guiSoundLevelup);
        HUD.DisplayStatusMessage("Level Gained: " + level);
        HUD.PostLevelup(true);
        // Experience is raised to the new level's threshold if it is below, as happens with
        // BuildDebugCharacter's direct level-ups.
        exp = Rules.GetExperienceForLevel(level);
        if (experiencePoints < exp)
        {
            experiencePoints = exp;
        }
        skillPoints += Rules.GetLevelupSkillPoints();
        abilityPoints += Rules.GetLevelupAbilityPoints();
        maximumHealthPoints = Rules.GetMaximumHealthPoints(this);
        maximumManaPoints = Rules.GetMaximumManaPoints(this);
        HUD.UpdateHealthBar(currentHealthPoints, GetMaxHealthPoints());
        HUD.UpdateManaBar(currentManaPoints, GetMaxManaPoints());
        // Regeneration comes from the new maxima with a floor of 1; for example, 150 health gives
        // 2 per tick, and 90 mana gives 3, or 1 in combat.
        healthPointRegeneration = GetMaxHealthPoints() / 60;
        if (healthPointRegeneration <= 0)
        {
            healthPointRegeneration = 1;
        }
        manaPointRegeneration = GetMaxManaPoints() / 30;
        if (manaPointRegeneration <= 0)
        {
            manaPointRegeneration = 1;
        }
        manaPointRegenerationInCombat = manaPointRegeneration / 2;
        if (manaPointRegenerationInCombat <= 0)
        {
            manaPointRegenerationInCombat = 1;
        }
        // The companion and pet level up with the player.
        if (Party.Companion != null)
        {
            Party.Companion.ApplyLevelUp();
        }
        if (Party.Pet != null)
        {
            Party.Pet.ApplyLevelUp();
        }
        // The tutorial window appears only on reaching level 2, while alive and outside a
        // conversation.
        if (level == 2)
        {
            if (Alive == true)
            {
                if (ConversationEngine.Playing == false)
                {
                    GUI.ShowTutorialWindow(16, 0f);
                }
            }
        }
    }
    public void ApplyCoins(int n)
    {
        coins += n;
        // Coins never go below zero, and only gains are counted in Stats.
        if (coins < 0)
        {
            coins = 0;
        }
        if (n > 0)
        {
            Stats.PegCoinsFound(n);
        }
    }
    public override void ApplyRest()
    {
        base.ApplyRest();
        HUD.UpdateHealthBar(currentHealthPoints, GetMaxHealthPoints());
        HUD.UpdateManaBar(currentManaPoints, GetMaxManaPoints());
    }
    public override void OnAttackHit(Character target, bool isCritical)
    {
        // Criticals shake and bump the camera only when a main camera exists, and the companion
        // cheers.
        if (isCritical == true && UnityEngine.Camera.main != null)
        {
            StartCoroutine(Camera1.CriticalShake(0.25f));
            StartCoroutine(Camera1.Bump(0.5f, 2f));
            if (Party.Companion != null)
            {
                Party.Companion.ActionShout(ShoutType.PlayerCriticalHit);
            }
        }
    }
    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (hit.collider.gameObject.layer == Constants.LAYER_BUMPER)
        {
            // Running into a bumper collider bumps the Follower on that object's root in the
            // direction of movement.
            Follower f = hit.transform.root.GetComponent(typeof(Follower)) as Follower;
            if (f != null)
            {
                f.CommandBump(hit.moveDirection);
            }
        }
    }
    public override void EventPerceived(Combatant attacker)
    {
        // Being perceived while in stealth during combat switches to combat music; then the base
        // handles it and a subtle message names the observer.
        if (CombatMode == CombatModeType.Stealth && Combat == true)
        {
            if (Level.CurrentLevel != null)
            {
                Level.CurrentLevel.MusicPlay(MusicType.Combat, null);
            }
        }
        base.EventPerceived(attacker);
        Billboard.PostSubtle("Seen by " + attacker.DisplayName);
    }
}
