/*
 * Takes the attached companion, if there is one, out of combat, then spawns the fist blueprint at
 * WP_1200_FIST.
 */
using UnityEngine;

public class cv_1200_davorn : MonoBehaviour
{
	public GameObject fistBlueprint;
	
	public void CNX_SpawnFist_1200() 
    {
	    Companion companion = (Companion)gameObject.GetComponent(typeof(Companion));
	    if (companion != null)
	    {
			companion.Combat = false;
		}
       	Script.CreateObject(fistBlueprint, "WP_1200_FIST");
	}
}
