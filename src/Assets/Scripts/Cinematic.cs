/*
 * Base for scripted slideshow cutscenes. A subclass overrides Scene with a coroutine built from
 * the protected helpers, which cross-fade textures on the board's material, move the board's child
 * camera and time subtitles and music. Awake records the camera's starting position and size, and
 * Start hides the HUD, switches off the player cameras and starts Scene; both do this only when a
 * board is set. A touch pauses playback and suspends the game. OnGUI then offers Skip, which fades
 * back to the first screen and calls Stop, or Continue. Stop restores the screen saver, the HUD
 * and the first player camera, and loads the loading area.
 */
using System.Collections;
using UnityEngine;

public abstract class Cinematic : MonoBehaviour
{
	/// <summary>
	/// These are fractions of a camera move per second for CameraMove, so a slow move takes 20
	/// seconds, a medium one 10 and a fast one 5.
	/// </summary>
	protected const float CAMERA_SPEED_SLOW = 0.05f;
	protected const float CAMERA_SPEED_MEDIUM = 0.1f;
	protected const float CAMERA_SPEED_FAST = 0.2f;
	
    public Texture subtitleBackground;
    public Texture[] screens = new Texture[5];

    public GameObject board;
    public AudioClip music;

    private Camera myCamera;
    /// <summary>
    /// True only while the scene is showing normally. It is false while the pause menu is up and
    /// after a skip, and that makes PostScreens and FadeScreen leave the board alone.
    /// </summary>
    private bool isPlaying;

    private int currentScreen;
    private Vector3 originalCameraPosition;
    private float originalCameraSize;

    private string subtitleText;
    private float fadeAlpha;

	private bool isShowingMenu;
    
    private void Awake()
    {
        if (board != null)
        {
            myCamera = board.GetComponentInChildren(typeof(Camera)) as Camera;
            originalCameraPosition = myCamera.transform.position;
            originalCameraSize = myCamera.orthographicSize;
        }
    }

    private void Start()
    {
        if (board != null)
        {
            LoadScreen.QueueCinematic(null);

            Player.HUD.BlankScreen(false);
			Player.HUD.Visible = false;

            Game.SetScreenSaver(false);
            Player.Camera1.Use(false);
            Player.Camera2.Use(false);

			// fadeAlpha starts at 1, so plain subtitles draw fully opaque until a SubtitleFade
			// changes it.
			fadeAlpha = 1.0f;
			isPlaying = true;
			isShowingMenu = false;
            currentScreen = 0;
            StartCoroutine(Scene());
        }
    }

    protected void Stop()
    {
        isPlaying = false;
        subtitleText = null;

        Game.SetScreenSaver(true);
        audio.Stop();
        Player.HUD.BlankScreen(true);

        if (Player.Camera1 != null)
        {
            Player.Camera1.Use(true);    
        }

        Application.LoadLevel(Constants.LOADING_AREA_NAME);
    }

    private void Skip()
    {
        isPlaying = false;
        StartCoroutine(SkipCoroutine());
    }

    private IEnumerator SkipCoroutine()
    {
        subtitleText = null;

        // Blends from the screen posted last to screen 0, with blend rising by Time.deltaTime, so
        // the fade takes about one second.
        board.renderer.material.SetTexture("_TexMat1", screens[currentScreen]);
        board.renderer.material.SetTexture("_TexMat2", screens[0]);
        board.renderer.material.SetFloat("_Blend", 0.0f);

        float blend = 0.0f;
        while (blend < 1.0f)
        {
            blend += Time.deltaTime;
            board.renderer.material.SetFloat("_Blend", blend);
            yield return new WaitForEndOfFrame();
        }

        // One more frame lets the fully blended screen draw before Stop loads the loading area.
        yield return new WaitForEndOfFrame();
        Stop();
    }

    protected void MusicStart(ulong delay)
    {
        if (music != null)
        {
	        audio.clip = music;
            // The delay goes to AudioSource.Play, which reads it as a number of samples, not
            // seconds.
            audio.Play(delay);
        }
    }
	
	private void Continue()
	{
		isPlaying = true;
        // Play resumes the clip from where Update paused it.
        audio.Play();
	}
	
	protected virtual IEnumerator Scene()
	{
		yield return null;
	}

    private void OnGUI()
    {
        Player.GUI.SetGuiSkin();

        GUIStyle textStyle = GUI.skin.GetStyle("Dflt_LabelCenter");
        GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");

        // Subtitles also draw while the menu is open, so the paused line stays readable behind the
        // buttons.
        if (isPlaying || isShowingMenu)
        {
            Rect subtitleRect = new Rect(0, Screen.height - WindowStyle.TextHeight, Screen.width, WindowStyle.TextHeight);
            
            if (subtitleBackground != null)
            {
                GUI.DrawTexture(subtitleRect, subtitleBackground);
            }

            if (subtitleText != null)
            {
                // Only the alpha is changed, so the skin colour is kept; an empty string from
                // Subtitle still draws an empty label, while null draws nothing.
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, fadeAlpha);
                GUI.Label(subtitleRect, subtitleText, textStyle);
            }
        }

		if (isShowingMenu)
		{
            // Alpha is reset to 1 so the buttons are not faded along with the last subtitle.
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1.0f);
			if (GUI.Button(WindowStyle.CenterButtonGrid(0, 0.35f, 0.3f), "Skip >>", buttonStyle))
			{
                audio.PlayOneShot(Player.GUI.guiSoundClickButton);
				isShowingMenu = false;
				// Each button closes the menu and lifts the suspension set in Update before
				// skipping or resuming.
				Game.Suspend(false);
				Skip();
			}

            if (GUI.Button(WindowStyle.CenterButtonGrid(1, 0.35f, 0.3f), "Continue", buttonStyle))
			{
                audio.PlayOneShot(Player.GUI.guiSoundClickButton);
				isShowingMenu = false;
				Game.Suspend(false);
				Continue();
			}
		}
    }

    private void Update()
    {
        if (isPlaying)
        {
            // Only the first touch is read, and only on the frame it begins.
            if (Input.touches.Length > 0)
            {
                Touch t = Input.touches[0];
                if (t.phase == TouchPhase.Began)
                {
                    isPlaying = false;
					isShowingMenu = true;
					Game.Suspend(true);
                    audio.Pause();
                }
            }
        }
    }

    protected void PostScreens(int one, int two)
    {
        if (isPlaying)
        {
            // The blend is reset to 0 ahead of FadeScreen, and currentScreen records the second
            // screen so that a skip fades from it. Both indices must be valid in screens, which
            // has five slots by default.
            board.renderer.material.SetTexture("_TexMat1", screens[one]);
            board.renderer.material.SetTexture("_TexMat2", screens[two]);
            board.renderer.material.SetFloat("_Blend", 0.0f);
            currentScreen = two;
        }
    }

    protected IEnumerator FadeScreen()
    {
        float blend = 0.0f;
        while (blend < 1.0f)
        {
            // blend keeps advancing while the scene is paused or skipped, so the coroutine still
            // ends after about a second even though nothing is drawn.
            blend += Time.deltaTime;

            if (isPlaying)
            {
                board.renderer.material.SetFloat("_Blend", blend);
            }
            yield return new WaitForEndOfFrame();
        }
    }

    protected IEnumerator CameraMove(Camera newCamera, float speed)
    {
        Vector3 startPosition = myCamera.transform.position;
        float startOrthoSize = myCamera.orthographicSize;

        float i = 0.0f;
        // Lerps from the camera's state at the time of the call; i may pass 1 on the last frame,
        // but both Lerps clamp, so the camera lands exactly on newCamera.
        while (i < 1.0f)
        {
            i += Time.deltaTime * speed;
            myCamera.transform.position = Vector3.Lerp(startPosition, newCamera.transform.position, i);
            myCamera.orthographicSize = Mathf.Lerp(startOrthoSize, newCamera.orthographicSize, i);
            yield return new WaitForEndOfFrame();
        }
    }
	
	protected void CameraJump(Camera newCamera)
	{
        // Copies only the position and the orthographic size; rotation is left as it is.
        myCamera.transform.position = newCamera.transform.position;
        myCamera.orthographicSize = newCamera.orthographicSize;
	}

    protected void CameraReset()
    {
        myCamera.transform.position = originalCameraPosition;
        myCamera.orthographicSize = originalCameraSize;
    }

    protected IEnumerator Subtitle(string text, float duration)
    {
        // Leaves fadeAlpha untouched, so the text draws at the alpha last set: 1 from Start, or 0
        // after a SubtitleFade has finished.
        subtitleText = text;
        yield return new WaitForSeconds(duration);
        subtitleText = string.Empty;
    }

    protected IEnumerator SubtitleFade(string text, float duration)
    {
        subtitleText = text;
        fadeAlpha = 0.0f;

        while (fadeAlpha < 1.0f)
        {
            // At 3 per second each fade takes about a third of a second, so the whole call lasts
            // roughly duration plus two thirds of a second.
            fadeAlpha += 3.0f * Time.deltaTime;
            fadeAlpha = Mathf.Clamp01(fadeAlpha);
            yield return new WaitForEndOfFrame();
        }
        fadeAlpha = 1.0f;

        yield return new WaitForSeconds(duration);

        while (fadeAlpha > 0.0f)
        {
            fadeAlpha -= 3.0f * Time.deltaTime;
            fadeAlpha = Mathf.Clamp01(fadeAlpha);
            yield return new WaitForEndOfFrame();
        }
        fadeAlpha = 0.0f;

        subtitleText = string.Empty;
    }
}
