/*
 * A container that opens the storage window instead of the container window. It saves only scene
 * state and item names, with no coins.
 */
using UnityEngine;

public class PartyStorageChest : Container
{
    public override void Awake() 
    {
        base.Awake();
        OnLoadData();

        // Disabling the component in Awake keeps Unity from calling Start, so the base sparkle
        // update does not run from there.
        enabled = false;
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawCube(transform.position, new Vector3(0.25f, 0.25f, 0.25f));
    }

    protected override void ShowWindowNow()
    {
        Player.GUI.ShowStorageWindow(this);
    }

    public override void OnLoadData()
    {
        if (guid != string.Empty)
        {
            int state;
            byte[] data;
            if (Level.GetObjectData(gameObject, guid, out state, out data))
            {
                ByteStream reader = new ByteStream(data);
                SceneState = (SceneStateType)reader.ReadInt();
                // No coin field is read; the layout is state then item names, matching OnSaveData.
                Inventory.PutInventoryItemNames(reader.ReadStringArray());
            }
            
            if (SceneState == SceneStateType.Destroyed)
                Destroy(gameObject);
        }        
    }

    public override void OnSaveData()
    {
        if (guid != string.Empty)
        {
            ByteStream writer = new ByteStream();
            writer.WriteInt((int)SceneState);
            writer.WriteStringArray(Inventory.GetInventoryItemNames());
            Level.SetObjectData(guid, writer.ToArray());
        }
    }
}
