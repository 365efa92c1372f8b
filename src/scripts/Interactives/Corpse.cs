/*
 * A container posed as a dead body. Awake freezes the model on the last frame of one of two death
 * animations, moves the sparkle to match the pose, then restores saved state. Closing it once it
 * is empty removes it. Its save data holds scene state, coins and item names, with no lock flag.
 */
using UnityEngine;

public class Corpse : Container 
{
    public bool faceUp = true;

    public override void Awake() 
    {
        base.Awake();

        if (myModel)
        {
            // ClampForever together with time set to the clip length holds the final frame, so the
            // body appears already fallen instead of playing the fall.
            myModel.animation.wrapMode = WrapMode.ClampForever;

            if (faceUp)
            {
                string anim = "c-death1_Un";
                myModel.animation[anim].time = myModel.animation[anim].length;
                myModel.animation.Play(anim);
                // The sparkle offsets differ by pose: local z of -1.0 when face up and 1.8 when
                // face down, both at height 0.5.
                if (vfxSparkle)
                    vfxSparkle.transform.localPosition = new Vector3(0.0f, 0.5f, -1.0f);
            }
            else
            {
                string anim = "c-death2_Un";
                myModel.animation[anim].time = myModel.animation[anim].length;
                myModel.animation.Play(anim);
                if (vfxSparkle)
                    vfxSparkle.transform.localPosition = new Vector3(0.0f, 0.5f, 1.8f);
            }
        }

        OnLoadData();
    }

    /// <summary>
    /// Like Chest, this overrides Close without calling the base, so no close event is sent.
    /// </summary>
    public override void Close(GameObject player)
    {
        if (Inventory.GetInventorySize() <= 0)
        {
            Level.DestroySceneObject(gameObject, 0.0f);
            Player.HUD.Clear();
        }
    }

    protected void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawCube(transform.position, new Vector3(0.25f, 0.25f, 0.25f));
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
                // The read order must mirror OnSaveData: state, coins, then item names.
                SceneState = (SceneStateType)reader.ReadInt();
                coins = reader.ReadInt();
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
            writer.WriteStringArray(Inventory.GetInventoryItemNames());
            Level.SetObjectData(guid, writer.ToArray());
        }
    }
}
