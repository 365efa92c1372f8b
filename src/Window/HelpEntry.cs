/// <summary>
/// A topic of the help file
/// </summary>
public class HelpEntry
{
	public string title;
	public string text;
}
