/*
 * Runs a conversation as a GUI window. Show loads a conversation into a ConversationEngine,
 * records the speaker and camera, and opens the window. OnGUI then repaints every frame, drawing
 * the speaker's name, any engine message, the current line and its reply buttons to the right of
 * the camera's viewport. Choosing a reply advances the engine, and the window closes when the
 * engine has no next step, there is no speaker text, or a line has no replies. Close notifies the
 * speaker and stops the conversation with true, while Abort skips the notice, ends any cutscene
 * and passes false.
 */
using UnityEngine;

public class ConversationWindow : Window
{
    public Texture[] convoReplyIcons;

	/// <summary>
	/// Created in Init, so Show and OnGUI rely on Init having run first.
	/// </summary>
	private ConversationEngine engine;
	/// <summary>
	/// Viewport width fraction saved in Show and turned into pixels each frame; the left pane gets
	/// that width and the conversation panel gets the rest of the screen.
	/// </summary>
	private float cameraViewportWidth;

	/// <summary>
	/// Set by Show and cleared on the first frame that has speaker text, so the fade or unblank
	/// happens once per conversation.
	/// </summary>
	private bool screenBlank;
	private bool fadeScreenOnOpen;
	
	protected override void Init()
	{
		engine = new ConversationEngine();
	}
	
	/// <summary>
	/// Does nothing unless both speaker and convoFile are non-null.
	/// </summary>
	public void Show(GameObject speaker, Camera cam, Conversation convoFile, bool fade)
	{
		if (speaker != null && convoFile != null)
		{
			screenBlank = true;
			fadeScreenOnOpen = fade;
			
			SceneObject speak = (SceneObject)speaker.GetComponent(typeof(SceneObject));
			
			engine.Load(convoFile.ConversationFile.text);
			
			engine.Owner = speak;
			engine.Camera = cam;
			cameraViewportWidth = cam.rect.width;
			
			PlaySound(Player.GUI.guiSoundOpenWindow);
			Open();
		}
	}
	
	protected override void SetupCameras()
	{
		Player.Camera1.Use(false);
		Player.Camera2.Use(true);
	}
	
	protected override void OnGUI()
	{
		base.OnGUI();
		
        GUIStyle messageStyle = GUI.skin.GetStyle("Conv_Message");

        //get window bounds
        int titleHeight = WindowStyle.TitleHeight;
        int leftPaneWidth = WindowStyle.PixelsWide(cameraViewportWidth);
        int convoWidth = Screen.width - leftPaneWidth;

        PaintTopBevelBox(leftPaneWidth, 0, Screen.width - leftPaneWidth, titleHeight);
        PaintBackground(new Rect(leftPaneWidth, titleHeight, convoWidth, Screen.height - titleHeight), WindowBackground);
        PaintEdge(leftPaneWidth, titleHeight, Screen.height - titleHeight);

        // Uses Unity's object-to-bool test, so a missing or destroyed speaker gives a null title.
        string name = (engine.Speaker ? engine.Speaker.DisplayName : null);
        PaintTitleCenter(WindowStyle.LeftTitle(leftPaneWidth, 0), name);

        if (ConversationEngine.Message != null)
        {
            //paint a black outline version first for contrast
            Color hold = GUI.color;
            // A black copy drawn one pixel down and right sits behind the coloured text as a
            // shadow.
            GUI.color = Color.black;
            GUI.Label(new Rect(1, 1, leftPaneWidth, WindowStyle.TextHeight), ConversationEngine.Message, messageStyle);
            GUI.color = ConversationEngine.MessageColor;
            GUI.Label(new Rect(0, 0, leftPaneWidth, WindowStyle.TextHeight), ConversationEngine.Message, messageStyle);
            GUI.color = hold;
        }

		ConversationText speak = engine.GetSpeakerText();
		if (speak != null)
		{
			if (screenBlank)
			{
				screenBlank = false;
				if (fadeScreenOnOpen)
				{
					Player.HUD.FadeFromBlack();
				}
				else
				{
					Player.HUD.BlankScreen(false);
				}
            }

            //speech height leaves room for four lines of reply buttons
            int replyButtonLinesHeight = WindowStyle.ButtonHeight * 4;
            // For example, with a ButtonHeight of 30 the reply area is 120 pixels, so a 600-pixel
            // screen with a 20-pixel title leaves a 460-pixel speech box.
            int conversationHeight = Screen.height - titleHeight - replyButtonLinesHeight;
		    int padding = WindowStyle.PixelsFromBottom(replyButtonLinesHeight);

            if (!ConversationEngine.Paused)
            {
                GUIStyle box = GetBoxStyle(speak.font);
                GUI.Box(new Rect(leftPaneWidth + 2 * WindowStyle.Padding, titleHeight, convoWidth - 2 * WindowStyle.Padding, conversationHeight), speak.text, box);
            }

			if (!ConversationEngine.Paused)
			{
				//replies
				int replyCount = 0;
				for (int c = 1; c <= engine.MaximumNumberOfReplies; c ++)
				{
					ConversationText reply = engine.GetReplyText(c);
					if (reply != null)
					{
						replyCount ++;
					
						//position that is always valid
						int y = padding + (WindowStyle.ButtonHeight * (c - 1));
                        if (ReplyButton(WindowStyle.LeftButton(leftPaneWidth + WindowStyle.Padding, y), reply))
						{
							PlaySound(Player.GUI.guiSoundClickButton);
							// A false result means the conversation has nowhere to go.
							if (!engine.ChooseReply(c))
							{
								Close();
							}
							// Once the engine has moved on, this stops the loop from drawing or
							// accepting further replies for the old line this frame.
							break;
						}
					}
				}
			
				//should have some replies for every line
				if (replyCount <= 0)
				{
                    Debug.Log("ERROR: no replies to line - " + speak.text);
					Close();
				}
			}
		}
		else
		{
			Close();
		}
	}
	
    private bool ReplyButton(Rect r, ConversationText replyText)
	{
		GUIStyle b = GUI.skin.GetStyle("Dflt_button");
        GUIStyle t = GUI.skin.GetStyle("Dflt_Label");

        if (replyText.font == (int)ConversationTextType.Italics)
        {
            t = GUI.skin.GetStyle("Dflt_LabelItalics");
        }
        float multiplier = WindowStyle.GetIconSizeMultiplier();

        bool press = GUI.Button(r, string.Empty, b);
        // Offsets are scaled by the multiplier; with a multiplier of 2 the icon is 20 pixels
        // square, placed 30 pixels right and 26 pixels down.
        GUI.DrawTexture(new Rect(r.xMin + multiplier * 15.0f, r.yMin + multiplier * 13.0f, multiplier * 10.0f, multiplier * 10.0f), convoReplyIcons[(int)replyText.icon]);
        GUI.Label(new Rect(r.xMin + multiplier * 30.0f, r.yMin + multiplier * 6.0f, r.width, r.height), replyText.text, t);

		return press;
	}
	
	private GUIStyle GetBoxStyle(int font)
	{
        if (font == (int)ConversationTextType.Bold)
		        return GUI.skin.GetStyle("Conv_box_bold");
        else if (font == (int)ConversationTextType.Italics)
		        return GUI.skin.GetStyle("Conv_box_italic");
        // Used for any font value other than bold or italics.
        return GUI.skin.GetStyle("Conv_box");
    }
	
	protected override void Close()
	{
		if (engine.Owner != null)
		{
			// DontRequireReceiver lets owners without an OnConversationEnd handler pass silently.
			engine.Owner.SendMessage("OnConversationEnd", SendMessageOptions.DontRequireReceiver);
		}
		
		engine.Close();
		base.Close();
		Player.Character.ActionStopConversation(true);
	}
	
	public void Abort()
	{
		Cutscene.Playing = false;
		
		engine.Close();
		base.Close();
		Player.Character.ActionStopConversation(false);
	}
}
