/*
 * Holds a table of byte arrays keyed by string in memory and stores it as one binary file at the
 * path given to the constructor. Load replaces the table from that file and Save overwrites the
 * file from the table.
 */
using System.IO;
using System.Collections;

/// <summary>
/// Tile version of ActorPersistent
/// </summary>
class PersistentTable
{
    int version;
    Hashtable table;
    string fileName;

    public PersistentTable(string file)
    {
        table = new Hashtable();
        fileName = file;
    }

    public int Version
    {
        get { return version; }
    }

    public bool Load()
    {
        // Cleared first, so a missing file leaves the table empty while Version keeps its old
        // value.
        table.Clear();
        if (File.Exists(fileName))
        {
            Stream s = File.Open(fileName, FileMode.Open);
            BinaryReader r = new BinaryReader(s);
            version = r.ReadInt32();
            // Same layout as Save: version, entry count, then for each entry a key string, a byte
            // length and the bytes.
            int count = r.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string k = r.ReadString();
                int sz = r.ReadInt32();
                byte[] bytes = r.ReadBytes(sz);
                table[k] = bytes;
            }
            r.Close();
            s.Close();
            return true;
        }
        else
            return false;
    }

    public bool Save()
    {
        Stream s = File.Open(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
        BinaryWriter w = new BinaryWriter(s);
        w.Write(Game.Version);
        w.Write(Count);
        foreach (string key in Keys)
        {
            w.Write(key);
            byte[] b = (byte[])table[key];
            w.Write(b.Length);
            w.Write(b, 0, b.Length);
        }
        w.Close();
        s.Close();
        return true;
    }

    public byte[] this[string s]
    {
        // Hashtable gives null for an absent key, so a missing entry reads as null.
        get { return (byte[])table[s]; }
        set { table[s] = value; }
    }

    public void Remove(string s)
    {
        if (table.ContainsKey(s))
            table.Remove(s);
    }

    public int Count
    {
        get { return table.Count; }
    }

    public bool ContainsKey(string s)
    {
        return table.ContainsKey(s);
    }

    public ICollection Keys
    {
        get { return table.Keys; }
    }
}
