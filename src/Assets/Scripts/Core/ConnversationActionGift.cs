/*
 * Gives the player an inventory item, picked from a blueprint array by a numeric string index.
 */
using UnityEngine;

public class ConversationActionGift : MonoBehaviour
{
    [HideInInspector()]       
    public GameObject[] blueprint = new GameObject[1];

    public void CNA_GiveGift(string s)  
    {      
        int n = int.Parse(s);

        // Indexes outside the array and empty slots are ignored, so nothing is given.
        if (n >= 0 && n < blueprint.Length && blueprint[n] != null)
        {
            Player.Inventory.AddInventoryItem(blueprint[n]);
        }
    }
}
