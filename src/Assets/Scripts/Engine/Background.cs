/*
 * Shows or hides a set of scene-root objects listed by name, and saves that on/off state per
 * object guid in the level's object data. Awake first restores the saved state, then hides the
 * models unless that state is Active. Show records each change so that OnSaveData writes it back
 * as a single int.
 */
using UnityEngine;

public class Background : SceneObject
{
    public string[] models;

    public override void Awake()
    {
        base.Awake();

        OnLoadData();

        if (SceneState != SceneStateType.Active)
        {
            Show(false);
        }
    }

    public override void Show(bool visible)
    {
        foreach (var name in models)
        {
            // The leading "/" looks the name up at the scene root only, and names that are not
            // found are skipped.
            var map = GameObject.Find("/" + name);
            if (map != null)
            {
                map.SetActive(visible);
            }
        }

        if (visible)
        {
            SceneState = SceneStateType.Active;
        }
        else
        {
            SceneState = SceneStateType.Inactive;
        }
    }

    public override void OnLoadData()
    {
        int version;
        byte[] data;

        if (guid != string.Empty && Level.GetObjectData(gameObject, guid, out version, out data))
        {
            var stream = new ByteStream(data);
            // Only the first int of the stored bytes is read; the version output is not used.
            SceneState = (SceneStateType)stream.ReadInt();
        }
    }

    public override void OnSaveData()
    {
        if (guid != string.Empty)
        {
            var stream = new ByteStream();
            stream.WriteInt((int)SceneState);
            Level.SetObjectData(guid, stream.ToArray());
        }
    }

    protected virtual void OnDrawGizmos()
    {
        Gizmos.color = Color.grey;
        Gizmos.DrawCube(transform.position, new Vector3(0.25f, 0.25f, 0.25f));
    }
}
