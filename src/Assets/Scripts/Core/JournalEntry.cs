using System.Collections;

/// <summary>
/// A quest of the journal: its title, the text of the entries added so far (latest first) and its state
/// </summary>
public class JournalEntry
{
	public string tag;
	public string title;
	public string text;
	public bool critical;
	public bool complete;
	public bool isRead;
	public ArrayList entries = new ArrayList();		// tags of the entries added
}
