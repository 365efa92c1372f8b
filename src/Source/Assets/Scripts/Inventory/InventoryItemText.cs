/*
 * Handles a readable item whose text comes from an XML TextAsset and whose pickup can add entries
 * to the player's codex and journal. GetText parses the asset and returns the inner text of a Text
 * element nested under two N elements, or null when no asset is assigned. On pickup the base
 * handling runs first. Then each non-null entry string is split into a title and a text through
 * Script.GetListItem.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class InventoryItemText : InventoryItem
{
        public Color			TextColor = Color.white;
        public TextAsset		TextFile;
        public Texture			WindowTexture;
        public string			codexEntry;
        public string			journalEntry;
		public string			type = "Book";

        public override string Type { 
		    get { return type; } 
		}

	#region Behaviors

	    public override bool IsReadable()
        {
            return (TextFile != null);
        }

        public virtual string GetText()
        {
            string text = null;

            if (TextFile != null)
            {
                StringReader reader = new System.IO.StringReader(TextFile.text);

                XmlDocument doc = new XmlDocument();
                doc.Load(reader);

                // SelectSingleNode returns null for an absent path, so this chain expects the
                // asset to hold a root N, a child N and a Text element in that layout.
                XmlNode xmlnode = doc.SelectSingleNode("N");
                XmlNode xmlelement = xmlnode.SelectSingleNode("N");
                XmlNode xmlchild = xmlelement.SelectSingleNode("Text");
                text = xmlchild.InnerText;
            }

            return (text);
        }

    #region IInventoryItemHandler implementation

    public override void OnItemPickup()
    {
        base.OnItemPickup();

        // Add the entry to the player's codex.
        if (codexEntry != null)
        {
            string title = Script.GetListItem(codexEntry, 1);
            string text = Script.GetListItem(codexEntry, 2);
            CodexEngine.AddCodexEntry(title, text);
        }

        // Add the entry to the player's journal.
        if (journalEntry != null)
        {
            string title = Script.GetListItem(journalEntry, 1);
            string text = Script.GetListItem(journalEntry, 2);
            JournalEngine.AddJournalEntry(title, text);
        }
    }

    #endregion

    #endregion
}
