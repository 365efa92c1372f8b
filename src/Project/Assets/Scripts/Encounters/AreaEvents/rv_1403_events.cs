/*
 * On entering the sewers, records the visit and codex entry, activates Dara's chest once her quest
 * is completed, spawns thirteen rats one time after chapter one, and removes Garaz while SQ020 is
 * not accepted.
 */
using UnityEngine;
using System.Xml.Serialization;

#pragma warning disable 414 // substitute with private when used
public class rv_1403_events : EventScript
{
  public GameObject ratBlueprint;

  public override bool EventEnter()
  {
    PlotTable.SetPlotFlag("SQ001_SEWERS", "Entered", 1);
    CodexEngine.AddCodexEntry("Locations", "TheSewers");

    // Dara is found
    if (PlotTable.GetPlotFlag("SQ001_DARA", "Completed") == 1)
    {
      // Completed must equal 1 exactly for the chest to be activated.
      Script.SetActive("Chest - Dara", true);
    }
    
    if (PlotTable.GetPlotFlag("MQ000_CHAPTER1", "End") != 0 &&
      PlotTable.GetPlotFlag("SQ016_GARZA", "Rats1403") == 0)
    {
      // Rats1403 is set before the thirteen spawn calls, so they happen on the first qualifying
      // entry only; rat n is named c_ratn and placed at WP_1403_RATn.
      PlotTable.SetPlotFlag("SQ016_GARZA", "Rats1403", 1);
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat1", "WP_1403_RAT1");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat2", "WP_1403_RAT2");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat3", "WP_1403_RAT3");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat4", "WP_1403_RAT4");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat5", "WP_1403_RAT5");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat6", "WP_1403_RAT6");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat7", "WP_1403_RAT7");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat8", "WP_1403_RAT8");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat9", "WP_1403_RAT9");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat10", "WP_1403_RAT10");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat11", "WP_1403_RAT11");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat12", "WP_1403_RAT12");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat13", "WP_1403_RAT13");
    }
    
    // remove Garaz if SQ020 is not accepted
    if (PlotTable.GetPlotFlag("SQ020_BOOK", "Accepted") == 0)
    {
      // Garaz is found by name and removed with Unity's Destroy on the returned object.
      GameObject garaz = Script.GetObject("Garaz");
      Destroy(garaz);
    }

    return true;
  }
}
