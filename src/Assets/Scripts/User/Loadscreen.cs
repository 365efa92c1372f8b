using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml;

[RequireComponent(typeof(AudioSource))]
public class LoadScreen : Window
{
    private bool isFadingAllowed = true;

    public TextAsset HintFile;

    public Texture EncounterIcon;
    public AudioClip EncounterMusic;

    // Background icons
    public Texture LogoIcon;
    public Texture borderIcon;

    // Progress bar icons
    public Texture progressBarFrameIcon;
    public Texture progressBarIcon;

    private bool isLoadingAllowed;
    private bool isLoading;
    private AsyncOperation loadingProgress;

    private bool isEnabled;
    private string currentHint;

    private static string areaToLoad = null;
    private static string cinematicToLoad;
    private static string[] hints;
    private static bool isHintFileLoaded;
    private static bool isEncounter;

    public static void Show(string area, bool encounter)
    {
        // Queue area to load.
        areaToLoad = area;

        // Flag combat encounter.
        isEncounter = encounter;

        // Do not show HUD.
        Player.HUD.BlankScreen(true);

        Application.LoadLevel(Constants.LOADING_AREA_NAME);
    }

    public static void QueueCinematic(string name)
    {
		cinematicToLoad = name;
    }

    protected override void Init()
    {
        base.enabled = true;
    }

    private void Start()
    {
        isLoadingAllowed = true;
        isLoading = false;

        // Combat encounter?
        if (isEncounter && Settings.Music)
        {
            // Announce bad guys!
            isLoadingAllowed = false;
            StartCombatMusic();
        }

        isEnabled = false;

        // Select a battle tip for display text box, if any.
        currentHint = null;
        if (LoadHints())
        {
            // Gets random number between 0 to max minus 1.
            int index = UnityEngine.Random.Range(0, hints.Length);
            currentHint = hints[index];
        }

        // Make loading screen visible.
        isEnabled = true;

        // Do not show HUD.
        if (Player.HUD != null)
        {
            Player.HUD.Visible = false;
        }

        // Turn off third person camera to avoid rendering highlighted objects.
        Player.Camera1.Use(false);
        Player.Camera2.Use(false);

        if (areaToLoad == Constants.START_AREA_NAME)
        {
            // Do not show black screen on startup.
            Player.Character.Destroy();
            isFadingAllowed = false;
        }
        else
        {
            // Fade black screen when loading level.
            FadeScreenFromBlack();
        }
    }

    protected override void OnGUI()
    {
        if (isEnabled)
        {
            base.OnGUI();

            GUIStyle style = GUI.skin.GetStyle("Menu_box");

            PaintBackground(WindowStyle.FullScreen, WindowBackground);

            // Calculate location for top border of hint.
            int top = WindowStyle.PixelsHigh(0.5f) - WindowStyle.TextHeight;
            DrawHintBorder(0, top, Screen.width);

            // Calculate location for bottom border of hint.
            int bottom = WindowStyle.PixelsHigh(0.5f) + WindowStyle.TextHeight;
            DrawHintBorder(0, bottom, Screen.width);

            // Standard loading screen?
            if (!isEncounter)
            {
                // Tidings of joy!
                GUI.DrawTexture(WindowStyle.CenterImage(0.15f, 0.5f, 440, 110), LogoIcon);

                // Show game hint just above progress bar.
                if (currentHint != null)
                {
                    GUI.Box(WindowStyle.CenterText(0.5f, 0.9f, WindowStyle.TextHeight * 2), currentHint, style);
                }
            }
            // Combat encounter screen?
            else
            {
                // Tidings of woe.
                GUI.DrawTexture(WindowStyle.CenterImage(0.2f, 0.5f, 60, 60), EncounterIcon);

                // Ambush shout out! 
                GUI.Box(WindowStyle.CenterText(0.5f, 0.9f, WindowStyle.TextHeight), "Your journey is interrupted!", style);
            }

            if (isLoadingAllowed && !isLoading)
            {
                isLoading = true;
                Resources.UnloadUnusedAssets();
                System.GC.Collect();

                // Set priority to higher value because game has likely begun.
                Application.backgroundLoadingPriority = ThreadPriority.High;

                // Prepare to load level asynchronously.
                if (cinematicToLoad != null)
                {
                    loadingProgress = Application.LoadLevelAsync(cinematicToLoad);
                }
                else
                {
                    loadingProgress = Application.LoadLevelAsync(areaToLoad);
                }
            }

            if (loadingProgress != null)
            {
                // If it has been queued for loading, display indeterminate progress bar.
                PaintProgressBar(loadingProgress.progress, progressBarFrameIcon, progressBarIcon);
            }
            else
            {
                // If it has not been queued yet, then display the progress bar as empty.
                PaintProgressBar(0f, progressBarFrameIcon, progressBarIcon);
            }

            // Draw black screen, but do not prevent custom loading screen from displaying.
            if (isFadingAllowed)
            {
                PaintFadeScreen();
            }
        }
    }

    public static void PaintProgressBar(float progress, Texture frameIcon, Texture barIcon)
    {
        progress += 0.1f;
        progress = Mathf.Clamp(progress, 0, 1);

        // Setup dimensions for progress bar to be drawn.
        int length = WindowStyle.PixelsWide(0.5f);
        int height = WindowStyle.GetIconSize(16);
        int bottom = WindowStyle.PixelsHigh(0.9f);
        int left = (Screen.width - length) / 2;

        // Set metrics for progress bar.
        int padding = WindowStyle.GetIconSize(6);
        int margin = WindowStyle.GetIconSize(3);
        float barHeight = height - (margin * 2);
        float barLength = (length - (padding * 2)) * progress;

        // Setup rect's origin to start on inside at edge of frame.
        float barTop = bottom + margin;
        float barLeft = left + padding;

        // Draw bar.
        GUI.DrawTexture(new Rect(barLeft, barTop, barLength, barHeight), barIcon);

        // Draw frame.
        GUI.DrawTexture(new Rect(left, bottom, length, height), frameIcon);
    }

    private bool LoadHints()
    {
        if (!isHintFileLoaded)
        {
            isHintFileLoaded = true;

            if (HintFile != null)
            {
                StringReader reader = new StringReader(HintFile.text);
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(reader);

                XmlNode root = xmldoc.SelectSingleNode("N");
                XmlNodeList rows = root.SelectNodes("N");
                hints = new string[rows.Count];

                int count = 0;
                foreach (XmlNode row in rows)
                {
                    XmlNode nameNode = row.SelectSingleNode("Text");
                    hints[count++] = nameNode.InnerText;
                }
            }
        }

        return isHintFileLoaded && hints != null && hints.Length > 0;
    }

    private void StartCombatMusic()
    {
        if (isEncounter)
        {
            audio.clip = EncounterMusic;
            audio.loop = true;
            audio.Play();
            StartCoroutine(MusicFadeOut(1.5f, 1f));
        }
    }

    private void DrawHintBorder(int left, int top, int length)
    {
        int height = WindowStyle.GetIconSize(3);
        GUI.DrawTexture(new Rect(left, top, length, height), borderIcon);
    }

    private IEnumerator MusicFadeOut(float playDuration, float fadeDuration)
    {
        yield return new WaitForSeconds(playDuration);

        // Convert fade duration to delta based on framerate.
        float delta = fadeDuration / Clock.ConvertSecondsToFrames(fadeDuration);

        // Slowly reduce volume with fade duration.
        while (audio.volume > 0)
        {
            audio.volume -= delta;
            yield return new WaitForEndOfFrame();
        }

        audio.Stop();
        audio.volume = 0;

        // Allow to load now that music is stopped.
        isLoadingAllowed = true;
    }
}
