/*
 * When the area is entered, this destroys four named objects if the plague plot flag holds any
 * nonzero value, then returns true in either case.
 */
using UnityEngine;
using System.Xml.Serialization;

#pragma warning disable 414 // substitute with private when used
public class rv_1709_events : EventScript
{
  public override bool EventEnter()
  {
    // remove the Mashhadi family after the plague event
    if (PlotTable.GetPlotFlag("MQ000_PLAGUE", "Cured") != 0)
    {
      Script.DestroyObject("Jidash");
      Script.DestroyObject("Lumu");
      Script.DestroyObject("Sanjar");
      Script.DestroyObject("Adileh");
    }

    return true;
  }
}
