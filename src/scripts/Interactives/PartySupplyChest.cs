/*
 * A Chest whose Close only refreshes sparkles, so closing it empty does not destroy it.
 */
using UnityEngine;

public class PartySupplyChest : Chest
{
    public override void Close(GameObject player)
    {
        UpdateSparkles();
    }
}
