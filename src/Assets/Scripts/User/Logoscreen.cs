using UnityEngine;
using System.Collections;
using System.IO;

[RequireComponent(typeof(AudioSource))]
public class LogoScreen : Window
{
    private bool isLoading;
    private bool isDownloadingExpansion;
    private float fadeAlpha;
    private float logoScale;
    private float logoWidth;
    private float logoHeight;
    private float maxDisplayTime;
    private AsyncOperation loadingProgress;
    private WWW expansionDownloadProgress;

    public Texture talsaliaLogo;
    public AudioClip talsaliaHorn;
    public AudioClip clickSound;

    // Progress bar icons
    public Texture progressBarFrameIcon;
    public Texture progressBarIcon;

    private string talsaliaText = ("© 2013 Talsalia Studios® Inc. The Shadow Sun® is a registered trademark of Talsalia Studios Inc. All rights reserved.");

    protected override void Init()
    {
        base.enabled = true;
    }

    private void Start()
    {
        // Allow to skip display of logo from start screen.
        StartMenu.showUnityLogo = true;

        // Play horn.
        audio.clip = talsaliaHorn;
        audio.Play();

        // Delay display of logo in seconds.
        maxDisplayTime = talsaliaHorn.length;

        // Is the game's content stored in an Android expansion file?
        if (IsExpansionFileRequired())
        {
            DownloadExpansionFile();
        }
    }

    private void Update()
    {
        if (!isLoading)
        {
            if (fadeAlpha < 1)
            {
                fadeAlpha += Time.deltaTime;
            }

            fadeAlpha = Mathf.Clamp01(fadeAlpha);
        }

        if (logoScale < 1)
        {
            // Slowly increase size of logo.
            logoScale += Time.deltaTime;
            logoWidth = Mathf.SmoothStep(296f, 328f, logoScale);
            logoHeight = Mathf.SmoothStep(128f, 142f, logoScale);
        }
    }

    protected override void OnGUI()
    {
        base.OnGUI();

        GUIStyle legalStyle = GUI.skin.GetStyle("Menu_legal");

        if (!isLoading)
        {
            GUI.DrawTexture(WindowStyle.FullScreen, WindowBackground);

            // Tell OnGUI to use custom alpha value.
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, fadeAlpha);

            if (isDownloadingExpansion)
            {
                // Show progress update.
                string message = GetDownloadProgressMessage();
                GUI.Label(WindowStyle.CenterText(0.1f, 0.9f, WindowStyle.TextHeight), message, legalStyle);
            }

            // Show logo.
            GUI.DrawTexture(WindowStyle.CenterImage(0.5f, 0.5f, (int)logoWidth, (int)logoHeight), talsaliaLogo);

            // Show legal text.
            GUI.Box(WindowStyle.CenterText(0.9f, 0.9f, WindowStyle.TextHeight * 2), talsaliaText, legalStyle);

            if (CanLoadStartScreen())
            {
                isLoading = true;
                fadeAlpha = 1;
                LoadStartScreen();
            }
        }
        else
        {
            // Background image.
            GUI.DrawTexture(WindowStyle.FullScreen, WindowBackground);

            // Show progress bar.
            if (loadingProgress != null)
            {
                // If it has been queued for loading, display indeterminate progress bar.
                LoadScreen.PaintProgressBar(loadingProgress.progress, progressBarFrameIcon, progressBarIcon);
            }
            else
            {
                // If it has not been queued yet, then display the progress bar as empty.
                LoadScreen.PaintProgressBar(0f, progressBarFrameIcon, progressBarIcon);
            }

            // Tell OnGUI to use custom alpha value.
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, fadeAlpha);

            // Show logo.
            GUI.DrawTexture(WindowStyle.CenterImage(0.5f, 0.5f, 328, 142), talsaliaLogo);
        }
    }

    private bool CanLoadStartScreen()
    {
        if (isDownloadingExpansion)
        {
            // Don't load other scripts yet.
            return false;
        }

        // Automatic delay in seconds expired.
        if (Time.timeSinceLevelLoad > maxDisplayTime)
        {
            return true;
        }

        // User tapped to skip logo.
        if (Input.touchCount > 0 || Input.anyKeyDown)
        {
            // Play click sound.
            audio.PlayOneShot(clickSound);

            return true;
        }

        return false;
    }

    private void LoadStartScreen()
    {
        // Set priority to higher value because game has likely begun.
        Application.backgroundLoadingPriority = ThreadPriority.High;

        loadingProgress = Application.LoadLevelAsync(Constants.START_AREA_NAME);
    }

    private bool IsExpansionFileRequired()
    {
        // Expansion files aren't needed for desktops, iOS or Amazon devices.
        if (Device.GetIsAmazon())
        {
            return false;
        }

        return Device.GetIsAndroid();
    }

    private void DeleteOldExpansionFiles(string expPath)
    {
        // Save precious space.
        DirectoryInfo dir = new DirectoryInfo(expPath);
        if (dir.Exists)
        {
            foreach (FileInfo file in dir.GetFiles("*.obb"))
            {
                file.Delete();
            }
        }
    }

    private string GetDownloadProgressMessage()
    {
        int progress = 0;
        if (expansionDownloadProgress != null)
        {
            progress = Mathf.CeilToInt(expansionDownloadProgress.progress * 100);
        }

        return string.Format("Downloading: {0,3} %", progress);
    }

    private void DownloadExpansionFile()
    {
        string expPath = GooglePlayDownloader.GetExpansionFilePath();
        if (expPath != null)
        {
            // Does the OBB exist already?
            string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            if (mainPath == null)
            {
                // If not downloaded yet, update flag for display purposes.
                isDownloadingExpansion = true;

                // Also, conserve space by deleting all previous version files.
                DeleteOldExpansionFiles(expPath);

                // Fetch the OBB that supports this version of the app.
                GooglePlayDownloader.FetchOBB();

                // Display progress of the above operation above in game.
                StartCoroutine(DownloadExpansionFileInBackground());
            }
        }
    }

    private IEnumerator DownloadExpansionFileInBackground()
    {
        string expPath = GooglePlayDownloader.GetExpansionFilePath();
        if (expPath != null)
        {
            string mainPath = null;
            while (mainPath == null)
            {
                // The above file doesn't exist until Android copies it over from the Google Store.
                yield return new WaitForSeconds(0.5f);
                mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            }

            // Silently retrieve file simulating its true existence similar to the OBB.
            string uri = "file://" + mainPath;

            // Feed download progress to display.
            expansionDownloadProgress = WWW.LoadFromCacheOrDownload(uri, 0);
            yield return expansionDownloadProgress;
        }

        // Stop showing progress.
        isDownloadingExpansion = false;
    }
}
