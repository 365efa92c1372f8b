using UnityEngine;
using System.Xml.Serialization;

#pragma warning disable 414 // substitute with private when used
public class rv_1706_events : EventScript
{
  public override bool EventEnter()
  {
    // if the player has talked to Sharina but not attacked her, start the scene
    if (PlotTable.GetPlotFlag("NPC_SHARINA", "Attacked") == 0 &&
      PlotTable.GetPlotFlag("NPC_SHARINA", "Talked") == 1)
    {
      // jump everyone
      if (Party.Companion != null)
      {
        Script.JumpToWaypoint(Party.Companion.name, "WP_1706_CUT1_COMPANION");
      }
      if (Party.Pet != null)
      {
        Script.JumpToWaypoint(Party.Pet.name, "WP_1706_CUT1_PET");
      }
      Script.JumpToWaypoint("Player", "WP_1706_CUT1_PLAYER");
      Script.StartConversation("Sharina");
      
      return true;
    }

    return true;
  }
}
