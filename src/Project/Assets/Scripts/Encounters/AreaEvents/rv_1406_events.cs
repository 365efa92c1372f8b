/*
 * Adds the sewers codex entry on every entry and, after chapter one, spawns eight rats one time.
 */
using UnityEngine;
using System.Xml.Serialization;

#pragma warning disable 414 // substitute with private when used
public class rv_1406_events : EventScript
{
  public GameObject ratBlueprint;

  public override bool EventEnter()
  {
    CodexEngine.AddCodexEntry("Locations", "TheSewers");
    
    if (PlotTable.GetPlotFlag("MQ000_CHAPTER1", "End") != 0 &&
      PlotTable.GetPlotFlag("SQ016_GARZA", "Rats1406") == 0)
    {
      // Rats1406 is raised before the spawn calls, so re-entering skips them; rat n is named
      // c_ratn and placed at WP_1406_RATn for n from 1 to 8.
      PlotTable.SetPlotFlag("SQ016_GARZA", "Rats1406", 1);
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat1", "WP_1406_RAT1");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat2", "WP_1406_RAT2");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat3", "WP_1406_RAT3");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat4", "WP_1406_RAT4");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat5", "WP_1406_RAT5");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat6", "WP_1406_RAT6");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat7", "WP_1406_RAT7");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat8", "WP_1406_RAT8");
    }
    
    return true;
  }
}
