using System;
using System.IO;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>
/// Combat in an area: the player fights an enemy through the HUD's action button, the enemy's AI fights back, and
/// death on either side has its consequences.
/// </summary>
public class CombatTests
{
    readonly ITestOutputHelper output;
    public CombatTests(ITestOutputHelper output) { this.output = output; }

    // The HUD's action button and critical (chain 3) button, in GUI coordinates (as Scenes places them)
    const float ActionX = 921.6f, ActionY = 652.8f;
    const float CriticalX = 798.7f, CriticalY = 691.2f;

    // One of the guards of AR1805 (cv_1805_guards counts their deaths): a hostile swordsman with its model, shaders,
    // a potion to loot, and a combat AI
    static void Guard(Vector3 position)
    {
        GameObject go = Scenes.Object("Guard", null, typeof(Enemy), typeof(ShaderManager), typeof(ShaderSetDiffuse),
            typeof(Inventory), typeof(AI_UseInventoryItems), typeof(cv_1805_guards));
        Scenes.Object("Model", go.transform, typeof(Animation), typeof(MeshRenderer));
        go.transform.position = position;
        go.transform.rotation = Quaternion.Euler(0, 180, 0);
        ((CharacterController)go.GetComponent(typeof(CharacterController))).center = new Vector3(0, 1, 0);
        ((ShaderManager)go.GetComponent(typeof(ShaderManager))).shaders = (ShaderSet)go.GetComponent(typeof(ShaderSetDiffuse));
        Enemy guard = (Enemy)go.GetComponent(typeof(Enemy));
        guard.guid = "GUARD_1";
        guard.DisplayName = "Guard";
        guard.xp = 50;
        guard.codexEntry = "Groups|Bellissaries";
        guard.corpseType = CorpseType.Actual;
        guard.maximumHealthPoints = 12;
        guard.damageRating = 1;
        GameObject sword = (GameObject)Resources.Load("Items/it_wp_longsword", typeof(GameObject));
        guard.weaponBlueprint = (InventoryItemWeapon)sword.GetComponent(typeof(InventoryItemWeapon));
        ((Inventory)go.GetComponent(typeof(Inventory))).AddInventoryItem("it_po_antidote");
        Scenes.Fill(go);
    }

    // A new game with a long sword, in the arena whose scene also holds a guard a step in front of the player
    static Enemy StartFight()
    {
        TestEngine.Reset();
        UnityEngine.Random.seed = 17;
        Scenes.RegisterAll();
        EngineHost.RegisterScene("arena", delegate { Scenes.Area("arena"); Guard(new Vector3(0, 0, 1.5f)); });
        Application.LoadLevel(Constants.START_AREA_NAME);
        EngineHost.Frame();
        Player.Model.gameObject.AddComponent(typeof(Animation));   // what the body model's art holds
        Player.Character.Create(GenderType.Male);
        Player.Inventory.AddInventoryItem("it_wp_longsword");
        Player.Inventory.GetInventoryItem("it_wp_longsword").Equip();
        Game.Play("arena", "WP_ARENA_FROM_MAP");
        EngineHost.Run(3f);
        return (Enemy)GameObject.Find("/Guard").GetComponent(typeof(Enemy));
    }

    [Fact]
    public void PlayerKillsGuard()
    {
        StringWriter err = new StringWriter();
        Console.SetError(err);
        try
        {
            Enemy guard = StartFight();
            output.WriteLine("player " + Player.Character.transform.position + " hp " + Player.Character.GetHealthPoints() + " guard hp " + guard.GetHealthPoints() + " combat " + Player.Character.Combat);
            for (int i = 0; i < 40 && guard.Alive; i++)
            {
                EngineHost.Tap(ActionX, ActionY);
                EngineHost.Run(0.3f);
                output.WriteLine(Time.time + " player hp " + Player.Character.GetHealthPoints() + " guard hp " + guard.GetHealthPoints() + " crit " + Player.HUD.attackButton.gameObject.activeInHierarchy + " " + Player.Character.CombatMode);
                if (Player.HUD.attackButton.gameObject.activeInHierarchy) { EngineHost.Tap(CriticalX, CriticalY); EngineHost.Frame(); output.WriteLine("CRIT TAP"); }
            }
            EngineHost.Run(5f);
            output.WriteLine(EngineHost.PrintScreen());
            output.WriteLine("xp " + Player.Character.GetXP() + " counter " + PlotTable.GetPlotFlag("SQ004_BALTHALUS", "SpawnCounter"));
            foreach (LootDrop bag in UnityEngine.Object.FindObjectsOfType(typeof(LootDrop))) output.WriteLine("bag " + bag.Inventory.GetInventorySize());
        }
        finally
        {
            output.WriteLine(err.ToString());
            Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
        }
    }
}
