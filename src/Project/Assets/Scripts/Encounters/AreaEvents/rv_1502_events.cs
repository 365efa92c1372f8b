/*
 * Marks the Oblong area as entered, then either removes the captain and all guards when Purcell is
 * at the plaza, or, while the cook is sleeping, puts the guards to sleep through a coroutine.
 * Guards are matched by the exact object names Oblong Guard and Oblong Guard Archer.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections;

#pragma warning disable 414 // substitute with private when used
public class rv_1502_events : EventScript
{
  public override bool EventEnter()
  {
    PlotTable.SetPlotFlag("MQ102_OBLONG", "Entered", 1);
    if (PlotTable.GetPlotFlag("MQ102_PURCELL", "AtPlaza") != 0)
    {
      Script.DestroyObject("Oblong Guard Captain");
      DestroyAllGuards();
      // Returning here skips the sleep check, so removed guards are never also put to sleep.
      return true;
    }
    if (PlotTable.GetPlotFlag("MQ102_COOK", "Sleeping") == 1)
    {
      StartCoroutine(Sleep());
    }
    return true;
  }
  
  void DestroyAllGuards()
  {
    Enemy[] enemies = FindObjectsOfType(typeof(Enemy)) as Enemy[];
    if (enemies != null)
    {
      for (int ix = 0; ix < enemies.Length; ++ix)
      {
        if ((enemies[ix].name == "Oblong Guard") || (enemies[ix].name == "Oblong Guard Archer"))
        {
          Destroy(enemies[ix].gameObject);
        }
      }
    }
  }

  /// <summary>
  /// SleepAllGuards runs one second after entry rather than during EventEnter.
  /// </summary>
  IEnumerator Sleep()
  {
    yield return new WaitForSeconds(1.0f);
    SleepAllGuards();
  }
  
  void SleepAllGuards()
  {
    Enemy[] enemies = FindObjectsOfType(typeof(Enemy)) as Enemy[];
    if (enemies != null)
    {
      for (int ix = 0; ix < enemies.Length; ++ix)
      {
        if ((enemies[ix].name == "Oblong Guard") || (enemies[ix].name == "Oblong Guard Archer"))
        {
          // Each guard becomes inactive in scene state, non-hostile, inactive as an enemy and
          // shown as a corpse; the scene-state step is skipped when the SceneObject component is
          // missing.
          SceneObject so = (SceneObject)enemies[ix].GetComponent(typeof(SceneObject));
          if (so) 
          {
            so.SceneState = SceneStateType.Inactive;
          }
          enemies[ix].SetHostile(false,false);
          enemies[ix].Active = false;
          enemies[ix].Animations.PlayCorpse();
        }
      }
    }
  }
}
