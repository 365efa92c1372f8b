using UnityEngine;
using System.Xml.Serialization;

#pragma warning disable 414 // substitute with private when used
public class rv_1700_events : EventScript
{
  public override bool EventEnter()
  {
    CodexEngine.AddCodexEntry("Locations", "DiamondQuarter");

    // open the exit after the fountain
    if (PlotTable.GetPlotFlag("MQ302_FOUNTAIN", "Exit") != 0)
    {
      Script.SetActive("Exit - 2701", true);
    }

    // handle the forging event
    if (PlotTable.GetPlotFlag("SQ014_NEVOUR", "Forging") != 0)
    {
      // Forging is cleared after ForgingComplete is set, so this runs on one entry only.
      PlotTable.SetPlotFlag("SQ014_NEVOUR", "ForgingComplete", 1);
      PlotTable.SetPlotFlag("SQ014_NEVOUR", "Forging", 0);
      PlotTable.SetBeacon("Nevour", 1);
    }

    // remove the gambler if the player doesn't have the dice or they were taken already
    if (!Player.Inventory.ContainsItem("it_ex_dice") ||
        PlotTable.GetPlotFlag("SQ019_TARRAN", "FoundGem") != 0)
    {
      Script.DestroyObject("Gambler 1700");
    }

    // the clue only stays while it is the current one
    if (PlotTable.GetPlotFlag("SQ021_CLUES", "Three") != 1 ||
        PlotTable.GetPlotFlag("SQ021_CLUES", "Four") == 1)
    {
      Script.DestroyObject("Clue - Fountain");
    }
    
    return true;
  }
}
