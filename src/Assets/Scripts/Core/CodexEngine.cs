/*
 * Keeps one static, shared codex in which Load parses an XML string once into categories of
 * entries keyed by category tag, with every unread counter starting at zero. AddCodexEntry reveals
 * an entry by tag and, on the first reveal only, raises the unread count, shows a HUD message and
 * awards XP; ReadCodexEntry lowers the count. OnSaveData stores only the visible and read flags.
 * OnLoadData resets through Clear and matches the saved flags back by category tag and entry
 * index, so Load must have run first and the XML must keep its entry order.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections;
using UnityEngine;

internal class CodexEngine
{
	[NonSerialized] static Hashtable codexDatabase = new Hashtable();
	[NonSerialized] static Hashtable codexCategoryUnreadCounts = new Hashtable();
	/// <summary>
	/// Set by the first Load, so every later Load call is ignored, even one with different XML.
	/// </summary>
	[NonSerialized] static bool isLoaded = false;
	
	public static void Load(string codexString)
	{
		if (!isLoaded)
		{
			StringReader reader = new StringReader(codexString);
			
			// Setup xml reader
			XmlDocument stateFile = new XmlDocument();
			// With no resolver, the parser does not fetch external resources that the XML refers
			// to.
			stateFile.XmlResolver = null;
			stateFile.Load(reader);
			reader.Close();
			
			// Parse out the xml
			codexDatabase.Clear();
			codexCategoryUnreadCounts.Clear();
			isLoaded = true;
			// Expects a root N holding category N nodes; each has a Text with Tag and nested entry
			// N nodes whose Text carries Title, Tag, optional XP and the body text. A missing node
			// or attribute throws.
			XmlNode rootNode = stateFile.SelectSingleNode("N");
			
			XmlNodeList outerNodes = rootNode.SelectNodes("N");
			
			foreach (XmlNode outerNode in outerNodes)
			{
				XmlNode catNode = outerNode.SelectSingleNode("Text");
				string categoryTag = catNode.Attributes["Tag"].Value;
				ArrayList category = new ArrayList();
				// A repeated category tag makes Hashtable.Add throw.
				codexDatabase.Add(categoryTag, category);
				codexCategoryUnreadCounts.Add(categoryTag, 0);
				
				XmlNodeList innerNodes = outerNode.SelectNodes("N");
				foreach (XmlNode innerNode in innerNodes)
				{
					XmlNode entryNode = innerNode.SelectSingleNode("Text");
					
					CodexEntry ce = new CodexEntry();
					ce.category = categoryTag;
					ce.title = entryNode.Attributes["Title"].Value;
					ce.tag = entryNode.Attributes["Tag"].Value;
					ce.text = entryNode.InnerText;
					if (entryNode.Attributes["XP"] != null)
					{
						// An entry without XP keeps xp at 0; a value that is not numeric makes
						// Convert throw.
						ce.xp = Convert.ToInt32(entryNode.Attributes["XP"].Value);
					}
					
					category.Add(ce);
				}
			}
		}
	}
	
	/// <summary>
	/// Searches linearly by tag and returns the entry whether it is new or already visible, or null
	/// if the category or tag is unknown.
	/// </summary>
	public static CodexEntry AddCodexEntry(string category, string tag)
	{
		ArrayList categoryList = (ArrayList)codexDatabase[category];
		
		if(categoryList != null)
		{
			for (int i=0; i<categoryList.Count; i++)
			{
				CodexEntry ce = (CodexEntry)categoryList[i];
				if (ce.tag == tag)
				{
					if (ce.isVisible == false)
					{
						ce.isVisible = true;
						ce.isRead = false;
						// For example, two unread entries become three.
						int count = (int)codexCategoryUnreadCounts[category];
						codexCategoryUnreadCounts[category] = ++count;
						
						AudioClip newCodex = Player.GUI.guiSoundCodexAdded;
						Player.HUD.DisplayMessage("Codex Updated", newCodex, HudMessageType.Critical);
						
						Player.Character.ApplyExperiencePoints(ce.xp);
					}
					
					return ce;
				}
			}
		}
		
		return null;
	}
	
	public static int GetCodexEntryCount(string category)
	{
		ArrayList categoryList = (ArrayList)codexDatabase[category];
		if (categoryList != null)
		{
			return categoryList.Count;
		}
		
		return 0;
	}
	
	public static CodexEntry GetCodexEntry(string category, int i)
	{
		ArrayList categoryList = (ArrayList)codexDatabase[category];
		
		if (categoryList != null && i >= 0 && i < categoryList.Count)
		{
			return (CodexEntry)categoryList[i];
		}
		
		return null;
	}
	
	/// <summary>
	/// The isRead flag keeps one entry from lowering the count twice, and the count is clamped at
	/// 0. An unknown category gets a key with count 0.
	/// </summary>
	public static void ReadCodexEntry(CodexEntry ce)
	{
		if (!ce.isRead) 
		{
			ce.isRead = true;
			int count = 0;
			if (codexCategoryUnreadCounts.ContainsKey(ce.category))
			{
				count = (int)codexCategoryUnreadCounts[ce.category];
				count--;
				
				if (count < 0)
				{
					count = 0;
				}
			}
			codexCategoryUnreadCounts[ce.category] = count;
		}
	}
	
	public static int GetUnreadCount(string category) 
	{
		if (codexCategoryUnreadCounts.ContainsKey(category))
		{
			return (int)codexCategoryUnreadCounts[category];
		}
		return 0;
	}
	
	/// <summary>
	/// Layout: category count, then per category its tag, entry count and a (visible, read) bool
	/// pair per entry in list order.
	/// </summary>
	public static void OnSaveData()
	{
		ByteStream data = new ByteStream();
		data.WriteInt(codexDatabase.Count);
		foreach (string category in codexDatabase.Keys)
		{
			ArrayList categoryList = (ArrayList)codexDatabase[category];
			data.WriteString(category);
			data.WriteInt(categoryList.Count);
			for (int i=0; i<categoryList.Count; i++)
			{
				CodexEntry ce = (CodexEntry)categoryList[i];
				data.WriteBool(ce.isVisible);
				data.WriteBool(ce.isRead);
			}
		}
		
		Game.SetObjectData("_Codex", data.ToArray());
	}
	
	public static void OnLoadData()
	{
		Clear();
		
		int uidType;
		byte[] byteData;
		// Without saved data, everything stays hidden and unread after Clear.
		if (Game.GetObjectData(null, "_Codex", out uidType, out byteData))
		{
			ByteStream stream = new ByteStream(byteData);
			int categoryCount = stream.ReadInt();
			for (int i=0; i<categoryCount; i++)
			{
				string category = stream.ReadString();
				int entryCount = stream.ReadInt();
				for (int j=0; j<entryCount; j++)
				{
					bool visible = stream.ReadBool();
					bool isread = stream.ReadBool();	
					
					// Entries are matched by index; pairs beyond the current list are still read,
					// which keeps the stream aligned.
					CodexEntry ce = GetCodexEntry(category, j);
					if (ce != null)
					{
						ce.isRead = isread;
						ce.isVisible = visible;
						if (visible == true && isread == false)
						{
							// Unread counts are rebuilt from the flags, not saved: three visible
							// entries with one read give 2.
							int count = (int)codexCategoryUnreadCounts[category];
							codexCategoryUnreadCounts[category] = ++count;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Hides and unreads every entry and zeroes the counts, but keeps the parsed entries and
	/// isLoaded.
	/// </summary>
	public static void Clear()
	{
		foreach (string category in codexDatabase.Keys)
		{
			codexCategoryUnreadCounts[category] = 0;
			ArrayList categoryList = (ArrayList)codexDatabase[category];
			
			for (int j=0; j<categoryList.Count; j++)
			{
				CodexEntry ce = (CodexEntry)categoryList[j];
				ce.isRead = false;
				ce.isVisible = false;
			}
		}
	}
}
