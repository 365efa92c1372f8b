/// <summary>
/// One codex record: XML text fields plus reveal and read flags.
/// </summary>
internal class CodexEntry
{
	public string category;
	public string tag;
	public string text;
	public string title;
	public int xp;
	public bool isVisible;
	public bool isRead;
}
