/*
 * Event hook whose entry performs no setup and returns false.
 */
using UnityEngine;


public class rv_0000_events : EventScript
{
    public override bool EventEnter()
    {
        return false;
    }
}
