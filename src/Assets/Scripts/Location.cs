using UnityEngine;

/// <summary>
/// Captures a specific location in a level, that is,
/// the level name and transform.
/// </summary>
public class Location
{
    string myLevel;
    Quaternion myRotation;
    Vector3 myPosition;

    public Location()
    {
        myLevel = Application.loadedLevelName;
        myRotation = Quaternion.identity;
        myPosition = Vector3.zero;
    }

    public Location(Transform transform)
    {
        myLevel = Application.loadedLevelName;
        myRotation = transform.rotation;
        myPosition = transform.position;
    }

    /// <summary>
    /// Gets the name of the level the spawn point is in.
    /// </summary>
    public string Level
    {
        get { return myLevel; }
    }

    /// <summary>
    /// Gets the rotation of the spawn point.
    /// </summary>
    public Quaternion Rotation
    {
        get { return myRotation; }
    }

    /// <summary>
    /// Gets the position of the spawn point.
    /// </summary>
    public Vector3 Position
    {
        get { return myPosition; }
    }

    #region ISerialized Members
    /// <summary>
    /// Gets a serialized version to the object.
    /// </summary>
    public byte[] ToArray()
    {
        ByteStream stream = new ByteStream();

        stream.WriteString(myLevel);
        stream.WriteVector3(Position);
        stream.WriteVector3(Rotation.eulerAngles);

        return stream.ToArray();
    }

    /// <summary>
    /// Reads in from a serialized version of the object.
    /// </summary>
    public void FromArray(byte[] data)
    {
        ByteStream stream = new ByteStream(data);

        myLevel = stream.ReadString();
        myPosition = stream.ReadVector3();
        myRotation = Quaternion.Euler(stream.ReadVector3());
    }
    #endregion
}
