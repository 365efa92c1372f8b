/*
 * Removes this area's gambler when the player lacks the dice or SQ019 FoundChain is set, and
 * removes Hafa and Ibzu once chapter one has ended.
 */
using UnityEngine;
using System.Xml.Serialization;

#pragma warning disable 414 // substitute with private when used
public class rv_1401_events : EventScript
{
  public override bool EventEnter()
  {
    if (!Player.Inventory.ContainsItem("it_ex_dice") ||
        PlotTable.GetPlotFlag("SQ019_TARRAN", "FoundChain") != 0)
    {
      Script.DestroyObject("Gambler 1401");
    }

    // remove Hafa & Ibzu from Outdoors after Green
    if (PlotTable.GetPlotFlag("MQ000_CHAPTER1", "End") != 0)
    {
      Script.DestroyObject("Hafa");
      Script.DestroyObject("Ibzu");
    }
    
    return true;
  }
}
