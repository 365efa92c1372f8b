/*
 * Plays fights in the arena scene by driving the engine through the HUD and the game's own action
 * calls, then checks health, experience, flags and screen text. StartFight seeds Random, builds
 * the arena with the Guard builder, creates and arms the player and enters the area. Most tests
 * then act on the guard it returns. Time moves only through EngineHost.Run and Frame, so each
 * assert comes after enough simulated seconds for the effect it checks, and each waiting loop is
 * capped by a step count. The last two tests reset the engine and work on path nodes and percent
 * rolls with no scene.
 */
using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// Combat in an area, through the HUD's action button: the player's chained attacks and the critical button, the
/// enemy's AI fighting back, an enemy's death (experience, codex, loot bag, EventDeath) and the player's death.
/// </summary>
public class CombatTests
{
    // The HUD's action button and critical (chain 3) button, in GUI coordinates, where Scenes places them
    const float ActionX = 921.6f, ActionY = 652.8f;
    const float CriticalX = 798.7f, CriticalY = 691.2f;

    // One of the guards of AR1805 (cv_1805_guards counts their deaths): a hostile swordsman a step in front of the
    // party's waypoint, facing it, with its model, shaders, a potion to loot and a combat AI
    static void Guard()
    {
        // Every component the guard needs is added in this one call; cv_1805_guards is the script
        // whose count the first test reads back as the SQ004_BALTHALUS SpawnCounter flag.
        GameObject go = Scenes.Object("Guard", null, typeof(Enemy), typeof(ShaderManager), typeof(ShaderSetDiffuse),
            typeof(Inventory), typeof(AI_UseInventoryItems), typeof(cv_1805_guards));
        Scenes.Object("Model", go.transform, typeof(Animation), typeof(MeshRenderer));
        // At z 1.5, turned 180 degrees about y, the guard stands in front of the origin and faces
        // back toward it.
        go.transform.position = new Vector3(0f, 0f, 1.5f);
        go.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        ((CharacterController)go.GetComponent(typeof(CharacterController))).center = new Vector3(0f, 1f, 0f);
        ((ShaderManager)go.GetComponent(typeof(ShaderManager))).shaders = (ShaderSet)go.GetComponent(typeof(ShaderSetDiffuse));
        ((Inventory)go.GetComponent(typeof(Inventory))).AddInventoryItem("it_po_antidote");
        Enemy guard = (Enemy)go.GetComponent(typeof(Enemy));
        guard.guid = "GUARD_1";
        guard.DisplayName = "Guard";
        guard.xp = 50;
        guard.codexEntry = "Groups|Bellissaries";
        guard.corpseType = CorpseType.Actual;
        // With 12 points and damage rating 1, the rank 0 sword can finish the guard within the
        // first test's 40 taps. The other tests raise one of these numbers where they need a
        // longer fight.
        guard.maximumHealthPoints = 12;
        guard.damageRating = 1;
        // The weapon comes from the Items/it_wp_longsword prefab under Resources, the same item
        // name the player equips in StartFight.
        guard.weaponBlueprint = (InventoryItemWeapon)((GameObject)Resources.Load("Items/it_wp_longsword", typeof(GameObject))).GetComponent(typeof(InventoryItemWeapon));
        Scenes.Fill(go);
    }

    // A new game with a long sword in the arena, whose scene holds a guard (when asked for)
    static Enemy StartFight(int swordRank, bool withGuard = true)
    {
        // A fixed seed makes every random roll repeat from run to run, so the ranged asserts on
        // damage, coins and healing stay reproducible.
        Random.seed = 17;
        // Passing null instead of Guard builds the arena with no enemy, as the healing test does.
        StartScene("arena", withGuard ? Guard : (System.Action)null);
        Player.Model.gameObject.AddComponent(typeof(Animation));   // what the body model's art holds
        // The character is created first, then the skill is learned and the sword equipped, all
        // before Enter, so the party arrives already armed.
        Player.Character.Create(GenderType.Male);
        Player.Character.ActionLearnSkill(SkillType.Sword, swordRank);
        Player.Inventory.AddInventoryItem("it_wp_longsword");
        Player.Inventory.GetInventoryItem("it_wp_longsword").Equip();
        Enter("arena");
        // FindObjectOfType returns null when the arena was built without a guard.
        return (Enemy)Object.FindObjectOfType(typeof(Enemy));
    }

    [Fact]
    public void PlayerKillsAGuardWithTheActionButtonForExperienceCodexLootAndItsDeathEvent()
    {
        Enemy guard = StartFight(0);
        // The player is in combat and targeted by the guard as soon as the party enters, before
        // any tap.
        Assert.True(Player.Character.Combat);
        Assert.Same(Player.Character, guard.Target);

        // a tap on the action button attacks the nearest enemy in front
        for (int i = 0; i < 40 && guard.Alive; i++)
        {
            // At most 40 taps, each followed by 0.3 simulated seconds, which is up to 12 seconds
            // of fighting. The loop stops as soon as the guard is dead.
            EngineHost.Tap(ActionX, ActionY);
            EngineHost.Run(0.3f);
        }
        Assert.False(guard.Alive);
        Assert.Equal(60, Player.Character.GetXP());   // 50 for the guard, 10 for its codex entry
        // The unread count is kept per codex group, the part of codexEntry before the bar, here
        // Groups.
        Assert.Equal(1, CodexEngine.GetUnreadCount("Groups"));
        Assert.Equal(1, PlotTable.GetPlotFlag("SQ004_BALTHALUS", "SpawnCounter"));

        // the body fades away and leaves its loot in a bag; the fight is over
        EngineHost.Run(6f);
        // Unity's overloaded == reports a destroyed object as null, so this checks that the corpse
        // was removed within the six seconds.
        Assert.True(guard == null);
        LootDrop bag = (LootDrop)Object.FindObjectOfType(typeof(LootDrop));
        Assert.Equal("it_po_antidote", bag.Inventory.GetInventoryItem(0).name);
        // With the only enemy gone, the player leaves combat with no further input.
        Assert.False(Player.Character.Combat);
    }

    [Fact]
    public void AStunnedGuardStaysStillUntilTheStunWearsOff()
    {
        Enemy guard = StartFight(0);
        // The stun is checked at 4 seconds and again at 6 seconds, one check on each side of its
        // end.
        guard.ApplyEffect(new EffectStun(5));
        EngineHost.Run(4f);
        Assert.True(guard.Animations.Busy);
        EngineHost.Run(2f);
        Assert.False(guard.GetHasEffect(EffectType.Stun));
        Assert.False(guard.Animations.Busy);
    }

    [Fact]
    public void GuardAttacksThePlayerUntilTheDeathScreen()
    {
        Enemy guard = StartFight(0);
        // Damage rating 4 instead of 1 shortens the fight; the player never taps and is left to
        // the guard's AI.
        guard.damageRating = 4;
        Assert.Same(Player.Character, guard.Target);

        // At most 30 one-second steps; the loop stops at the player's death.
        for (int i = 0; i < 30 && Player.Character.Alive; i++)
        {
            EngineHost.Run(1f);
        }
        Assert.False(Player.Character.Alive);
        // Eight more seconds let the death screen come up before the screen text is read.
        EngineHost.Run(8f);
        Assert.Contains("You Have Fallen\n[1: Exit to Menu]", EngineHost.PrintScreen());
    }

    [Fact]
    public void ThirdChainedHitOffersTheCriticalButtonWhoseTapStrikesCritically()
    {
        Enemy guard = StartFight(3);
        // 1000 points keep the guard alive through up to 200 taps, so its death never cuts the
        // chain short.
        guard.maximumHealthPoints = 1000;
        guard.ApplyHealth(1000);
        guard.attackMissChance = 100;

        // keep tapping: each hit of a chain (the third with luck) carries on into the next
        for (int i = 0; i < 200 && !Player.HUD.attackButton.gameObject.activeInHierarchy; i++)
        {
            // Each tap is followed by 0.2 seconds, up to 200 times, or 40 simulated seconds. The
            // loop ends once attackButton is shown, and the assert after it checks that the
            // chain-3 icon is up as well.
            EngineHost.Tap(ActionX, ActionY);
            EngineHost.Run(0.2f);
        }
        Assert.True(Player.HUD.chainAttack3Icon.gameObject.activeInHierarchy);
        EngineHost.Tap(CriticalX, CriticalY);
        for (int i = 0; i < 90 && Time.timeScale == 1f; i++)
        {
            // Frames are stepped one at a time, at most 90, until timeScale leaves 1. The health
            // read below is therefore taken after bullet time begins.
            EngineHost.Frame();
        }
        Assert.Equal(0.3f, Time.timeScale);   // the critical strike plays in bullet time
        int before = guard.GetHealthPoints();
        EngineHost.Run(4f);
        Assert.InRange(before - guard.GetHealthPoints(), 2 * 5, 2 * 7);   // twice a blow of 5 to 7
        // After 4 seconds the time scale is back at 1 and attackButton is hidden again.
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Player.HUD.attackButton.gameObject.activeInHierarchy);
    }

    [Fact]
    public void HoldingTheActionButtonDefendsAgainstBlowsAndAMightyBlowStrikesHard()
    {
        Enemy guard = StartFight(0);
        guard.attackMissChance = 100;
        Player player = Player.Character;
        AttackInfoType blow = new AttackInfoType();
        // The player is in attack mode, so this blow is a hit; the same roll in defend mode below
        // is a block, which shows the mode alone changes the result.
        Assert.Equal(AttackResultType.Hit, Rules.RollAttack(guard, blow, player));

        // holding the action button defends: a held weapon parries; letting go attacks again
        Assert.True(player.ActionDefend(true));
        Assert.Equal(CombatModeType.Defend, player.CombatMode);
        Assert.Equal(AttackResultType.Block, Rules.RollAttack(guard, blow, player));
        // ActionDefend returns true for the release as well as for the press.
        Assert.True(player.ActionDefend(false));
        Assert.Equal(CombatModeType.Attack, player.CombatMode);

        // With health refilled to 100, the mighty blow's whole damage shows as 100 minus what is
        // left.
        guard.maximumHealthPoints = 100;
        guard.ApplyHealth(100);
        // The attack object is parented under the player's Attacks transform before its component
        // is handed to ActionSpecialAttack.
        GameObject attack = Scenes.Object("Mighty Blow", player.transform.Find("Attacks"), typeof(AttackMightyBlow));
        Assert.True(player.ActionSpecialAttack((Attack)attack.GetComponent(typeof(AttackMightyBlow))));
        EngineHost.Run(2f);
        Assert.InRange(100 - guard.GetHealthPoints(), 3 * 2, 3 * 4);   // the blow's damage three times over
    }

    [Fact]
    public void HealingSpellCostsManaAndHealthRegeneratesUpToTheMaximumWithItsAdjustment()
    {
        // No guard this time, so the player is out of combat and regenerates.
        StartFight(0, false);
        Player player = Player.Character;
        Spell spell = (Spell)player.transform.Find("Spells/SpellHeal").GetComponent(typeof(SpellHeal));
        player.ApplyHealthAdjustment(5);
        Assert.Equal(25, player.GetMaxHealthPoints());
        // The asserts pin both numbers: the maximum is 25, and 8 points remain after this 12-point
        // slash from a null source.
        player.ApplyDamage(null, Damage.Array(DamageType.Slashing, 12), DeathType.Normal);
        Assert.Equal(8, player.GetHealthPoints());

        int mana = player.GetManaPoints();
        // The heal takes health from 8 to 23 or 24 and costs 7 to 9 mana, the two ranges asserted
        // after 1.5 seconds.
        Assert.True(player.ActionCastSpell(spell));
        EngineHost.Run(1.5f);
        Assert.InRange(player.GetHealthPoints(), 23, 24);
        Assert.InRange(player.GetManaPoints(), mana - 9, mana - 7);

        // out of combat health comes back a point a second, no further than the maximum
        EngineHost.Run(10f);
        // From 23 or 24, a point a second refills the rest within two seconds; the remaining
        // seconds show that health stops at 25.
        Assert.Equal(25, player.GetHealthPoints());
        Assert.Equal(player.GetMaxManaPoints(), player.GetManaPoints());

        // the cast is over: the player is free to cast again
        Assert.True(player.ActionCastSpell(spell));
    }

    [Fact]
    public void PoisonHurtsAGuardEveryFiveSecondsUntilItWearsOff()
    {
        Enemy guard = StartFight(0);
        guard.attackMissChance = 100;
        guard.ApplyEffect(new EffectPoison(10, 2));
        Assert.True(guard.GetHasEffect(EffectType.Poison));

        EngineHost.Run(3f);
        // At 3 seconds the guard still has all 12 points, so no poison damage has landed yet.
        Assert.Equal(12, guard.GetHealthPoints());
        EngineHost.Run(8f);
        // The range lets the guard lose 4 to 8 points by 11 seconds, and by then the effect is
        // gone.
        Assert.InRange(guard.GetHealthPoints(), 12 - 2 * 4, 12 - 2 * 2);
        Assert.False(guard.GetHasEffect(EffectType.Poison));
    }

    [Fact]
    public void PickpocketTakesAVictimsPocketMoneyOnlyOnce()
    {
        Enemy guard = StartFight(0);
        guard.attackMissChance = 100;
        guard.pocketMoney = PocketMoneyType.Poor;
        Player player = Player.Character;
        player.ActionLearnSkill(SkillType.Stealing, 3);
        GameObject skill = Scenes.Object("Steal", player.transform.Find("Skills"), typeof(SkillStealing));
        // One frame passes after the skill object is added, before the skill is used.
        EngineHost.Frame();

        // ActionUseSkill is a coroutine, so it is started on the player and given two seconds to
        // finish.
        player.StartCoroutine(player.ActionUseSkill((SkillActive)skill.GetComponent(typeof(SkillStealing))));
        EngineHost.Run(2f);
        int coins = player.Coins;
        Assert.InRange(coins, 1, 9);
        // The victim's purse is empty now, so the second try has nothing to take and the coin
        // count stays the same.
        Assert.Equal(0, guard.PocketMoney);

        player.StartCoroutine(player.ActionUseSkill((SkillActive)skill.GetComponent(typeof(SkillStealing))));
        EngineHost.Run(2f);
        Assert.Equal(coins, player.Coins);
    }

    [Fact]
    public void AFireEnchantmentAddsItsOwnDamageOnlyWhileTheSwordHoldsIt()
    {
        Enemy guard = StartFight(0);
        InventoryItemWeapon sword = Player.Character.Weapon;
        // Adding the property component to the sword's object is enough for GetDamage to return a
        // fire entry in the second slot.
        Component fire = sword.gameObject.AddComponent(typeof(InventoryItemPropertyDamage));
        Damage[] damage = sword.GetDamage(Player.Character, guard);
        Assert.Equal(DamageType.Slashing, damage[0].type);
        Assert.Equal(DamageType.Fire, damage[1].type);

        // DestroyImmediate removes the component at once, unlike Destroy, which waits until the
        // end of the frame, so the next GetDamage already sees it gone.
        Object.DestroyImmediate(fire);
        // The array still has a second slot, now of type None.
        Assert.Equal(DamageType.None, sword.GetDamage(Player.Character, guard)[1].type);
    }

    [Fact]
    public void PathStepsOfEqualCostAllStayOpenUntilEachIsSearched()
    {
        TestEngine.Reset();
        AStarNode start = new AStarNode(null, Vector3.zero, Vector3.zero, Vector2.zero, 1f);
        System.Collections.SortedList open = new System.Collections.SortedList();
        // Four neighbours of start, one unit step in each direction, all with cost 1.
        AStarNode[] steps = {
            new AStarNode(start, Vector3.forward, Vector3.zero, Vector2.up, 1f),
            new AStarNode(start, Vector3.back, Vector3.zero, -Vector2.up, 1f),
            new AStarNode(start, Vector3.left, Vector3.zero, -Vector2.right, 1f),
            new AStarNode(start, Vector3.right, Vector3.zero, Vector2.right, 1f) };
        foreach (AStarNode step in steps)
        {
            // SortedList.Add throws on a key that compares equal to one it already holds, so four
            // successful adds mean no two of these equal-cost nodes compare as equal.
            open.Add(step, null);
        }
        Assert.Equal(4, open.Count);
        foreach (AStarNode step in steps)
        {
            // Remove finds each node through the same comparison; the empty list afterwards shows
            // each node was matched only by itself.
            open.Remove(step);
        }
        Assert.Empty(open);
    }

    [Fact]
    public void AFriendsWoundsStayWithItWhenThePartyLeavesTheAreaAndComesBack()
    {
        StartScene("arena", delegate
        {
            GameObject go = Scenes.Object("Militia", null, typeof(Friend));
            Scenes.Object("Model", go.transform, typeof(Animation), typeof(MeshRenderer));
            Friend friend = (Friend)go.GetComponent(typeof(Friend));
            friend.guid = "FRIEND_1";
            friend.maximumHealthPoints = 20;
            Scenes.Fill(go);
        });
        Player.Character.Create(GenderType.Male);
        Enter("arena");
        ((Friend)Object.FindObjectOfType(typeof(Friend))).ApplyHealth(-5);

        // Loading the arena again must leave the friend at 15 of its 20 points, the 5 taken before
        // leaving.
        Level.Load("arena", "WP_ARENA_FROM_MAP", false);
        EngineHost.Run(4f);
        Assert.Equal(15, ((Friend)Object.FindObjectOfType(typeof(Friend))).GetHealthPoints());
    }

    [Fact]
    public void PercentRollsNeverPassAtZeroAndAlwaysPassAtAHundred()
    {
        TestEngine.Reset();
        // With a fixed seed and 500 rounds, rolls at 0 and 100 percent are checked against many
        // different random values.
        Random.seed = 17;
        Conversation conversation = (Conversation)new GameObject("Talk").AddComponent(typeof(Conversation));
        for (int i = 0; i < 500; i++)
        {
            Assert.False(Rules.d100(0));
            Assert.True(Rules.d100(100));
            // A CNC_Random chance of 0 must leave the conversation's condition false in every
            // round.
            conversation.CNC_Random("0");
            Assert.False(conversation.GetConditionResult());
        }
    }
}
