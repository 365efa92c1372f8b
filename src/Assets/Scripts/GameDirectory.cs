using System;
using System.IO;
using UnityEngine;

class GameDirectory
{
    static string[] cachedSlotNames;
    static bool[] cachedSlotStates;
    static string[] cachedSlotPortraits;
    static int lastSaveSlot;

    public GameDirectory() { }

    /// <summary>
    /// Initialize internal data
    /// </summary>
    public static void Init()
    {
        // set up resources
        cachedSlotNames = new string[Constants.NUM_SAVE_SLOTS];
        cachedSlotPortraits = new string[Constants.NUM_SAVE_SLOTS];
        cachedSlotStates = new bool[Constants.NUM_SAVE_SLOTS];

        // make sure documents path exists
        string path = GetBaseDirectory();
        if (!Directory.Exists(path)) Directory.CreateDirectory(path);

        // make sure slot path exist
        for (int i = 0; i < Constants.NUM_SAVE_SLOTS; i++)
        {
            path = GetSlotPath(i);
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
        }

        // make sure scratch path exist
        if (!File.Exists(GetScratchPath()))
        {
            Directory.CreateDirectory(GetScratchPath());
        }

        // load the index file
        if (!File.Exists(GetIndexPath()))
            CreateIndexFile();
        ReadIndexFile();
    }

    /// <summary>
    /// Return true if there is a saved game in a slot
    /// </summary>
    /// <param name="slot">index of save slot</param>
    public static bool ContainsSave(int slot)
    {
        if (slot == Constants.SCRATCH_SLOT)
            return true;
        else
            return cachedSlotStates[slot];
    }

    /// <summary>
    /// Get the name of a slot
    /// </summary>
    /// <param name="slot">index of save slot</param>
    public static string GetSlotName(int slot)
    {
        if (slot == Constants.SCRATCH_SLOT)
            return "Scratch";
        else
            return cachedSlotNames[slot];
    }

    /// <summary>
    /// Get the character portrait for a slot
    /// </summary>
    /// <param name="slot">index of save slot</param>
    public static string GetSlotPortrait(int slot)
    {
        if (slot == Constants.SCRATCH_SLOT)
            return null;
        else
            return cachedSlotPortraits[slot];
    }

    /// <summary>
    /// Set the name of a slot
    /// </summary>
    /// <param name="slot">index of save slot</param>
    /// <param name="name">name of the save slot</param>
    /// <param name="time">friendly string of timestamp</param>
    /// <param name="portrait">character portrait name</param>
    public static void SetSlotName(int slot, string name, string time, string portrait)
    {
        if (slot == Constants.SCRATCH_SLOT)
        {
            // do NOT update the scratch slot
            return;
        }
        else
        {
            // do a little bit of input processing
            string realName = (slot == Constants.AUTOSAVE_SLOT) ? "Auto Save" : name;

            // do the assignments
            cachedSlotNames[slot] = realName + " - " + time;
            cachedSlotPortraits[slot] = portrait;
            cachedSlotStates[slot] = true;

            // update the last save slot
            lastSaveSlot = slot;

            // write the specification
            WriteIndexFile();
        }
    }

    /// <summary>
    /// Clear the contents of a save slot
    /// </summary>
    /// <param name="slot">index of save slot</param>
    public static void Clear(int slot)
    {
        // remove all the files in the directory
        string[] files = Directory.GetFiles(GetSlotPath(slot));
        foreach (string f in files)
        {
            File.Delete(f);
        }

        // specify that the slot is empty (except for the scratch slot)
        if (slot != Constants.SCRATCH_SLOT)
        {
            cachedSlotNames[slot] = "Empty";
            cachedSlotPortraits[slot] = "None";
            cachedSlotStates[slot] = false;

            // check for last save slot override
            if (lastSaveSlot == slot)
                lastSaveSlot = Constants.AUTOSAVE_SLOT;

            // write the specification
            WriteIndexFile();
        }
    }

    /// <summary>
    /// Copy the contents of one save slot to another
    /// </summary>
    /// <param name="fromSlot">index of source slot</param>
    /// <param name="toSlot">index of destination slot</param>
    public static void Copy(int fromSlot, int toSlot)
    {
        // it is foolish to copy between the same slots
        if (fromSlot == toSlot) return;

        // dude, you can't copy from an empty source...
        if (!ContainsSave(fromSlot)) return;

        // dont forget to clear everything out
        Clear(toSlot);

        // build the paths to the directories
        string fromPath = GetSlotPath(fromSlot);
        string toPath = GetSlotPath(toSlot);

        // copy each file from one spot to another directory
        string[] files = Directory.GetFiles(fromPath);
        foreach (string f in files)
        {
            // figure out the filename
            string filename = Path.GetFileName(f);

            // build the new file path
            string newFile = Path.Combine(toPath, filename);

            // do the file copy
            File.Copy(f, newFile, true);
        }
    }

    public static int GetLastSaveSlot()
    {
        return lastSaveSlot;
    }

    #region Internal Functions
    /// <summary>
    /// Returns the path to a file inside a save slot
    /// </summary>
    /// <param name="slot">index of save slot</param>
    /// <param name="fileName">name of the file</param>
    public static string PathToFile(int slot, string fileName)
    {
        if (slot == Constants.SCRATCH_SLOT)
            return Path.Combine(GetScratchPath(), fileName);
        else
            return Path.Combine(GetSlotPath(slot), fileName);
    }

    /// <summary>
    /// Returns the path to the settings file
    /// </summary>
    public static string GetSettingsPath()
    {
        return Path.Combine(GetBaseDirectory(), "settings");
    }

    /// <summary>
    /// Returns the path to the licenses file
    /// </summary>
    public static string GetLicensesPath()
    {
        return Path.Combine(GetBaseDirectory(), "licenses");
    }

    /// <summary>
    /// Returns the path to the index file
    /// </summary>
    private static string GetIndexPath()
    {
        return Path.Combine(GetBaseDirectory(), "index");
    }
#endregion

#region Path Functions
    private static string GetBaseDirectory()
    {
        return Device.GetDocumentFolderPath();
    }

    private static string GetSlotPath(int slot)
    {
        if (slot == Constants.SCRATCH_SLOT)
            return GetScratchPath();
        else
            return Path.Combine(GetBaseDirectory(), "Slot" + slot);
    }

    private static string GetScratchPath()
    {
        return Path.Combine(GetBaseDirectory(), "Current");
    }
#endregion

#region File Functions
    /// <summary>
    /// Returns true if a save file exists in a slot
    /// </summary>
    private static bool ReadSlotState(int slot)
    {
        FileInfo fi = new FileInfo(GameDirectory.PathToFile(slot, "game.sav"));
        return fi.Exists;
    }
#endregion

#region Index File Functions
    private static void CreateIndexFile()
    {
        StreamWriter f = new StreamWriter(GetIndexPath());

        // version 0
        f.WriteLine(0);

        // last save slot
        f.WriteLine(0);

        // scratch slot
        f.WriteLine("Auto Save");
        f.WriteLine("None");

        // save slots
        for (int i = 1; i < cachedSlotNames.Length; i++)
        {
            f.WriteLine("Empty");
            f.WriteLine("None");
        }

        f.Close();
    }

    private static void ReadIndexFile()
    {
        StreamReader f = new StreamReader(GetIndexPath());

        // discard version
        f.ReadLine();

        // read last save slot
        lastSaveSlot = int.Parse(f.ReadLine());

        // read the number of names of the items
        for (int i = 0; i < cachedSlotNames.Length; i++)
        {
            cachedSlotNames[i] = f.ReadLine();
            cachedSlotPortraits[i] = f.ReadLine();
            cachedSlotStates[i] = ReadSlotState(i);
        }

        f.Close();
    }

    private static void WriteIndexFile()
    {
        StreamWriter f = new StreamWriter(GetIndexPath());

        // write version 0
        f.WriteLine(0);

        // write last save slot
        f.WriteLine(lastSaveSlot);

        // write each slot specification
        for (int i = 0; i < cachedSlotNames.Length; i++)
        {
            f.WriteLine(cachedSlotNames[i]);
            f.WriteLine(cachedSlotPortraits[i]);
        }

        f.Close();
    }
#endregion
}
