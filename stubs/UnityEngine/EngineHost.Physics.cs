// Stand-in for the Unity engine: the host's per-frame trigger messages (OnTriggerEnter/Stay/Exit).
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        static List<(Collider, Collider)> triggerPairs = new List<(Collider, Collider)>();

        /// <summary>
        /// Pairs each enabled trigger with each solid collider (CharacterControllers included) it overlaps, then sends
        /// OnTriggerEnter on the first frame, OnTriggerStay on later ones and OnTriggerExit when they part or one goes away
        /// (Exit only while both still exist). The trigger's object gets the other collider, the other object the trigger.
        /// </summary>
        internal static void PhysicsFrame()
        {
            List<Collider> live = Physics.Live();
            List<(Collider, Collider)> now = new List<(Collider, Collider)>();
            foreach (Collider trigger in live)
            {
                if (!trigger.isTrigger) continue;
                foreach (Collider other in live)
                {
                    if (!other.isTrigger && other.gameObject != trigger.gameObject && !Physics.Ignored(trigger, other) && trigger.Overlaps(other))
                        now.Add((trigger, other));
                }
            }
            Physics.PairComparer comparer = new Physics.PairComparer();
            HashSet<(Collider, Collider)> before = new HashSet<(Collider, Collider)>(triggerPairs, comparer);
            HashSet<(Collider, Collider)> after = new HashSet<(Collider, Collider)>(now, comparer);
            List<(Collider, Collider, string)> messages = new List<(Collider, Collider, string)>();
            foreach ((Collider, Collider) pair in triggerPairs)
            {
                if (!after.Contains(pair)) messages.Add((pair.Item1, pair.Item2, "OnTriggerExit"));
            }
            foreach ((Collider, Collider) pair in now)
            {
                messages.Add((pair.Item1, pair.Item2, before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter"));
            }
            triggerPairs = now;
            foreach ((Collider trigger, Collider other, string message) in messages)
            {
                if (trigger != null && other != null) trigger.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
                if (trigger != null && other != null) other.gameObject.SendMessage(message, trigger, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>Forgets every trigger pair and ignored collision (called by Reset).</summary>
        internal static void ResetPhysics()
        {
            triggerPairs.Clear();
            Physics.Reset();
        }
    }
}
