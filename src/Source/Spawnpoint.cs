/*
 * Marks a spot where an ambient NPC appears. On Start, and only when ambient detail is High, the
 * prefab named by blueprint under Resources/Ambients is placed at this transform, and its
 * CommonerAI receives package, sit and mute. The editor gizmo is the waypoint flag drawn in red.
 */
using UnityEngine;

public class Spawnpoint : Waypoint
{
    public string blueprint;

    public AmbientAnimationType package;

    public bool sit;

    public bool mute;

    void Start()
    {
        if (Settings.AmbientDetail == SettingsType.High)
        {
            GameObject prefab = Resources.Load("Ambients/" + blueprint) as GameObject;
            GameObject npc = Instantiate(prefab, transform.position, transform.rotation) as GameObject;
            if (npc != null) 
            {
                // Drops the "(Clone)" suffix that Instantiate adds to the name.
                npc.name = prefab.name;
                CommonerAI commonerAI = npc.GetComponent<CommonerAI>();
                if (commonerAI != null)
                {
                    commonerAI.Package = package;
                    commonerAI.Sit = sit;
                    commonerAI.Mute = mute;
                }
            }
        }
    }

    protected override void OnDrawGizmos()
    {
        DrawWaypoint(Color.red, 0.00f);
        DrawWaypoint(Color.black, 0.01f);
    }
}
