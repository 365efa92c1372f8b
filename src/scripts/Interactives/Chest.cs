/*
 * A lockable container whose Awake finds an optional Lock component, fills the chest once from an
 * assigned LootSet, then restores saved state. Open tries the lock first. A successful unlock
 * records stats, sends an unlock event and makes the opening coroutine play the unlock animation
 * before the window appears. Close destroys the chest once its inventory is empty. Save and load
 * share one byte layout: scene state, coins, lock flag, then item names.
 */
using UnityEngine;
using System.Collections;

public class Chest : Container
{
    public LootSet lootSet = null;      //container gets regenerated loot upon reset

    private bool isLocked = false;
    private Lock myLock;

    public override void Awake() 
    {
        base.Awake();

        // Without a Lock component the chest starts unlocked, and the Locked setter refuses to
        // lock it.
        myLock = (Lock)GetComponent(typeof(Lock));
        if(myLock != null)
        {
            isLocked = myLock.isLocked;
        }
        else
        {
            isLocked = false;
        }

        //fill chest with lootset
        if(lootSet != null)
        {
            lootSet.Fill(this);
        }

        // This runs after Fill, so saved data read from the level is applied on top of freshly
        // assigned loot and overrides the Lock's initial state.
        OnLoadData();
    }

    public override bool Locked
    {
        get { return isLocked; }
        // Setting true only takes effect when a Lock component exists; otherwise the flag is
        // forced back to false.
        set
        {
            if(myLock != null) { isLocked = value; }
            else { isLocked = false; }
        }
    }

    /// <summary>
    /// Returns true when the chest is still locked after the attempt and false once it opens, the
    /// reverse sense of Container.Open.
    /// </summary>
    public override bool Open(GameObject player)
    {
        bool wasLocked = false;
        if (isLocked)
        {
            wasLocked = true;
            isLocked = myLock.Unlock();

            //UNLOCK SUCCESS
            if (!isLocked)
            {
                Stats.PegUnlockChest(this);

                //send unlock event
                if (Events) 
                    Events.EventUnlock();
            }
        }

        if (!isLocked)
        {
            Inventory.SortInventory();

            //send open event
            if (Events) 
                Events.EventOpen();

            // wasLocked is true only when this call was the one that unlocked the chest, so the
            // unlock animation plays just that once.
            StartCoroutine(OpenCoroutine(wasLocked));
        }
        return isLocked;
    }

    /// <summary>
    /// This replaces the base Close, so no close event or sparkle update runs; an empty chest is
    /// removed and the HUD cleared.
    /// </summary>
    public override void Close(GameObject player)
    {
        if(Inventory.GetInventorySize() <= 0)
        {
            Level.DestroySceneObject(gameObject, 0.0f);
            Player.HUD.Clear();
        }
    }

    protected IEnumerator OpenCoroutine(bool unlockAnimation)
    {
        if(unlockAnimation == true)
        {
            Player.HUD.SetActive(false);
            // The animation call returns a delay, which sets how long the HUD stays hidden before
            // the window opens.
            float delay = Player.Character.Animations.PlayUnlockChest();
            yield return new WaitForSeconds(delay);
        }

        Player.HUD.PlaySound(openSound);

        yield return StartCoroutine(ShowWindow());
    }

    protected void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawCube(transform.position, new Vector3(0.25f, 0.25f, 0.25f));

        Vector3 v0 = transform.TransformDirection(0.3f * Vector3.forward);
        Gizmos.DrawRay(transform.position, v0);

        Vector3 v1 = transform.position + transform.TransformDirection(0.3f * Vector3.forward);
        Gizmos.DrawRay(v1, transform.TransformDirection(new Vector3(-0.1f,0f,-0.1f)));
        Gizmos.DrawRay(v1, transform.TransformDirection(new Vector3(0.1f, 0f, -0.1f)));
    }

    public override void OnLoadData()
    {
        if (guid != string.Empty)
        {
            int state;
            byte[] data;
            if(Level.GetObjectData(gameObject, guid, out state, out data))
            {
                ByteStream reader = new ByteStream(data);
                // Fields must be read in the same order that OnSaveData writes them.
                SceneState = (SceneStateType)reader.ReadInt();
                coins = reader.ReadInt();
                isLocked = reader.ReadBool();
                Inventory.PutInventoryItemNames(reader.ReadStringArray());
            }
            
            if(SceneState == SceneStateType.Destroyed)
                Destroy(gameObject);
        }        
    }

    public override void OnSaveData()
    {
        if (guid != string.Empty)
        {
            ByteStream writer = new ByteStream();
            writer.WriteInt((int)SceneState);
            writer.WriteInt(coins);
            writer.WriteBool(isLocked);
            writer.WriteStringArray(Inventory.GetInventoryItemNames());
            Level.SetObjectData(guid, writer.ToArray());
        }
    }
}
