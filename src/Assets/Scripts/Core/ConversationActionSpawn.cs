/*
 * Spawns a blueprint object at the waypoint with the same index, chosen by a numeric string.
 */
using UnityEngine;

public class ConversationActionSpawn : MonoBehaviour
{
    [HideInInspector()]
    public GameObject[] blueprint = new GameObject[1];

    [HideInInspector()]
    public string[] waypoint = new string[1];

    public void CNA_CreateObject(string s)
    {
        int n = int.Parse(s);
        // The two arrays are paired by position, so the index must be valid in both.
        Script.CreateObject(blueprint[n], waypoint[n]);
    }
}
