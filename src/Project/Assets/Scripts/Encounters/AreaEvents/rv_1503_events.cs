/*
 * Removes Purcell from this area once MQ102_PURCELL Free is set.
 */
using UnityEngine;
using System.Xml.Serialization;

#pragma warning disable 414 // substitute with private when used
public class rv_1503_events : EventScript
{
  public override bool EventEnter()
  {
    if (PlotTable.GetPlotFlag( "MQ102_PURCELL", "Free") != 0)
    {
      Script.DestroyObject("Purcell");
    }
    return true;
  }
}
