/*
 * Reveals one map pin on every entry and lets normal handling continue.
 */
using UnityEngine;
using System.Xml.Serialization;

#pragma warning disable 414 // substitute with private when used
public class rv_1413_events : EventScript
{
  public override bool EventEnter()
  {
    Script.ShowMapPin("MP_1412_AR1413", true);
    
    return true;
  }
}
