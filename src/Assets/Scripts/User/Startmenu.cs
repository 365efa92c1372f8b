/*
 * Runs the start scene's menu as a small state machine keyed on screenNum, which OnGUI switches on
 * each pass. Start picks the first screen: the logo, the main menu, or straight to loading when
 * another scene has left a pending save slot in the static slotToLoad. Loading goes through
 * LoadGame: a delayed call fades to black and stops the music, then moves to screen 3, whose OnGUI
 * calls LoadGame(0), which clears the slot and hands it to Game.Load. Update drives the main-menu
 * fade-in and flick scrolling of the save list, using layout fields that SetupScrollList fills.
 */
using UnityEngine;
using System.Collections;
using System.IO;

[RequireComponent(typeof(AudioSource))]
public class StartMenu : Window
{
    /// <summary>
    /// 0 logo, 1 main menu, 2 save list, 3 black screen then load, 4 settings, 5 license, 6 web and
    /// credits menu.
    /// </summary>
    private int screenNum;
    /// <summary>
    /// Alpha for the main menu only, ramped from 0 to 1 in Update.
    /// </summary>
    private float fadeAlpha;
    /// <summary>
    /// Guards screen 3 so that LoadGame(0) is issued once even though OnGUI runs several times per
    /// frame.
    /// </summary>
    private bool isLoading;

    /// <summary>
    /// Save-list layout set by SetupScrollList and shared by Update's flick handling and
    /// PaintListOfSavedGames.
    /// </summary>
    private int listHeight;
    private int listLeft;
    private int listTop;
    private int rowHeight;
    private int rowWidth;
    private int windowHeight;

    /// <summary>
    /// Set true by the logo screen at startup; Start clears it, so the Unity logo appears only on
    /// the first visit.
    /// </summary>
    public static bool showUnityLogo;
    /// <summary>
    /// Static, so it survives the scene load; -1 means no save is pending.
    /// </summary>
    public static int slotToLoad = -1;

    public Texture unityLogo;
    public Texture webIcon;
    public Texture settingsIcon;

    public AudioClip musicTrack1;
    public AudioClip musicTrack2;
    public AudioClip musicTrack3;

    protected override void Init()
    {
        base.enabled = true;
    }

    private void Start()
    {
        Player.HUD.Visible = false;

        // Turn off third person camera to avoid rendering highlighted objects.
        Player.Camera1.Use(false);
        Player.Camera2.Use(false);


        // A pending slot means this scene was entered only to load that save, so the menu is
        // skipped and screen 3 starts the load on its first OnGUI.
        if (slotToLoad != -1)
        {
            // Do not fade-in.
            fadeAlpha = 1f;

            // Skip to showing load game screen.
            screenNum = 3;

            // Reset scroll and touch - otherwise we get the same saved game loaded twice.
            ResetTouchLocation();

        }
        else
        {
            // A default male character is created only on the normal menu path.
            Player.Character.Create(GenderType.Male);

            // Fade from black in.
            fadeAlpha = 0f;
            screenNum = 1;
        }

        // Showing Unity logo? This happens only at application startup.
        if (showUnityLogo)
        {
            // ShowUnityLogo later moves to screen 1 and starts track 1, so music is deferred in
            // this branch.
            screenNum = 0;
            showUnityLogo = false;
            StartCoroutine(ShowUnityLogo(2f));
        }
        else
        {
            // Without the logo, the menu music starts at once.
            MusicPlay(1);
        }
    }


    private void Update()
    {
        // At 60 fps deltaTime is about 0.0167, so fadeAlpha reaches 1 after about 60 frames (one
        // second); on screen 2 the list responds to drags instead.
        if (screenNum == 1)
        {
            if (fadeAlpha < 1)
            {
                fadeAlpha += Time.deltaTime;
                fadeAlpha = Mathf.Clamp01(fadeAlpha);
            }
        }
        else if (screenNum == 2)
        {
            // Can drag and flick list.
            ProcessFlickEvents(listLeft, listTop, rowWidth, windowHeight, scrollMaximum, scrollMinimum, rowHeight);
        }
    }

    /// <summary>
    /// Play or change music track.
    /// </summary>
    /// <param name="trackNumber">Track Number 1-3.</param>
    public void MusicPlay(int trackNumber)
    {
        // Numbers other than 1 to 3 play nothing.
        if (trackNumber == 1)
        {
            Level.CurrentLevel.MusicPlay(MusicType.Background, musicTrack1);
        }

        if (trackNumber == 2)
        {
            Level.CurrentLevel.MusicPlay(MusicType.Background, musicTrack2);
        }

        if (trackNumber == 3)
        {
            Level.CurrentLevel.MusicPlay(MusicType.Background, musicTrack3);
        }
    }

    protected override void OnGUI()
    {
        base.OnGUI();

        // Styles are looked up on every OnGUI pass from the active skin.
        GUIStyle textButtonStyle = GUI.skin.GetStyle("Menu_button");
        GUIStyle clearButtonStyle = GUI.skin.GetStyle("Dflt_ButtonClear");
        GUIStyle versionStyle = GUI.skin.GetStyle("Menu_version");

        // Unity logo.
        if (screenNum == 0)
        {
            GUI.DrawTexture(WindowStyle.FullScreen, WindowBackground);
            GUI.DrawTexture(WindowStyle.CenterImage(0.5f, 0.5f, 288, 120), unityLogo);
        }
        // Start menu.
        else if (screenNum == 1)
        {
            // Tell OnGUI to use custom alpha value.
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, fadeAlpha);

            // Show three to four principle buttons.
            int offset = 0;

            // Option to continue game?
            if (GameDirectory.ContainsSave(GameDirectory.GetLastSaveSlot()))
            {
                // With a save present, Continue takes row 0 and every other button shifts down one
                // row.
                offset = 1;
            }

            // Passing 4 rather than 3 keeps the taller column vertically centred when Continue is
            // shown.
            var numSummed = GetButtonListTop(3 + offset);

            if (GameDirectory.ContainsSave(GameDirectory.GetLastSaveSlot()))
            {
                // GUI.Button is evaluated first, so the button still draws while the window is
                // inactive, but a click does nothing.
                if (GUI.Button(WindowStyle.CenterButtonGrid(0, numSummed, 0.4f), "Continue Game", textButtonStyle) && Active)
                {
                    PlaySound(Player.GUI.guiSoundClickButton);
                    // The last-used slot becomes the pending slot, and the 0.5 s delay fades and
                    // stops music before screen 3 loads it.
                    slotToLoad = GameDirectory.GetLastSaveSlot();

                    // Save menu button screen and load game after fade duration.
                    LoadGame(0.5f);
                }
            }

            if (GUI.Button(WindowStyle.CenterButtonGrid(0 + offset, numSummed, 0.4f), "New Game", textButtonStyle) && Active)
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                // The CreationWindow component on this same object takes over; disabling this
                // window stops its OnGUI, so the menu is no longer drawn.
                CreationWindow window = (CreationWindow)GetComponent(typeof(CreationWindow));
                base.enabled = false;
                window.Show();
            }

            if (GUI.Button(WindowStyle.CenterButtonGrid(1 + offset, numSummed, 0.4f), "Load Game", textButtonStyle) && Active)
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                // Prepare variables for scroll view.
                SetupScrollList(Constants.NUM_SAVE_SLOTS);
                // SetupScrollList must run first so that Update and the list painter use current
                // layout values.
                screenNum = 2;
            }

            if (GUI.Button(WindowStyle.CenterButtonGrid(2 + offset, numSummed, 0.4f), "Store and Free Stuff", textButtonStyle) && Active)
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                // Initialize runs only if the player character has a LicenseWindow; screen 5
                // handles its absence.
                LicenseWindow window = Player.Character.GetComponent(typeof(LicenseWindow)) as LicenseWindow;
                    if (window != null)
                    {
                        window.Initialize();
                    }
                screenNum = 5;
            }

            // Corner icons are 1.5 button heights square and sit one Padding above the bottom
            // edge.
            int size = (int)(WindowStyle.ButtonHeight * 1.5f);
            var top = WindowStyle.PixelsFromBottom(size + WindowStyle.Padding);

            // Web menu.
            int spacingHorizontal = WindowStyle.Padding * 2;
            GUI.DrawTexture(new Rect(spacingHorizontal, top, size, size), webIcon);
            // A transparent button over the same rect makes the drawn icon clickable.
            if (GUI.Button(new Rect(spacingHorizontal, top, size, size), string.Empty, clearButtonStyle) && Active)
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                screenNum = 6;
            }

            // Settings menu.
            GUI.DrawTexture(new Rect(Screen.width - size - spacingHorizontal, top, size, size), settingsIcon);
            // The settings icon mirrors the web icon, inset from the right edge.
            if (GUI.Button(new Rect(Screen.width - size - spacingHorizontal, top, size, size), string.Empty, clearButtonStyle) && Active)
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                screenNum = 4;
            }

            if (Settings.DebugMode)
            {
                // The debug buttons build a preset character and skip creation; the other
                // main-menu buttons are not shown as debug-only.
                if (GUI.Button(new Rect(Screen.width - 120, 0, 120, WindowStyle.ButtonHeight), "Male", textButtonStyle) && Active)
                {
                    PlaySound(Player.GUI.guiSoundClickButton);
                    Player.Character.BuildDebugCharacter(GenderType.Male);
                    screenNum = 3;
                    // screenNum is set to 3 first, so the black screen is drawn on the next pass.
                    StartDebugGame();
                }
                if (GUI.Button(new Rect(0, 0, 120, WindowStyle.ButtonHeight), "Female", textButtonStyle) && Active)
                {
                    PlaySound(Player.GUI.guiSoundClickButton);
                    Player.Character.BuildDebugCharacter(GenderType.Female);
                    screenNum = 3;
                    StartDebugGame();
                }
            }

            // The build number is drawn on both the main menu and screen 6.
            GUI.Label(WindowStyle.CenterText(0.95f), Game.Instance.buildNumber, versionStyle);
        }
        // Select game to load.
        else if (screenNum == 2)
        {
            // The title bar, dark body and bottom bar are painted before the list, so the list
            // draws over the background.
            PaintTopBevelBox(0, 0, Screen.width, WindowStyle.TitleHeight);
            PaintBackground(new Rect(0, WindowStyle.TitleHeight, Screen.width, Screen.height - WindowStyle.TitleHeight), Player.GUI.guiBackgroundDark);
            PaintTitleCenter(WindowStyle.CenterText(0), "Load Game");

            PaintBottomBevelBox(0, Screen.height - WindowStyle.ButtonHeight, Screen.width, WindowStyle.ButtonHeight);
            PaintListOfSavedGames();

            int bottom = WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight);
            // Cancel only returns to the menu; it leaves the scroll state as it is for the next
            // time the list opens.
            if (GUI.Button(WindowStyle.LeftButtonGrid(1, 3, 0, bottom), "Cancel", textButtonStyle) && Active)
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                screenNum = 1;
            }
        }
        // Wait fade in loading screen.
        else if (screenNum == 3)
        {
            // The screen stays black until the loaded scene replaces this one.
            PaintBlackScreen();

            if (!isLoading)
            {
                isLoading = true;
                // With delay 0, LoadGame calls Game.Load straight away using the pending slot.
                LoadGame(0);
            }
        }
        // Settings configuration.
        else if (screenNum == 4)
        {
            // The settings UI is painted only if the player character carries a SettingsWindow,
            // but the Close button is always shown.
            var window = Player.Character.GetComponent(typeof(SettingsWindow)) as SettingsWindow;
            if (window != null)
            {
                window.Paint();
            }

            int bottom = WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight);

            if (GUI.Button(WindowStyle.LeftButtonGrid(2, 3, WindowStyle.Padding, bottom), "Close", textButtonStyle))
            {
                PlaySound(Player.GUI.guiSoundClickButton);

                if (window != null)
                {
                    // window.Done runs before Settings.Save.
                    window.Done();
                }

                Settings.Save();
                screenNum = 1;
            }
        }
        // License certificate.
        else if (screenNum == 5)
        {
            // Defaults to true so that the Close button still appears when there is no
            // LicenseWindow.
            bool isLicenseDisplayed = true;
            LicenseWindow window = Player.Character.GetComponent(typeof(LicenseWindow)) as LicenseWindow;

            if (window != null)
            {
                // When Paint returns false, the Close button is hidden and the license window's
                // own UI must be used to leave.
                isLicenseDisplayed = window.Paint();
            }

            if (isLicenseDisplayed)
            {
                int bottom = WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight);

                // Calculates middle Column 2 on 3-Col Grid. Then adds a padding.
                int buttonHorizCenterAndPadding = WindowStyle.PixelsWide(0.475f) + WindowStyle.Padding;

                // The button is placed just right of the screen's horizontal middle, by one
                // padding.
                if (GUI.Button(WindowStyle.LeftButtonGrid(1, 2, buttonHorizCenterAndPadding, bottom), "Close", textButtonStyle))
                {
                    PlaySound(Player.GUI.guiSoundClickButton);
                    screenNum = 1;
                }
            }
        }
        // Credits screen.
        else if (screenNum == 6)
        {
            int numButtons = 0;
            // Rows shift down by one when a save exists, as on the main menu, although no Continue
            // button is drawn on this screen.
            if (GameDirectory.ContainsSave(GameDirectory.GetLastSaveSlot()))
            {
                numButtons = 1;
            }
            // Unlike the main menu, the column top is the fixed fraction 0.3 rather than a value
            // from GetButtonListTop.
            if (GUI.Button(WindowStyle.CenterButtonGrid(0 + numButtons, 0.3f, 0.4f), "Credits", textButtonStyle) && Active)
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                // The fade and music stop run first; the coroutine then teleports the character to
                // the end area.
                StartCoroutine(LoadCreditsAfterFade(0.5f));
            }
            if (GUI.Button(WindowStyle.CenterButtonGrid(1 + numButtons, 0.3f, 0.4f), "www.gamemaker.example", textButtonStyle) && Active)
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                // Application.OpenURL hands the address to the system's browser.
                Application.OpenURL("http://www.gamemaker.example");
            }
            if (GUI.Button(WindowStyle.CenterButtonGrid(2 + numButtons, 0.3f, 0.4f), "< Back", textButtonStyle) && Active )
            {
                PlaySound(Player.GUI.guiSoundClickButton);
                screenNum = 1;
            }

            GUI.Label(WindowStyle.CenterText(0.95f), Game.Instance.buildNumber, versionStyle);
        }

        // Draw fade-in overlay on top of all elements.
        PaintFadeScreen();
    }

    /// <summary>
    /// A positive delay only starts the fade coroutine, which later sets screen 3 so that the load
    /// re-enters here with delay 0.
    /// </summary>
    private void LoadGame(float delay)
    {
        if (delay > 0)
        {
            StartCoroutine(LoadGameAfterFade(delay));
        }
        else
        {
            // slotToLoad is cleared before Game.Load; otherwise Start would see the slot again the
            // next time the menu scene opens and load it a second time.
            var slot = slotToLoad;
            slotToLoad = -1;
            Game.Load(slot);
        }
    }

    private IEnumerator LoadGameAfterFade(float delay)
    {
        // The fade to black and the music fade share the same delay, so both finish when screen 3
        // appears.
        FadeScreenToBlack();

        // The null and isPlaying checks avoid stopping music when no level or track is active.
        if (Level.CurrentLevel != null && Level.CurrentLevel.audio.isPlaying)
        {
            Level.CurrentLevel.MusicStop(delay);
        }

        yield return new WaitForSeconds(delay);
        screenNum = 3;
    }

    private IEnumerator LoadCreditsAfterFade(float delay)
    {
        FadeScreenToBlack();

        if (Level.CurrentLevel != null && Level.CurrentLevel.audio.isPlaying)
        {
            Level.CurrentLevel.MusicStop(delay);
        }

        yield return new WaitForSeconds(delay);
        // Runs only after the fade, so the teleport happens behind a black screen.
        Player.Character.ActionTeleport("end", "WP_0000_END");
    }

    private IEnumerator ShowUnityLogo(float delay)
    {
        // The sequence fades in, holds for delay seconds, fades out over 0.5 s, then clears the
        // fade; with delay 2 the logo takes about 2.5 s before the menu appears.
        FadeScreenFromBlack();

        yield return new WaitForSeconds(delay);
        FadeScreenToBlack();
        yield return new WaitForSeconds(0.5f);
        FadeScreenStop();

        MusicPlay(1);
        
        // Screen 1 begins with fadeAlpha as set in Start, so the menu then fades in from 0.
        screenNum = 1;
    }

    private void SetupScrollList(int numItems)
    {
        listLeft = 0;
        // The list starts just below the title bar, and the viewport ends above the bottom button
        // bar.
        listTop = WindowStyle.TitleHeight + WindowStyle.Padding;
        rowHeight = WindowStyle.ButtonHeight + WindowStyle.Padding;
        // The width leaves room at the right edge for the scroll knob painted by
        // PaintListOfSavedGames.
        rowWidth = Screen.width - listLeft - WindowStyle.ScrollKnobWidth;
        windowHeight = Screen.height - listTop - WindowStyle.ButtonHeight;

        // Will be altered by screen orientation and device resolution.
        listHeight = CalculateListHeight(rowHeight, windowHeight, numItems);

        // Same for all screen layouts.
        SetScrollLimits(listHeight, rowHeight, windowHeight);

        // Show first row.
        scrollPosition.y = scrollMinimum;

        // Clearing velocity and touch keeps a flick or tap from the previous screen from carrying
        // into the new list.
        ResetScrollVelocity();
        ResetTouchLocation();
    }

    private void PaintListOfSavedGames()
    {
        GUIStyle textButtonStyle = GUI.skin.GetStyle("Menu_button");

        // The knob is painted in the strip to the right of the rows, sized from the viewport
        // against the full list height.
        PaintScrollKnob(listLeft + rowWidth, listTop, windowHeight, listHeight);

        // Begin scrollview.
        var box = new Rect(listLeft, listTop, rowWidth, windowHeight);
        // The content rect is listHeight tall; when it exceeds windowHeight, the view scrolls.
        scrollPosition = GUI.BeginScrollView(box, scrollPosition, new Rect(0, 0, rowWidth, listHeight));

        // When the list scrolls, rows start one row height down; for example, with rowHeight 78
        // the first slot sits at y 78 instead of 0.
        int count = listHeight > windowHeight ? 1 : 0;

        // Set button to 75% of screen width but centered.
        float length = WindowStyle.PixelsWide(0.75f);
        float left = (Screen.width - length) / 2f;

        // Every slot gets a row, filled or not, so each slot index keeps a fixed position.
        for (int i = 0; i < Constants.NUM_SAVE_SLOTS; i++)
        {
            // Optimize performance by not drawing offscreen.
            if (IsDrawnInList(rowHeight * count, WindowStyle.ButtonHeight, box))
            {
                // 33% alpha on unused save slot.
                if (!GameDirectory.ContainsSave(i))
                {
                    // Empty slots draw at 33% alpha; the alpha is restored below so that later
                    // rows and widgets are not dimmed.
                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.33f);
                }

                var rect = new Rect(left, rowHeight * count, length, WindowStyle.ButtonHeight);
                // The button's return value is ignored; selection comes from the touch test below,
                // so that drags can be told apart from taps.
                GUI.Button(rect, GameDirectory.GetSlotName(i), textButtonStyle);

                // The portrait is drawn inside the button rect from the slot's stored portrait
                // name.
                var iconName = GameDirectory.GetSlotPortrait(i);
                PaintSmallPortrait(rect, Game.Instance.GetPortraitResource(iconName));

                // 100% alpha.
                if (!GameDirectory.ContainsSave(i))
                {
                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);
                }

                // A tap counts only when the window is active, the touch lands in this row's band
                // in scroll-view coordinates, and no flick is running.
                if (Active && IsTouchInWindow(GetTouchLocation(), WindowStyle.Padding, rowHeight * count, rowWidth, rowHeight) && !IsFlickInProgress())
                {
                    if (GameDirectory.ContainsSave(i))
                    {
                        PlaySound(Player.GUI.guiSoundClickButton);
                        // Only filled slots start a load; tapping an empty slot only consumes the
                        // touch.
                        slotToLoad = i;

                        // Save menu button screen and load game after fade duration.
                        LoadGame(0.5f);
                    }

                    // Prevent multiple mobile touches to original button.
                    ResetTouchLocation();
                }
            }

            // count advances for skipped off-screen rows too, so visible rows keep their
            // positions.
            count++;
        }

        GUI.EndScrollView();
    }

    /// <summary>
    /// Calculate starting position for vertical list of buttons 
    /// based on screen height, number of buttons and padding.
    /// </summary>
    /// <param name="numItems">Number of buttons.</param>
    /// <returns>Fractional screen height.</returns>
    private float GetButtonListTop(int numItems)
    {
        // Example: 280 pixels + 8 pixels gap between each button. 
        float size = (numItems * WindowStyle.ButtonHeight) + ((numItems - 1) * WindowStyle.Padding);

        // For example, 4 buttons of height 70 with padding 8 give 280 + 24 = 304 px; on a 768 px
        // screen that is about 0.396 of the height, so the top is about 0.302.
        float fractional = size / Screen.height;

        float top = 0.5f - (fractional / 2f);

        return top;
    }

    /// <summary>
    /// Reached only from the debug buttons, after BuildDebugCharacter has run and the screen has
    /// been set to 3.
    /// </summary>
    private void StartDebugGame()
    {
        Game.Play("arena", "WP_ARENA_FROM_MAP");
        Game.Play("AR1700", "WP_1700_FROM_MAP");
    }
}
