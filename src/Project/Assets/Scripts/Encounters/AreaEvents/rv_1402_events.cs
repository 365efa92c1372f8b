/*
 * On entry, puts the naked Hafa and Ibzu into their sleep animation while MQ102 Sleeping is set,
 * then destroys both once chapter one has ended.
 */
using UnityEngine;
using System.Xml.Serialization;

#pragma warning disable 414 // substitute with private when used
public class rv_1402_events : EventScript
{
  public override bool EventEnter()
  {
    // naked dudes gracefully get to sleep
    if (PlotTable.GetPlotFlag("MQ102_UNIFORMS", "Sleeping") != 0)
    {
      Character hafa = Script.GetCharacter("Hafa, Naked");
      // Each character is looked up on its own and skipped if absent, so one missing does not stop
      // the other.
      if (hafa != null) 
      {
        hafa.Animations.PlaySleep();
      }
      
      Character ibzu = Script.GetCharacter("Ibzu, Naked");
      if (ibzu != null) 
      {
        ibzu.Animations.PlaySleep();
      }
    }
    
    // remove naked dudes from before the Missionary event
    if (PlotTable.GetPlotFlag("MQ000_CHAPTER1", "End") != 0)
    {
      Script.DestroyObject("Hafa, Naked");
      Script.DestroyObject("Ibzu, Naked");
    }

    return true;
  }
}
