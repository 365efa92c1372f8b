/*
 * Until the pirate deal or fight has happened, each entry moves the party to cutscene waypoints,
 * starts the Pirate Captain conversation with a fade and returns false.
 */
using UnityEngine;
using System.Xml.Serialization;

#pragma warning disable 414 // substitute with private when used
public class rv_1409_events : EventScript
{
  public override bool EventEnter()
  {
    // if they haven't past the first checkpoint, carry on
    if (PlotTable.GetPlotFlag("SQ001_PIRATE", "Deal") == 0 &&
      PlotTable.GetPlotFlag("SQ001_PIRATE", "Fight") == 0)
    {
      // jump everyone
      if (Party.Companion != null)
      {
        // Nothing here sets Deal or Fight, so this runs on every entry while both are 0.
        Script.JumpToWaypoint(Party.Companion.name, "WP_1409_CUT1_COMPANION");
      }
      if (Party.Pet != null)
      {
        Script.JumpToWaypoint(Party.Pet.name, "WP_1409_CUT1_PET");
      }
      Script.JumpToWaypoint("Player", "WP_1409_CUT1_PLAYER");
      Script.StartConversationFade("Pirate Captain");
      return false;
    }

    return true;
  }
}
