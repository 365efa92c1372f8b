using UnityEngine;
using System.Xml.Serialization;

#pragma warning disable 414 // substitute with private when used
public class rv_1600_events : EventScript
{
  public GameObject jardwimBlueprint;

  public override bool EventEnter()
  {
    CodexEngine.AddCodexEntry("Locations", "GrandMarket");

    // make the pins & beacons available after Ch.2
    if (PlotTable.GetPlotFlag("MQ000_CHAPTER2", "End") > 0)
    {
      Script.ShowMapPin("MP_1600_SHOUKA", true);
      Script.ShowBeacon("Shouka", true);
    }

    // create Smuggler after door in Oblong is open
    if (PlotTable.GetPlotFlag("MQ000_CHAPTER2", "End") != 0 &&
      PlotTable.GetPlotFlag("SQ017_JARDWIM", "Accepted") == 0)
    {
      Script.CreateObject(jardwimBlueprint, "WP_1600_JARDWIM");
    }

    // start komala's quest
    if (PlotTable.GetPlotFlag("MQ000_CHAPTER2", "End") != 0 &&
      PlotTable.GetPlotFlag("SQ008_KOMALA", "Accepted") == 0)
    {
      Script.ShowBeacon("Komala", true);
    }

    // SQ010 unlocked
    if (PlotTable.GetPlotFlag("MQ000_CHAPTER1", "End") == 1 &&
      PlotTable.GetPlotFlag("SQ009_FESTUM", "Completed") == 1 &&
      PlotTable.GetPlotFlag("SQ010_FESTUM", "Accepted") == 0)
    {
      Script.ShowBeacon("Festum", true);
    }

    // SQ011 unlocked
    if (PlotTable.GetPlotFlag("MQ000_CHAPTER2", "End") == 1 &&
      PlotTable.GetPlotFlag("SQ010_FESTUM", "Completed") == 1 &&
      PlotTable.GetPlotFlag("SQ011_FESTUM", "Accepted") == 0)
    {
      Script.ShowBeacon("Festum", true);
    }

    // remove craps guy if the player doesn't have the dice
    if (!Player.Inventory.ContainsItem("it_ex_dice"))
    {
      Script.DestroyObject("Gambler 1600");
    }

    if (PlotTable.GetPlotFlag("NPC_TRYSTAN", "Song") == 0)
    {
      Script.DestroyObject("Trystan");
    }

    // handle the Shouka scene now
    if (PlotTable.GetPlotFlag("MQ000_CHAPTER2", "End") > 0 &&
      PlotTable.GetPlotFlag("NPC_SHOUKA", "Cutscene") == 0)
    {
      // The Cutscene flag is set before playing, so the Shouka scene runs once. Returning false
      // holds back the rest of entry.
      PlotTable.SetPlotFlag("NPC_SHOUKA", "Cutscene", 1);
      Script.CutscenePlay("Cutscene - Shouka");
      // wait for the process to end
      return false;
    }

    return true;
  }
}
