/*
 * An on/off scene object whose only saved data is its scene state, which Awake restores. A loaded
 * Destroyed state removes the object. Use raises a use event and may be overridden for richer
 * behaviour.
 */
using UnityEngine;

//any object that can just be turned on or off
public class Placeable : SceneObject 
{
    public override void Awake()
    {
        base.Awake();

        OnLoadData();
    }

    public virtual void Use(GameObject user)
    {
        //send use event
        if (Events) 
            Events.EventUse();
    }

    /// <summary>
    /// false maps to Inactive and true to Active; any other state, such as Destroyed, is
    /// overwritten.
    /// </summary>
    public void SetEnabled(bool b)
    {
        if (!b)
            SceneState = SceneStateType.Inactive;
        else
            SceneState = SceneStateType.Active;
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
                SceneState = (SceneStateType)reader.ReadInt();
            }

            // A saved Destroyed state removes the object as soon as it loads.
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
            Level.SetObjectData(guid, writer.ToArray());
        }
    }

    protected virtual void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawCube(transform.position, new Vector3(0.25f, 0.25f, 0.25f));

        // The 0.3 forward ray with two short backward diagonals forms an arrow showing in the
        // editor which way the object faces.
        Vector3 v0 = transform.TransformDirection(0.3f * Vector3.forward);
        Gizmos.DrawRay(transform.position, v0);

        Vector3 v1 = transform.position + transform.TransformDirection(0.3f * Vector3.forward);
        Gizmos.DrawRay(v1, transform.TransformDirection(new Vector3(-0.1f, 0f, -0.1f)));
        Gizmos.DrawRay(v1, transform.TransformDirection(new Vector3(0.1f, 0f, -0.1f)));
    }
}
