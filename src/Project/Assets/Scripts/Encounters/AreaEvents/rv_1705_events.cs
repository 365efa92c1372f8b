using UnityEngine;
using System.Xml.Serialization;

#pragma warning disable 414 // substitute with private when used
public class rv_1705_events : EventScript
{
  public override bool EventEnter()
  {
    // if you've warned them, but not attacked them
    if (PlotTable.GetPlotFlag("SQ008_PASHAMOOK", "Warned") != 0 &&
      PlotTable.GetPlotFlag("SQ008_PASHAMOOK", "Confronted") == 0)
    {
      // then start the cutscene when they see you, basically you get to explain
      // yourself, attack them, or shoot some ones leg & then talk
      PlotTable.SetPlotFlag("SQ008_PASHAMOOK", "Confronted", 1);
      Script.StartConversationFade("Pasha Mook Hireling");
      return false;
    }

    return true;
  }
}
