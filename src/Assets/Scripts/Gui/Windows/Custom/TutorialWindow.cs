/*
 * Shows a series of numbered tutorial screens in a fading, bordered box, and reveals HUD buttons
 * one at a time as the player moves through them. Show, either at once or after a delay, opens the
 * window, reveals the first screen's HUD button and restarts the fade. Update then raises the
 * alpha that OnGUI draws with. Screen 0 asks whether to run the tutorial. Each later screen either
 * continues to the next one or closes the window. Screen text and whether a screen continues both
 * come from the same offset index.
 */
using UnityEngine;
using System.Collections;

public class TutorialWindow : Window
{
    const int numTextLines = 5;

    /// <summary>
    /// Opacity for every control drawn in OnGUI; it starts at 0 and Update raises it to 1. Both
    /// fields are set again only by Show.
    /// </summary>
    float fadeAlpha;
    int screenNum;

    public TutorialWindow()
    {
    }

    // Function to display the window at the given tutorial screen.
    public void Show( int screen)
    {
        // Show the GUI
        Open();

        ConfigureHUD( screen);

        fadeAlpha = 0;
        // Resetting to 0 restarts the fade on every Show. Moving to the next screen with Continue
        // or Yes does not reset it, so only the first screen fades in.
        screenNum = screen;
    }
    /// <summary>
    /// Switches the view from Camera2 to Camera1 for this window.
    /// </summary>
    protected override void SetupCameras()
    {
        Player.Camera2.Use(false);
        Player.Camera1.Use(true);
    }
    /// <summary>
    /// A positive delay waits through the coroutine before showing; zero or a negative delay shows
    /// at once. The tutorial sound plays in both cases, right before Show.
    /// </summary>
    public void Show( int screen, float delay)
    {
        if( delay > 0)
        {
            StartCoroutine( ShowAfterDelay( screen, delay));
        }
        else
        {
            PlaySound( Player.GUI.guiSoundTutorial);
            Show( screen);
        }
    }

    private IEnumerator ShowAfterDelay( int screen, float delay)
    {
        // Delay
        yield return new WaitForSeconds( delay);

        // Then play sound and show
        PlaySound( Player.GUI.guiSoundTutorial);
        Show( screen);
    }

    public void Update()
    {
        // Slowly fade window in
        if( fadeAlpha < 1)
        {
            // Summing frame times brings the alpha from 0 to 1 in about one second. At 60 frames
            // per second that is about 0.0167 per frame, or about 60 frames. Clamp01 keeps the
            // last step from going past 1.
            fadeAlpha += Time.deltaTime;
            fadeAlpha = Mathf.Clamp01( fadeAlpha);
        }
    }

    // GUI for the window
    protected override void OnGUI()
    {
        // Display base window graphics
        base.OnGUI();

        GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
        GUIStyle textStyle = GUI.skin.GetStyle("Menu_box");

        // Get the right piece of text
        string text = GetTutorialText( screenNum);
        bool isContinued = GetIsContinued( screenNum);

        Color lastColor = GUI.color;
        // Only alpha changes, so everything drawn after this keeps its tint and fades together.
        GUI.color = new Color( lastColor.r, lastColor.g, lastColor.b, fadeAlpha);

        // Draw a semitransparent box in the center of the screen
        Rect windowRect = WindowStyle.CenterWindow( 5, 0.75f);
        PaintBackground( windowRect, WindowBackground);

        int borderWidth = WindowStyle.GetIconSize( 3);
        int borderWide = (int)(windowRect.xMax - windowRect.xMin);
        int borderHigh = (int)(windowRect.yMax - windowRect.yMin);
        
        // Four strips along the top, right, left and bottom edges. Each is as thick as a size-3
        // icon, so they overlap at the corners.
        GUI.DrawTexture( new Rect( windowRect.xMin, windowRect.yMin, borderWide, borderWidth), Player.GUI.guiEdgeLight);
        GUI.DrawTexture( new Rect( windowRect.xMax - borderWidth, windowRect.yMin, borderWidth, borderHigh), Player.GUI.guiEdgeLight);
        GUI.DrawTexture( new Rect( windowRect.xMin, windowRect.yMin, borderWidth, borderHigh), Player.GUI.guiEdgeLight);
        GUI.DrawTexture( new Rect( windowRect.xMin, windowRect.yMax - borderWidth, borderWide, borderWidth), Player.GUI.guiEdgeLight);

        // Top section to display the text
        int textWidth = (int)(windowRect.width * 0.97f);
        // Centers text that is 97% of the box width. For a box 1000 wide, textWidth is 970 and
        // textLeft is 15.
        int textLeft = (int)(windowRect.width - textWidth) / 2;
        Rect textRect = new Rect( windowRect.xMin + textLeft, windowRect.yMin + WindowStyle.Padding, textWidth, 3 * WindowStyle.TextHeight);

        // Description
        GUI.Box( textRect, text, textStyle);

        // Determine the appropriate bottom bar
        int bottom = (int)windowRect.yMax - WindowStyle.ButtonHeight - 2 * WindowStyle.Padding;
        // Inset of 5% of the window width on each side, so the button grids stay inside the box
        // borders.
        int pad = (int)(0.05f * windowRect.width);
        int left = (int)windowRect.x + pad;
        int right = (int)windowRect.xMax - pad;

        if( screenNum == 0)
        {
            // Mostly the start-up screen
            if( GUI.Button( WindowStyle.ButtonGrid( 0, 2, left, right, bottom), "Yes", buttonStyle))
            {
                PlaySound( Player.GUI.guiSoundClickButton);
                // Pre-increment moves to screen 1 first, so ConfigureHUD reveals the joystick
                // button for the screen now showing.
                ConfigureHUD( ++screenNum);
            }

            if( GUI.Button( WindowStyle.ButtonGrid( 1, 2, left, right, bottom), "No", buttonStyle))
            {
                PlaySound( Player.GUI.guiSoundClickButton);

                // Turn the tutorial off
                Settings.Tutorial = false;
                // Saving straight away keeps the player's "No" for later sessions.
                Settings.Save();
                Close();
            }
        }

        if( screenNum != 0)
        {
            // Determine if there is a continuation
            Rect buttonRect = new Rect( WindowStyle.ButtonGrid( 1, 3, left, right, bottom));

            if( isContinued)
            {
                // Continue to next screen
                if( GUI.Button( buttonRect, "Continue", buttonStyle))
                {
                    PlaySound( Player.GUI.guiSoundClickButton);
                    ConfigureHUD( ++screenNum);
                }
            }
            else
            {
                // Close window
                if( GUI.Button( buttonRect, "Close", buttonStyle))
                {
                    PlaySound( Player.GUI.guiSoundClickButton);
                    Close();
                }
            }
        }
    }

    private string GetTutorialText( int screenNum)
    {
        // Screen numbers map one-to-one onto talk table entries. Screen 0 reads entry 31 and
        // screen 2 reads entry 33.
        int stringIndex = 31 + screenNum;

        return TalkTable.Get( stringIndex);
    }

    private bool GetIsContinued( int screenNum)
    {
        int stringIndex = 31 + screenNum;
        // With the same offset, screens 2, 5, 6, 7 and 9 get Continue. Every other screen other
        // than 0 ends with Close.
        if( stringIndex == 33 ||
            stringIndex == 36 ||
            stringIndex == 37 ||
            stringIndex == 38 ||
            stringIndex == 40)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Screens 0, 6, 8, 15, and any screen above 16, reveal no new button. Screens 4, 5, 9 and 13
    /// all show the Action button again.
    /// </summary>
    private void ConfigureHUD( int screenNum)
    {
        // Guide the user through the HUD and show pertinent buttons only at that time
        if( screenNum == 1)
        {
            Player.HUD.ShowButton( HudButtonType.Joystick);
        }
        else if( screenNum == 2)
        {
            Player.HUD.ShowButton( HudButtonType.Player);
        }
        else if( screenNum == 3)
        {
            Player.HUD.ShowButton( HudButtonType.ActionBar);
        }
        else if( screenNum == 4)
        {
            Player.HUD.ShowButton( HudButtonType.Action);
        }
        else if( screenNum == 5)
        {
            Player.HUD.ShowButton( HudButtonType.Action);
        }
        else if( screenNum == 7)
        {
            Player.HUD.ShowButton( HudButtonType.Companion);
        }
        else if( screenNum == 9)
        {
            Player.HUD.ShowButton( HudButtonType.Action);
        }
        else if( screenNum == 10)
        {
            Player.HUD.ShowButton( HudButtonType.QuickBar);
        }
        else if( screenNum == 11)
        {
            Player.HUD.ShowButton( HudButtonType.Critical);
        }
        else if( screenNum == 12)
        {
            Player.HUD.ShowButton( HudButtonType.Player);
        }
        else if( screenNum == 13)
        {
            Player.HUD.ShowButton( HudButtonType.Action);
        }
        else if( screenNum == 14)
        {
            Player.HUD.ShowButton( HudButtonType.Companion);
        }
        else if( screenNum == 16)
        {
            Player.HUD.ShowButton( HudButtonType.Levelup);
        }
        // Ignore the HUD for the rest
    }
}
