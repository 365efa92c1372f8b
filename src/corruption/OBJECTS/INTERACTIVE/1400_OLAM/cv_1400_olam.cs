/*
 * Spawns the assigned Shirin blueprint at her waypoint when the conversation calls this action.
 */
using UnityEngine;

public class cv_1400_olam : MonoBehaviour
{
	public void CNX_ShirinAppears()
	{
		Script.CreateObject(shirinBlueprint,"WP_1400_SHIRIN_OLAM");
	}

	public GameObject shirinBlueprint;
}
