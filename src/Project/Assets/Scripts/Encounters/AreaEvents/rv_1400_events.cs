using UnityEngine;
using System.Xml.Serialization;

#pragma warning disable 414 // substitute with private when used
/// <summary>
/// Area 1400 entry hook for the warehouse district.
/// </summary>
public class rv_1400_events : EventScript
{
  public GameObject yazminBlueprint;
  public GameObject garzaBlueprint;

  public override bool EventEnter()
  {
    CodexEngine.AddCodexEntry("Locations", "WarehouseDistrict");

    if (PlotTable.GetPlotFlag("AREA_1403", "BackDoorUsed") != 0)
    {
      Script.SetLocked("Exit - 1403 back", false);
    }

    // handle missionary place
    if (PlotTable.GetPlotFlag("MQ000_CHAPTER1", "End") != 0 &&
      PlotTable.GetPlotFlag("SQ016_GARZA", "Spawned") == 0)
    {
      // Spawned is set before Garza is created, so he appears only once across all entries.
      PlotTable.SetPlotFlag("SQ016_GARZA", "Spawned", 1);
      Script.CreateObject(garzaBlueprint, "WP_1400_GARZA");
    }

    // the player is supposed to get dice at the Warehouse either by taking
    // them or Zarif steals them back if he already handled the tables
    if (!Player.Inventory.ContainsItem("it_ex_dice") ||
        PlotTable.GetPlotFlag("SQ019_TARRAN", "FoundFrags") != 0)
    {
      // The gambler stays only while the player holds the dice and the fragments have not been
      // found.
      Script.DestroyObject("Gambler 1400");
    }

    // Dara will not attack after 1409 quest
    if (PlotTable.GetPlotFlag("SQ001_DARA", "Accepted") != 0)
    {
      Script.SetActive("Exit - 1409", true);
    }
    
    // the courtyard is reachable after Shirin is accepted
    if (PlotTable.GetPlotFlag("SQ005_SHIRIN", "Accepted") != 0)
    {
      Script.SetActive("Exit - 1410", true);
    }
    
    // after reading the book and saying goodbye, Olam withdraws himself
    if (PlotTable.GetPlotFlag("MQ000_CHAPTER2", "End") != 0 &&
      PlotTable.GetPlotFlag("SQ005_OLAM", "Failed") == 0)
    {
      // if Olam hasn't been said goodbye
      if (PlotTable.GetPlotFlag("SQ005_OLAM", "Talked") != 0 &&
        PlotTable.GetPlotFlag("SQ005_OLAM", "Completed") == 0)
      {
        // quest has already failed
        PlotTable.SetPlotFlag("SQ005_OLAM", "Failed", 1);
        // add the failure journal entry
        JournalEngine.AddJournalEntry("SQ005", "ThePlagueRiotsFailed");
      }
      // if Olam hasn't been said goodbye, but quest is active (book not found)
      else if (PlotTable.GetPlotFlag("SQ005_OLAM", "Talked") == 0)
      {
        // mark quest as failed, but don't show journal update
        PlotTable.SetPlotFlag("SQ005_OLAM", "Failed", 1);
      }
    }

    // if Olam is failed, remove the SQ005 process exits and characters
    if (PlotTable.GetPlotFlag("SQ005_OLAM", "Failed") != 0)
    {
      // This comes after the Shirin check, so a failed Olam quest closes Exit 1410 even when
      // Shirin was accepted.
      Script.SetActive("Exit - 1410", false);
      Script.SetActive("Exit - 1411", false);

      Script.DestroyObject("Olam");
      Script.DestroyObject("Shirin");
    }

    // if we know about Shirin and she's not a grown up yet, change it now so
    // we don't have to talk to Yazmin's ghost
    if (PlotTable.GetPlotFlag("SQ005_SHIRIN", "Found") != 0 &&
      PlotTable.GetPlotFlag("SQ005_SHIRIN", "Completed") == 0)
    {
      // recreate the actual blueprint
      Script.CreateObject(yazminBlueprint, "WP_1400_SHIRIN_YAZMIN");
      // start the special conversation
      Script.StartConversationFade("Shirin");
      // the normal event handling should wait
      return false;
    }

    return true;
  }
}
