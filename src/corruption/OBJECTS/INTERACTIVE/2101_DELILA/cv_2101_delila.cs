/*
 * Unlocks the desk chest and empties its inventory, as if Delila had looted it.
 */
using UnityEngine;

public class cv_2101_delila : MonoBehaviour
{
	public void CNX_DelilaLootsDesk()
	{
		GameObject go = Script.GetObject("Chest - Desk");

		if(go!= null)
		{
			Chest c = go.GetComponent(typeof(Chest)) as Chest;

			if(c!=null)
			{
				c.Locked=false;
				c.Inventory.Clear();
			}
		}
	}
}
