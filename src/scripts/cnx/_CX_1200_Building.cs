/*
 * CNX_SpawnMalaeficus spawns the Malaeficus blueprint at waypoint WP_1200_MALAEFICUS.
 */
using UnityEngine;

public class cv_1200_building : MonoBehaviour
{
	public GameObject malaeficusBlueprint;
	
	public void CNX_SpawnMalaeficus() 
    {
       	Script.CreateObject(malaeficusBlueprint, "WP_1200_MALAEFICUS");
	}
}
