/*
 * On entry, reveals two map pins, spawns ten rats one time after chapter one, and removes Sibana
 * and the Bloody Sheath fighters once any of four flags is set. Then the trap aftermath is checked
 * before the Jamiya rescue; each returns false only when its Sibana object is created, otherwise
 * entry falls through to the corpse check. CreateJamiyaCorpse shows the same corpse object from
 * outside this handler.
 */
using UnityEngine;
using System.Xml.Serialization;

#pragma warning disable 414 // substitute with private when used
public class rv_1404_events : EventScript
{
  public GameObject sibanaBlueprint;
  public GameObject jamiyaBlueprint;
  public GameObject jamiyaCorpse;
  public GameObject ratBlueprint;

  public override bool EventEnter()
  {
    Script.ShowMapPin("MP_1403_AR1404", true);
    Script.ShowMapPin("MP_1501_AR1404", true);

    if (PlotTable.GetPlotFlag("MQ000_CHAPTER1", "End") != 0 &&
      PlotTable.GetPlotFlag("SQ016_GARZA", "Rats1404") == 0)
    {
      // Set before spawning, so rats 1 to 10 appear at WP_1404_RAT1 to WP_1404_RAT10 only on the
      // first qualifying entry.
      PlotTable.SetPlotFlag("SQ016_GARZA", "Rats1404", 1);
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat1", "WP_1404_RAT1");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat2", "WP_1404_RAT2");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat3", "WP_1404_RAT3");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat4", "WP_1404_RAT4");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat5", "WP_1404_RAT5");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat6", "WP_1404_RAT6");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat7", "WP_1404_RAT7");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat8", "WP_1404_RAT8");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat9", "WP_1404_RAT9");
      Script.CreateObject(ratBlueprint, ratBlueprint.name, "c_rat10", "WP_1404_RAT10");
    }

    if (PlotTable.GetPlotFlag("MQ102_UNIFORMS", "Upstairs") != 0 ||
      PlotTable.GetPlotFlag("MQ102_UNIFORMS", "Fight") != 0 ||
      PlotTable.GetPlotFlag("MQ102_SIBANA", "Talked") != 0 ||
      PlotTable.GetPlotFlag("MQ301_KARANAK", "Deal") != 0)
    {
      Script.DestroyObject("Sibana");
      Script.DestroyObjectAll("Bloody Sheath");
      Script.DestroyObjectAll("Bloody Sheath Archer");
    }

    if (PlotTable.GetPlotFlag("MQ102_SIBANA", "Traps") != 0)
    {
      // Clearing Traps first makes this aftermath conversation a one-time event; the flag stays
      // cleared even if the Sibana object is not created.
      PlotTable.SetPlotFlag("MQ102_SIBANA", "Traps", 0);
      GameObject go = Script.CreateObject(sibanaBlueprint, "WP_1404_SIBANA_AFTER_TRAPS");
      if (go != null)
      {
        Player.Character.StartConversation(go, null, true);
        return false;
      }
    }

    // Needs Jamiya seeking and free, not dead, and no Karanak deal; the party is moved to fixed
    // waypoints before Jamiya and Sibana are created and the talk starts.
    if ((PlotTable.GetPlotFlag("MQ102_JAMIYA", "Seeking") != 0) &&
        (PlotTable.GetPlotFlag("MQ102_JAMIYA", "Free") != 0) &&
        (PlotTable.GetPlotFlag("MQ102_JAMIYA", "Dead") == 0) &&
        (PlotTable.GetPlotFlag("MQ301_KARANAK", "Deal") == 0))
    {
      // jump everyone
      Script.JumpToWaypoint("Player", "WP_1404_JAMIYA_PLAYER");
      // Companion and pet are moved by their object names, and only when present.
      if (Party.Companion != null)
      {
        Script.JumpToWaypoint(Party.Companion.name, "WP_1404_JAMIYA_COMPANION");
      }
      if (Party.Pet != null)
      {
        Script.JumpToWaypoint(Party.Pet.name, "WP_1404_JAMIYA_PET");
      }
      Script.CreateObject(jamiyaBlueprint, "WP_1404_JAMIYA");
      GameObject go = Script.CreateObject(sibanaBlueprint, "WP_1404_JAMIYA_SIBANA");
      if (go != null)
      {
        Player.Character.StartConversation(go, null, true);
        return false;
      }
    }
    
    // Dead must equal 1 exactly for the corpse to be shown.
    if (PlotTable.GetPlotFlag("MQ102_JAMIYA", "Dead") == 1)
    {
      jamiyaCorpse.SetActive(true);
    }
    
    return true;
  }

  /// <summary>
  /// Public, so the corpse can be shown from elsewhere without running EventEnter.
  /// </summary>
  public void CreateJamiyaCorpse()
  {
    jamiyaCorpse.SetActive(true);
  }
}
