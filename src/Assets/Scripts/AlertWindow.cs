using System.Collections;
using UnityEngine;

/// <summary>
/// The catch-all alert window used pop-up from simple messages.
/// </summary>
public class AlertWindow : Window
{
    /// <summary>
    /// The alpha of the fadein.
    /// </summary>
    private float fadeAlpha;

    /// <summary>
    /// The talk table index of the window title.
    /// </summary>
    private int tlkTitleIndex;

    /// <summary>
    /// The talk table index of the message to write to the window.
    /// </summary>
    private int tlkTextIndex;

    /// <summary>
    /// The number of lines in the text area.
    /// </summary>
    private const int numTextLines = 7;

    public AlertWindow()
    {
    }

    /// <summary>
    /// Shows the window immediately.
    /// </summary>
    public void Show(int tlkTitle, int tlkText)
    {
        Open();

        // set state
        fadeAlpha = 0.0f;
        tlkTitleIndex = tlkTitle;
        tlkTextIndex = tlkText;
    }

    /// <summary>
    /// Queues the window's opening.
    /// </summary>
    public void Show(int tlkTitle, int tlkText, float delay)
    {
        // do we popup immediately?
        if (delay > 0.0f)
        {
            // nope, do it after a delay
            StartCoroutine(ShowAfterDelay(tlkTitle, tlkText, delay));
        }
        else
        {
            // yes, pop it up immediately
            PlaySound(Player.GUI.guiSoundTutorial);
            Show(tlkTitle, tlkText);
        }
    }

    protected override void SetupCameras()
    {
        Player.Camera2.Use(false);
        Player.Camera1.Use(true);
    }

    /// <summary>
    /// Queues the window's opening.
    /// </summary>
    private IEnumerator ShowAfterDelay(int tlkTitle, int tlkText, float delay)
    {
        // wait for specified time
        yield return new WaitForSeconds(delay);

        // pop it up immediately
        PlaySound(Player.GUI.guiSoundTutorial);
        Show(tlkTitle, tlkText);
    }
    #region Update & Rendering
    /// <summary>
    /// Advances the fadein.
    /// </summary>
    public void Update()
    {
        // handle the fadein
        if (fadeAlpha < 1.0f)
        {
            // increment by specified seconds
            fadeAlpha += Time.deltaTime;

            // make sure it doesn't go over one
            fadeAlpha = Mathf.Clamp01(fadeAlpha);
        }
    }

    /// <summary>
    /// Paints the GUI object.
    /// </summary>
    protected override void OnGUI()
    {
        base.OnGUI();

        GUIStyle buttonSkin = GUI.skin.GetStyle("Dflt_ButtonCenter");
        GUIStyle textSkin = GUI.skin.GetStyle("Menu_box");

        // apply the fadein alpha to the color
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, this.fadeAlpha);

        // draw the window itself
        Rect rect = WindowStyle.CenterWindow(numTextLines, 0.7f);
        PaintBackground(rect, WindowBackground);

        // calculate scaling for the edges
        int T = WindowStyle.GetIconSize(3);
        int W = (int)(rect.xMax - rect.xMin);
        int H = (int)(rect.yMax - rect.yMin);

        // paint over the edges because textures startup at the corners
        GUI.DrawTexture(new Rect(rect.xMin, rect.yMin, W, T), Player.GUI.guiEdgeLight);
        GUI.DrawTexture(new Rect(rect.xMax - T, rect.yMin, T, H), Player.GUI.guiEdgeLight);
        GUI.DrawTexture(new Rect(rect.xMin, rect.yMin, T, H), Player.GUI.guiEdgeLight);
        GUI.DrawTexture(new Rect(rect.xMin, rect.yMax - T, W, T), Player.GUI.guiEdgeLight);

        // draw the window title
        string s1 = TalkTable.Get(tlkTitleIndex);
        Rect r1 = new Rect(rect.xMin, rect.yMin + 2 * WindowStyle.Padding, W, WindowStyle.TitleHeight);
        PaintTitleCenter(r1, s1);

        // draw the text display area
        string s2 = TalkTable.Get(tlkTextIndex);
        int w2 = (int)(rect.width * 0.95f);
        int x2 = (int)(rect.width - w2) / 2;
        int y2 = (int)(rect.yMin + WindowStyle.TitleHeight + 3 * WindowStyle.Padding);
        int h2 = (int)(rect.yMax - rect.yMin - 2 * (WindowStyle.TitleHeight + 2 * WindowStyle.Padding));
        Rect r2 = new Rect(rect.xMin + x2, y2, w2, h2);

        // draw the message
        GUI.Box(r2, s2, textSkin);

        // draw the close button
        int heightButton = (int)rect.yMax - WindowStyle.ButtonHeight - 2 * WindowStyle.Padding;
        int delta = (int)(0.05f * rect.width);
        int sideLeft = (int)rect.x + delta;
        int sideRight = (int)rect.xMax - delta;

        Rect closeButton = new Rect(WindowStyle.ButtonGrid(1, 3, sideLeft, sideRight, heightButton));
        if (GUI.Button(closeButton, "Close", buttonSkin))
        {
            PlaySound(Player.GUI.guiSoundClickButton);
            Close();
        }
    }
    #endregion
}
