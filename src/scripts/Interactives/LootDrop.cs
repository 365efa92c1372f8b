/*
 * A container for dropped loot that fades its model in when it appears. Start replaces the base
 * sparkle update with a coroutine that swaps in a fade shader and raises the material alpha each
 * frame. Sparkles are updated only when the fade ends. Closing it empty removes it, and saved data
 * holds scene state, coins and item names.
 */
using UnityEngine;
using System.Collections;

public class LootDrop : Container
{
    public Shader fadeShader;

    public override void Awake()
    {
        base.Awake();

        OnLoadData();
    }

    public override void Start()
    {
        StartCoroutine(Fade());
    }

    IEnumerator Fade()
    {
        //set to special fadeout shader
        myModel.renderer.material.shader = fadeShader;

        float t = 0.0f;
        // Alpha grows by the elapsed frame time, so the fade takes about one second; at 60 frames
        // per second that is roughly 60 steps.
        while (t < 1.0f)
        {
            t += Time.deltaTime;
            Color c = new Color(myModel.renderer.material.color.r, myModel.renderer.material.color.g, myModel.renderer.material.color.b, 0.0f+t);
            myModel.renderer.material.color = c;
            yield return null;
        }

        UpdateSparkles();
    }

    public override void Close(GameObject player)
    {
        if(Inventory.GetInventorySize() <= 0)
        {
            Level.DestroySceneObject(gameObject, 0.0f);
            Player.HUD.Clear();
        }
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
                // The read order mirrors OnSaveData.
                SceneState = (SceneStateType)reader.ReadInt();
                coins = reader.ReadInt();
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
            writer.WriteInt(Coins);
            writer.WriteStringArray(Inventory.GetInventoryItemNames());
            Level.SetObjectData(guid, writer.ToArray());
        }
    }
}
