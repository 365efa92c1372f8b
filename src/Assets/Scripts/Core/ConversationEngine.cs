using System;
using System.IO;
using System.Xml;
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays a conversation file for ConversationWindow. The file (Conversation.ConversationFile) is a tree of lines:
/// <code>
/// &lt;N&gt;                                        the conversation
///   &lt;N&gt;                                      a line of the speaker: the first opening line whose conditions hold is said
///     &lt;Text Id="deal" Speaker="Ashe" Font="Italics"&gt;words&lt;/Text&gt;   Id, Speaker (another object's name), Font are optional
///     &lt;If Call="CNC_HasItem" Param="it_key" Not="1"/&gt;                   conditions: all must hold
///     &lt;Do Call="CNA_GiveCoins" Param="10"/&gt;                              actions: run when the line is said or the reply chosen
///     &lt;N&gt;                                    a reply of the player: those whose conditions hold are offered
///       &lt;Text Icon="1" Goto="deal"&gt;words&lt;/Text&gt;  the line with that Id is said next, else the first line under
///       &lt;N&gt;...&lt;/N&gt;                           the reply whose conditions hold; with neither, the conversation ends
/// </code>
/// Conditions and actions are sent to the owner's object: its Conversation answers the CNC_ conditions and performs 
/// the CNA_ actions, its cv_* script the CNX_ ones. Param is the method's argument ("a|b" for several), empty if absent.
/// </summary>
public class ConversationEngine
{
    private const int MAXIMUM_REPLIES = 4;

    private static bool isPlaying = false;
    private static bool isPaused = false;
    private static string message = null;
    private static Color messageColor = Color.white;
    private static float fadeTime = 0.0f;
    private static Hashtable customTokens = new Hashtable();

    private XmlNode rootNode;
    private bool isStarted;
    private ConversationText speakerText;
    private ArrayList replies = new ArrayList();
    private ArrayList replyTexts = new ArrayList();
    private SceneObject owner;
    private SceneObject speaker;
    private Camera conversationCamera;

    /// <summary>
    /// Whether a conversation is running
    /// </summary>
    public static bool Playing
    {
        get { return isPlaying; }
    }

    /// <summary>
    /// Whether the conversation is held (the screen fades) and shows no words
    /// </summary>
    public static bool Paused
    {
        get { return isPaused; }
        set { isPaused = value; }
    }

    /// <summary>
    /// A message an action leaves for the player (coins received, approval...), cleared with the next reply
    /// </summary>
    public static string Message
    {
        get { return message; }
        set { message = value; }
    }

    /// <summary>
    /// The color of the message
    /// </summary>
    public static Color MessageColor
    {
        get { return messageColor; }
        set { messageColor = value; }
    }

    /// <summary>
    /// How long the screen stays black after the conversation
    /// </summary>
    public static float FadeTime
    {
        get { return fadeTime; }
        set { fadeTime = value; }
    }

    /// <summary>
    /// The object the conversation belongs to, which receives its conditions and actions
    /// </summary>
    public SceneObject Owner
    {
        get { return owner; }
        set { owner = value; }
    }

    /// <summary>
    /// The one saying the current line
    /// </summary>
    public SceneObject Speaker
    {
        get { return speaker; }
    }

    /// <summary>
    /// The closeup camera, turned to whoever speaks
    /// </summary>
    public Camera Camera
    {
        get { return conversationCamera; }
        set { conversationCamera = value; }
    }

    /// <summary>
    /// How many replies a line offers at most
    /// </summary>
    public int MaximumNumberOfReplies
    {
        get { return MAXIMUM_REPLIES; }
    }

    /// <summary>
    /// Replaces a token (such as "&lt;DogName&gt;") in the conversation's words
    /// </summary>
    public static void SetCustomToken(string token, string value)
    {
        customTokens[token] = value;
    }

    /// <summary>
    /// How far in front of a character the closeup camera stands, by the character's size
    /// </summary>
    public static float GetCameraDistance(GameObject target)
    {
        Character character = (Character)target.GetComponent(typeof(Character));
        if (character != null)
        {
            switch (character.size)
            {
                case SizeType.Tiny: return 1.0f;
                case SizeType.Small: return 1.5f;
                case SizeType.Large: return 3.0f;
                case SizeType.Huge: return 4.5f;
            }
        }
        return 2.0f;
    }

    /// <summary>
    /// Loads a conversation file and starts the conversation
    /// </summary>
    public void Load(string conversationString)
    {
        StringReader reader = new StringReader(conversationString);
        XmlDocument conversationFile = new XmlDocument();
        conversationFile.XmlResolver = null;
        conversationFile.Load(reader);
        reader.Close();

        rootNode = conversationFile.SelectSingleNode("N");
        isStarted = false;
        speaker = null;
        speakerText = null;
        replies.Clear();
        replyTexts.Clear();

        message = null;
        isPaused = false;
        isPlaying = true;
    }

    /// <summary>
    /// The words of the current line (the first time, the opening line is said); null when there is nothing to say
    /// </summary>
    public ConversationText GetSpeakerText()
    {
        if (!isStarted && isPlaying)
        {
            isStarted = true;
            Say(FindLine(rootNode));
        }
        return speakerText;
    }

    /// <summary>
    /// The n-th (from 1) reply offered for the current line, or null
    /// </summary>
    public ConversationText GetReplyText(int n)
    {
        if (n >= 1 && n <= replyTexts.Count)
        {
            return (ConversationText)replyTexts[n - 1];
        }
        return null;
    }

    /// <summary>
    /// Chooses the n-th reply: runs its actions and moves on; false when the conversation has come to its end
    /// </summary>
    public bool ChooseReply(int n)
    {
        if (n < 1 || n > replies.Count)
        {
            return false;
        }

        XmlNode reply = (XmlNode)replies[n - 1];
        message = null;
        RunActions(reply);

        // an action may have closed the conversation itself (teleport, store, dice game)
        if (!isPlaying)
        {
            return true;
        }

        XmlNode next;
        string target = GetAttribute(reply.SelectSingleNode("Text"), "Goto");
        if (target != null)
        {
            next = rootNode.SelectSingleNode("//N[Text/@Id='" + target + "']");
        }
        else
        {
            next = FindLine(reply);
        }

        if (next == null)
        {
            return false;
        }

        Say(next);
        return true;
    }

    /// <summary>
    /// Ends the conversation
    /// </summary>
    public void Close()
    {
        isPlaying = false;
        isPaused = false;
        message = null;
        speakerText = null;
        replies.Clear();
        replyTexts.Clear();
        customTokens.Clear();
    }

    // Says a line: its speaker turns up, its actions run, the replies whose conditions hold are offered
    private void Say(XmlNode line)
    {
        speakerText = null;
        replies.Clear();
        replyTexts.Clear();

        if (line == null)
        {
            return;
        }

        XmlNode text = line.SelectSingleNode("Text");
        SetSpeaker(GetAttribute(text, "Speaker"));
        RunActions(line);

        speakerText = MakeText(text);
        foreach (XmlNode reply in line.SelectNodes("N"))
        {
            if (replies.Count < MAXIMUM_REPLIES && CheckConditions(reply))
            {
                replies.Add(reply);
                replyTexts.Add(MakeText(reply.SelectSingleNode("Text")));
            }
        }
    }

    // The first line under the node whose conditions hold
    private XmlNode FindLine(XmlNode parent)
    {
        foreach (XmlNode line in parent.SelectNodes("N"))
        {
            if (CheckConditions(line))
            {
                return line;
            }
        }
        return null;
    }

    private bool CheckConditions(XmlNode node)
    {
        foreach (XmlNode condition in node.SelectNodes("If"))
        {
            bool result = Ask(GetAttribute(condition, "Call"), GetParameter(condition));
            if (GetAttribute(condition, "Not") == "1")
            {
                result = !result;
            }
            if (!result)
            {
                return false;
            }
        }
        return true;
    }

    private bool Ask(string conditionName, string parameter)
    {
        if (owner == null)
        {
            return false;
        }

        Conversation conversation = (Conversation)owner.GetComponent(typeof(Conversation));
        if (conversation == null)
        {
            return false;
        }

        owner.gameObject.SendMessage(conditionName, parameter, SendMessageOptions.DontRequireReceiver);
        return conversation.GetConditionResult();
    }

    private void RunActions(XmlNode node)
    {
        foreach (XmlNode action in node.SelectNodes("Do"))
        {
            if (owner != null)
            {
                owner.gameObject.SendMessage(GetAttribute(action, "Call"), GetParameter(action), SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    // The named object speaks the line (the owner when none is named); the camera turns to a new speaker
    private void SetSpeaker(string speakerName)
    {
        SceneObject next = owner;
        if (speakerName != null)
        {
            GameObject speakerObject = Script.GetObject(speakerName);
            if (speakerObject != null && speakerObject.GetComponent(typeof(SceneObject)) != null)
            {
                next = (SceneObject)speakerObject.GetComponent(typeof(SceneObject));
            }
        }

        if (speaker != null && next != speaker && next != null && conversationCamera != null)
        {
            PlayerCameraCloseup closeup = (PlayerCameraCloseup)conversationCamera.GetComponent(typeof(PlayerCameraCloseup));
            if (closeup != null)
            {
                closeup.FocusConversationCamera(next.gameObject);
            }
        }
        speaker = next;
    }

    private ConversationText MakeText(XmlNode text)
    {
        ConversationText line = new ConversationText();
        line.text = ReplaceTokens(text.InnerText.Trim());

        string font = GetAttribute(text, "Font");
        if (font != null)
        {
            line.font = (int)Enum.Parse(typeof(ConversationTextType), font);
        }

        string icon = GetAttribute(text, "Icon");
        if (icon != null)
        {
            line.icon = Convert.ToInt32(icon);
        }
        return line;
    }

    private string ReplaceTokens(string s)
    {
        foreach (DictionaryEntry token in customTokens)
        {
            s = s.Replace((string)token.Key, (string)token.Value);
        }
        return s;
    }

    private static string GetParameter(XmlNode node)
    {
        string parameter = GetAttribute(node, "Param");
        return (parameter != null) ? parameter : string.Empty;
    }

    private static string GetAttribute(XmlNode node, string attributeName)
    {
        if (node != null && node.Attributes[attributeName] != null)
        {
            return node.Attributes[attributeName].Value;
        }
        return null;
    }
}
