using UnityEngine;
using System.Xml.Serialization;

#pragma warning disable 414 // substitute with private when used
public class rv_1412_events : EventScript
{
  public override bool EventEnter()
  {
    // if Olam is exploded, disable going further to the Olam lair
    if (PlotTable.GetPlotFlag("SQ005_OLAM", "Exploded") != 0)
    {
      Script.SetActive("Exit - 1413", false);
    }
    else
    {
      // we also need to check for existance as the sewers branch differently based
      // on certain prior quest events
      GameObject blockade = GameObject.Find("/TSS_AR1412/AR1412/TL_SCH_SewerBlockade");
      if (blockade != null)
      {
        blockade.SetActive(false);
      }
    }

    Script.ShowMapPin("MP_1411_AR1412", true);

    return true;
  }
}
