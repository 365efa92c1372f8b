using System;
using System.IO;
using System.Collections;

/// <summary>
/// Table of plot flags and beacon states, saved in the scratch slot.
/// </summary>
class PlotTable
{
    private static Hashtable db = new Hashtable();

    public static int GetPlotFlag(string varName, string flagName)
    {
        string key = GetFlagName(varName, flagName);

        object value = db[key];
        if (value != null)
            return Convert.ToInt32(value);
        else
            return 0;
    }

    public static void SetPlotFlag(string varName, string flagName, int v)
    {
        string key = GetFlagName(varName, flagName);
        db[key] = v;
    }

    /// <summary>
    /// Gets the proximity beacon state for a particular character,
    /// assuming they have a beacon avaliable.
    /// </summary>
    public static int GetBeacon(string charName)
    {
        string key = GetBeaconName(charName);

        object value = db[key];
        if (value != null)
            return Convert.ToInt32(value);
        else
            return 0;        
    }

    /// <summary>
    /// Sets the proximity beacon state for a particular character,
    /// assuming they have a beacon avaliable.
    /// </summary>
    public static void SetBeacon(string charName, int v)
    {
        string key = GetBeaconName(charName);
        db[key] = v;
    }

    public static bool Load()
    {
        // force init
        if (db == null)
            db = new Hashtable();

        // reset the table
        db.Clear();
        string path = GetSaveFileName();

        if (File.Exists(path))
        {
            Stream s = File.Open(path, FileMode.Open);

            BinaryReader r = new BinaryReader(s);
            int version = r.ReadInt32();

			int n = r.ReadInt32();
			for (int i = 0; i < n; i++)
			{
				string k = r.ReadString();

				db[k] = r.ReadInt32();
			}

			r.Close();

            s.Close();
            return true;
        }
        else
            return false;
    }

    public static bool Save()
    {
        string path = GetSaveFileName();
        Stream s = File.Open(path, FileMode.Create, FileAccess.Write, FileShare.None);

        BinaryWriter w = new BinaryWriter(s);
        w.Write(Game.Version);

        w.Write(db.Count);
		foreach (string t in db.Keys)
		{
			w.Write(t);
			w.Write((int)db[t]);
		}

        w.Close();

        s.Close();
        return true;
    }

    public static void Clear()
    {
        db.Clear();
    }

    /// <summary>
    /// Builds the plot flag table key to a beacon.
    /// </summary>
    private static string GetBeaconName(string charName)
    {
        return "_" + charName + "_beacon";
    }

    /// <summary>
    /// Builds the plot table key to a generic flag on a variable.
    /// </summary>
    private static string GetFlagName(string varName, string flagName)
    {
        return varName + "_" + flagName;
    }

    /// <summary>
    /// Builds the plot table key of a global variable.
    /// </summary>
    private static string GetGlobalName(string varName)
    {
        return "_GLOBAL_" + varName;
    }

    /// <summary>
    /// Gets the path and file to the plot table.
    /// </summary>
    private static string GetSaveFileName()
    {
        return GameDirectory.PathToFile(Constants.SCRATCH_SLOT, "plot.sav");
    }
}
