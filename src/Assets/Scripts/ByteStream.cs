using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Binary stream that objects write their saved state into and read it back from.
/// A stream made empty is written to; a stream made from bytes is read from, in the same order.
/// Strings and arrays are prefixed by their length, -1 standing for null.
/// </summary>
public class ByteStream
{
    private MemoryStream stream;
    private BinaryWriter writer;
    private BinaryReader reader;

    /// <summary>
    /// Creates an empty stream to write to
    /// </summary>
    public ByteStream()
    {
        stream = new MemoryStream();
        writer = new BinaryWriter(stream);
    }

    /// <summary>
    /// Creates a stream that reads the given bytes
    /// </summary>
    /// <param name="data">bytes written by another stream</param>
    public ByteStream(byte[] data)
    {
        stream = new MemoryStream(data);
        reader = new BinaryReader(stream);
    }

    /// <summary>
    /// Returns everything written so far
    /// </summary>
    public byte[] ToArray()
    {
        if (writer != null)
            writer.Flush();
        return stream.ToArray();
    }

    #region Writing
    /// <summary>
    /// Writes an integer
    /// </summary>
    public void WriteInt(int value)
    {
        writer.Write(value);
    }

    /// <summary>
    /// Writes a floating point number
    /// </summary>
    public void WriteFloat(float value)
    {
        writer.Write(value);
    }

    /// <summary>
    /// Writes a boolean
    /// </summary>
    public void WriteBool(bool value)
    {
        writer.Write(value);
    }

    /// <summary>
    /// Writes a string (null allowed)
    /// </summary>
    public void WriteString(string value)
    {
        if (value == null)
        {
            writer.Write(-1);
        }
        else
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            writer.Write(bytes.Length);
            writer.Write(bytes);
        }
    }

    /// <summary>
    /// Writes a position or direction
    /// </summary>
    public void WriteVector3(Vector3 value)
    {
        writer.Write(value.x);
        writer.Write(value.y);
        writer.Write(value.z);
    }

    /// <summary>
    /// Writes an array of bytes (null allowed)
    /// </summary>
    public void WriteByteArray(byte[] values)
    {
        if (WriteLength(values))
            writer.Write(values);
    }

    /// <summary>
    /// Writes an array of integers (null allowed)
    /// </summary>
    public void WriteIntArray(int[] values)
    {
        if (WriteLength(values))
        {
            for (int i = 0; i < values.Length; i++)
                WriteInt(values[i]);
        }
    }

    /// <summary>
    /// Writes an array of booleans (null allowed)
    /// </summary>
    public void WriteBoolArray(bool[] values)
    {
        if (WriteLength(values))
        {
            for (int i = 0; i < values.Length; i++)
                WriteBool(values[i]);
        }
    }

    /// <summary>
    /// Writes an array of strings (null allowed, and null entries too)
    /// </summary>
    public void WriteStringArray(string[] values)
    {
        if (WriteLength(values))
        {
            for (int i = 0; i < values.Length; i++)
                WriteString(values[i]);
        }
    }

    private bool WriteLength(System.Array values)
    {
        writer.Write(values == null ? -1 : values.Length);
        return values != null;
    }
    #endregion

    #region Reading
    /// <summary>
    /// Reads an integer
    /// </summary>
    public int ReadInt()
    {
        return reader.ReadInt32();
    }

    /// <summary>
    /// Reads a floating point number
    /// </summary>
    public float ReadFloat()
    {
        return reader.ReadSingle();
    }

    /// <summary>
    /// Reads a boolean
    /// </summary>
    public bool ReadBool()
    {
        return reader.ReadBoolean();
    }

    /// <summary>
    /// Reads a string
    /// </summary>
    public string ReadString()
    {
        int length = reader.ReadInt32();
        if (length < 0)
            return null;
        return Encoding.UTF8.GetString(reader.ReadBytes(length));
    }

    /// <summary>
    /// Reads a position or direction
    /// </summary>
    public Vector3 ReadVector3()
    {
        float x = reader.ReadSingle();
        float y = reader.ReadSingle();
        float z = reader.ReadSingle();
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// Reads an array of bytes
    /// </summary>
    public byte[] ReadByteArray()
    {
        int length = reader.ReadInt32();
        if (length < 0)
            return null;
        return reader.ReadBytes(length);
    }

    /// <summary>
    /// Reads an array of integers
    /// </summary>
    public int[] ReadIntArray()
    {
        int length = reader.ReadInt32();
        if (length < 0)
            return null;
        int[] values = new int[length];
        for (int i = 0; i < length; i++)
            values[i] = ReadInt();
        return values;
    }

    /// <summary>
    /// Reads an array of booleans
    /// </summary>
    public bool[] ReadBoolArray()
    {
        int length = reader.ReadInt32();
        if (length < 0)
            return null;
        bool[] values = new bool[length];
        for (int i = 0; i < length; i++)
            values[i] = ReadBool();
        return values;
    }

    /// <summary>
    /// Reads an array of strings
    /// </summary>
    public string[] ReadStringArray()
    {
        int length = reader.ReadInt32();
        if (length < 0)
            return null;
        string[] values = new string[length];
        for (int i = 0; i < length; i++)
            values[i] = ReadString();
        return values;
    }
    #endregion
}
