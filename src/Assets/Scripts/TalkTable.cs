using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// An in-memory table loaded from a .tlk file.  It is used to store
/// text strings (which have simple ASCII keys and can even look like
/// numbers).  Basically, it allows for localization of text.
/// </summary>
public class TalkTable
{
    private static Dictionary<string, string> table = new Dictionary<string, string>();
    private static bool isLoaded = false;

    /// <summary>
    /// Loads the table from a file.
    /// </summary>
    public static void Load(string tlkFile)
    {
        if (!isLoaded)
        {
            isLoaded = true;

            // parse the .tlk file
            StringReader file = new StringReader(tlkFile);
            while (true)
            {
                // get a line and check for file end condition
                string line = file.ReadLine();
                if (line == null) break;

                // only lines with a key before a tab are entries
                int offset = line.IndexOf('\t');
                if (offset > 0)
                {
                    string key = line.Substring(0, offset);
                    string text = line.Substring(offset + 1);
                    table[key] = text;
                }
            }
        }
    }

    /// <summary>
    /// Gets text by its key from the talk table.
    /// </summary>
    /// <returns>The string rendition of the text.</returns>
    public static string Get(string key)
    {
        if (table.ContainsKey(key))
            return table[key];
        else
            return null;
    }
    
    /// <summary>
    /// Gets the text with the index from the talk table.
    /// </summary>
    /// <param name="n">Number of the text.</param>
    public static string Get(int n)
    {
        return Get(n.ToString());
    }
}
