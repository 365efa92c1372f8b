using UnityEngine;

//it will only be asssigned loot a single time, it will be random at first
//script it to an empty gameobject
public class LootSet : MonoBehaviour 
{
    public bool random = true;
    public int quantity = 1;
    public InventoryItem[] items = new InventoryItem[1];

    //called from container onload
    public void Fill(Container container)
    {
        if (container == null)
            return;

        if (container.guid == null)
            return;

        string globalGuid = GetGuid(container);

        if (PlotTable.GetPlotFlag("_LootList_", globalGuid) != 0)
            return;

        PlotTable.SetPlotFlag("_LootList_", globalGuid, 1);
        for (int i = 0; i < quantity; ++i)
        {
            int qty = Random.Range(0, items.Length);
            container.Inventory.AddInventoryItem(items[qty]);
        }
    }

    //get a unique guid for any given container
    string GetGuid(Container container)
    {
        return Application.loadedLevelName + "_" + container.guid;
    }
}
