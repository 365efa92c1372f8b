using System;
using System.Xml;
using System.IO;
using System.Collections;
using UnityEngine;

/// <summary>
/// The player's quest journal. The journal file lists the quests, &lt;Text Tag Title Critical&gt;, each with its 
/// entries, &lt;Text Tag Complete&gt;text&lt;/Text&gt;. Adding an entry shows its quest at the top of the journal 
/// with the entry's text, unread; an entry marked Complete moves the quest to the completed ones.
/// </summary>
public class JournalEngine
{
	[NonSerialized] static Hashtable quests = new Hashtable();
	[NonSerialized] static Hashtable entryTexts = new Hashtable();
	[NonSerialized] static Hashtable entryCompletes = new Hashtable();
	[NonSerialized] static ArrayList journal = new ArrayList();
	[NonSerialized] static bool isLoaded = false;
	
	/// <summary>
	/// Reads the quests of the journal file (once)
	/// </summary>
	public static void Load(string journalString)
	{
		if (!isLoaded)
		{
			StringReader reader = new StringReader(journalString);
			
			// Setup xml reader
			XmlDocument stateFile = new XmlDocument();
			stateFile.XmlResolver = null;
			stateFile.Load(reader);
			reader.Close();
			
			// Parse out the xml
			quests.Clear();
			entryTexts.Clear();
			entryCompletes.Clear();
			journal.Clear();
			isLoaded = true;
			XmlNode rootNode = stateFile.SelectSingleNode("N");
			
			foreach (XmlNode outerNode in rootNode.SelectNodes("N"))
			{
				XmlNode questNode = outerNode.SelectSingleNode("Text");
				
				JournalEntry je = new JournalEntry();
				je.tag = questNode.Attributes["Tag"].Value;
				je.title = questNode.Attributes["Title"].Value;
				je.critical = (questNode.Attributes["Critical"] != null && questNode.Attributes["Critical"].Value == "1");
				je.text = string.Empty;
				quests.Add(je.tag, je);
				
				foreach (XmlNode innerNode in outerNode.SelectNodes("N"))
				{
					XmlNode entryNode = innerNode.SelectSingleNode("Text");
					string key = je.tag + "|" + entryNode.Attributes["Tag"].Value;
					entryTexts.Add(key, entryNode.InnerText.Trim());
					entryCompletes.Add(key, entryNode.Attributes["Complete"] != null && entryNode.Attributes["Complete"].Value == "1");
				}
			}
		}
	}
	
	/// <summary>
	/// Adds an entry to a quest of the journal, once
	/// </summary>
	public static JournalEntry AddJournalEntry(string quest, string entry)
	{
		JournalEntry je = (JournalEntry)quests[quest];
		
		if (je != null && entryTexts.ContainsKey(quest + "|" + entry) && !je.entries.Contains(entry))
		{
			bool wasComplete = je.complete;
			
			AddEntry(je, entry);
			je.isRead = false;
			journal.Remove(je);
			journal.Insert(0, je);
			
			if (je.complete && !wasComplete)
			{
				Stats.PegQuestCompleted();
			}
			
			PlayerHUD hud = Player.HUD;
			if (hud != null)
			{
				hud.DisplayMessage(je.complete ? "Quest Completed" : "Journal Updated", Player.GUI.guiSoundCodexAdded, HudMessageType.Critical);
			}
			
			return je;
		}
		
		return null;
	}
	
	/// <summary>
	/// Number of quests in the journal
	/// </summary>
	public static int GetJournalSize()
	{
		return journal.Count;
	}
	
	/// <summary>
	/// The i-th quest of the journal, the latest updated first
	/// </summary>
	public static JournalEntry GetJournalEntry(int i)
	{
		if (i >= 0 && i < journal.Count)
		{
			return (JournalEntry)journal[i];
		}
		
		return null;
	}
	
	/// <summary>
	/// Marks a quest read
	/// </summary>
	public static void ReadJournalEntry(JournalEntry je)
	{
		je.isRead = true;
	}
	
	/// <summary>
	/// Number of unread quests among the active (0) or the completed (1) ones
	/// </summary>
	public static int GetUnreadCount(int journalType)
	{
		int count = 0;
		for (int i=0; i<journal.Count; i++)
		{
			JournalEntry je = (JournalEntry)journal[i];
			if (!je.isRead && je.complete == (journalType == 1))
			{
				count++;
			}
		}
		return count;
	}
	
	/// <summary>
	/// Saves the journal with the game
	/// </summary>
	public static void OnSaveData()
	{
		ByteStream data = new ByteStream();
		data.WriteInt(journal.Count);
		for (int i=0; i<journal.Count; i++)
		{
			JournalEntry je = (JournalEntry)journal[i];
			data.WriteString(je.tag);
			data.WriteBool(je.isRead);
			data.WriteStringArray((string[])je.entries.ToArray(typeof(string)));
		}
		
		Game.SetObjectData("_Journal", data.ToArray());
	}
	
	/// <summary>
	/// Loads the journal of the game
	/// </summary>
	public static void OnLoadData()
	{
		Clear();
		
		int uidType;
		byte[] byteData;
		if (Game.GetObjectData(null, "_Journal", out uidType, out byteData))
		{
			ByteStream stream = new ByteStream(byteData);
			int questCount = stream.ReadInt();
			for (int i=0; i<questCount; i++)
			{
				JournalEntry je = (JournalEntry)quests[stream.ReadString()];
				bool isRead = stream.ReadBool();
				string[] entries = stream.ReadStringArray();
				
				if (je != null)
				{
					for (int j=0; j<entries.Length; j++)
					{
						AddEntry(je, entries[j]);
					}
					je.isRead = isRead;
					journal.Add(je);
				}
			}
		}
	}
	
	/// <summary>
	/// Empties the journal
	/// </summary>
	public static void Clear()
	{
		journal.Clear();
		foreach (JournalEntry je in quests.Values)
		{
			je.entries.Clear();
			je.text = string.Empty;
			je.complete = false;
			je.isRead = false;
		}
	}
	
	private static void AddEntry(JournalEntry je, string entry)
	{
		string key = je.tag + "|" + entry;
		if (entryTexts.ContainsKey(key))
		{
			je.entries.Add(entry);
			je.text = (je.text.Length > 0) ? ((string)entryTexts[key] + "\n\n" + je.text) : (string)entryTexts[key];
			je.complete |= (bool)entryCompletes[key];
		}
	}
}
