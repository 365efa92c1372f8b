/*
 * Handles pickup of a quest item: after the base pickup handling, each non-null journal or codex
 * string is split into list items 1 and 2, which go to the journal or codex engine as title and
 * text.
 */
using UnityEngine;

public class InventoryItemQuest : InventoryItem
{
        public string			journalEntry;
        public string			codexEntry;
		/// <summary>
		/// Type returns this field, so a quest item reports "Item" unless the field is set to
		/// something else on the instance.
		/// </summary>
		public string			type = "Item";

        public override string Type { 
		    get { return type; } 
		}

        public override void OnItemPickup()
        {
            base.OnItemPickup();

            // Add the entry to the player's journal.
            if (journalEntry != null)
            {
                string title = Script.GetListItem(journalEntry, 1);
                string text = Script.GetListItem(journalEntry, 2);
                JournalEngine.AddJournalEntry(title, text);
            }

            // Add the entry to the player's codex.
            if (codexEntry != null)
            {
                string title = Script.GetListItem(codexEntry, 1);
                string text = Script.GetListItem(codexEntry, 2);
                CodexEngine.AddCodexEntry(title, text);
            }
        }
}
