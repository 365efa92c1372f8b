using UnityEngine;

/// <summary>
/// Utility that stores basic information about the
/// initial spawn list of a level. This is what is 
/// transferred over the network at the beginning of 
/// each level.
/// </summary>
public class SpawnListEntry
{
    /// <summary>
    /// The name of the actor's blueprint.
    /// </summary>
    public string blueprintName;

    /// <summary>
    /// The position of the actor.
    /// </summary>
    public Vector3 position;

    /// <summary>
    /// The orientation of the actor.
    /// </summary>
    public Quaternion rotation;

    public SpawnListEntry(string name, Vector3 position, Quaternion rotation)
    {
        blueprintName = name;
        this.position = position;
        this.rotation = rotation;
    }

    #region ISerialized Members
    /// <summary>
    /// Gets a serialized version to the object.
    /// </summary>
    public byte[] ToArray()
    {
        ByteStream stream = new ByteStream();

        stream.WriteString(blueprintName);
        stream.WriteVector3(position);
        stream.WriteVector3(rotation.eulerAngles);
        
        return stream.ToArray();
    }

    /// <summary>
    /// Reads in from a serialized version of the object.
    /// </summary>
    public void FromArray(byte[] data)
    {
        ByteStream stream = new ByteStream(data);

        blueprintName = stream.ReadString();
        position = stream.ReadVector3();
        rotation = Quaternion.Euler(stream.ReadVector3());
    }
    #endregion
}
