/// <summary>
/// A line of a conversation as ConversationWindow shows it: the speaker's words or one of the player's replies
/// </summary>
public class ConversationText
{
    // The words, with the custom tokens filled in
    public string text;

    // A ConversationTextType
    public int font = (int)ConversationTextType.Normal;

    // Index of the reply's icon
    public int icon;
}
