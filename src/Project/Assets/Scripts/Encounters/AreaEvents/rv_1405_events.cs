using UnityEngine;
using System.Xml.Serialization;

#pragma warning disable 414 // substitute with private when used
public class rv_1405_events : EventScript
{
  public override bool EventEnter()
  {
    // the player might have lost track of time while Jamiya was bleeding
    if (PlotTable.GetPlotFlag("MQ102_SIBANA", "Traps") != 0)
    {
      // Traps is left set here. AR1404's entry clears it and spawns Sibana there.
      Player.HUD.BlankScreen(true);
      Player.Character.ActionTeleport("AR1404", "WP_1404_AFTER_TRAPS");
      return false;
    }

    if (PlotTable.GetPlotFlag("MQ102_SIBANA", "Talked") == 0 ||
      PlotTable.GetPlotFlag("MQ301_KARANAK", "Deal") != 0)
    {
      Script.DestroyObject("Sibana");
    }

    // if she's free, she's as good as dead to Sibana
    if (PlotTable.GetPlotFlag("MQ102_JAMIYA", "Seeking") != 0)
    {
      Script.DestroyObject("Sibana");
    }

    // if Sibana isn't following, the enemies turn hostile
    if (PlotTable.GetPlotFlag("MQ102_SIBANA", "Follow") == 0)
    {
      // When both conditions hold, GoHostile runs twice. The second call only repeats the same
      // assignments.
      GoHostile();
    }

    if (PlotTable.GetPlotFlag("MQ102_JAMIYA", "Seeking") != 0)
    {
      GoHostile();
    }
    
    return true;
  }

  /// <summary>
  /// Marks every Enemy found in the scene as hostile, skipping null entries.
  /// </summary>
  void GoHostile()
  {
    Enemy[] enemies = FindObjectsOfType(typeof(Enemy)) as Enemy[];
    if (enemies != null)
    {
      for (int ix = 0; ix < enemies.Length; ++ix)
      {
        if (enemies[ix] != null)
        {
          enemies[ix].Hostile = true;
        }
      }
    }
  }
}
