/*
 * Runs the end-of-game credits as a three-step screen. Step 0 scrolls lines read from an XML text
 * asset up the screen and fades them in and out; a tap pauses the scroll and offers Skip or
 * Continue. Step 1 waits for the level's music to finish. Step 2 shows a black screen and restarts
 * the game once. Start clears the party and prepares the line data that OnGUI then moves and
 * draws.
 */
using UnityEngine;
using System.Xml;
using System.IO;

[RequireComponent(typeof(AudioSource))]
public class CreditsScreen : Window
{
    public TextAsset CreditsFile;
	private string[] creditLines;
	private Rect[] creditPositions;
	private Color[] creditColors;
	private float creditsScrollSpeed;
	private bool isScrolling;
    private bool isLoading;
	private bool isPaused;
	
	/// <summary>
	/// Selects the current step: 0 scrolling, 1 waiting for music, 2 restarting.
	/// </summary>
	int screenNum = 0;

	protected override void Init()
	{
		enabled = true;
		useGUILayout = true;
	}

    private void Start()
    {
        
        Player.HUD.Visible = false;
        Player.Camera1.Use(false);
        Player.Camera2.Use(false);
        Game.SetScreenSaver(false);
		
		// So that we forget everything about allies, and can start fresh the next time
		WipeParty();

		LoadCredits();
		creditsScrollSpeed = GetScrollSpeed();
		isScrolling = true;
        isLoading = false;
		isPaused = false;
		screenNum = 0;
    }

    private void Update()
    {
		// Only the first touch counts, and only when it starts while lines are scrolling, so a
		// held finger pauses once.
		if (isScrolling && Input.touches.Length > 0)
		{
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Began)
			{
				isScrolling = false;
				isPaused = true;
			}
		}
    }

    protected override void OnGUI()
    {
        base.OnGUI();

		// Only scroll credits.
		GUIStyle labelStyle = GUI.skin.GetStyle("Menu_label");
		GUIStyle buttonStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		
		if (screenNum == 0)
		{
		        // Background image (full screen)
		        GUI.DrawTexture(WindowStyle.FullScreen, WindowBackground, ScaleMode.StretchToFill);
				
				for (int i = 0; i < creditLines.Length; i++)
				{
					// Phase in/out
					float fraction = creditPositions[i].y / Screen.height;
					if (creditPositions[i].y > Screen.height / 2)
					{
						// Mirrors the fraction for the lower half so that lines fade in near the
						// bottom and out near the top.
						fraction = (Screen.height - creditPositions[i].y) / Screen.height;
					}
					Color fadeColor = creditColors[i];
					// Alpha follows a half sine wave: a line halfway up the screen has fraction
					// 0.5 and is fully opaque, while one at the top or bottom edge has fraction 0
					// and is transparent.
					fadeColor.a = Mathf.Sin(fraction * 180 * Mathf.Deg2Rad);
					GUI.color = fadeColor;
					
					GUI.Label(creditPositions[i], creditLines[i], labelStyle);
					Rect auxRect = new Rect(creditPositions[i]);
					
					if (isScrolling)
					{
						// Lines move up by the scroll speed each time OnGUI runs, so the speed is
						// in pixels per call.
						auxRect.y -= creditsScrollSpeed;
						creditPositions[i] = auxRect;
					}
				}
				// The last line is the lowest, so once it passes 25 pixels above the top every
				// line has gone.
				if (isScrolling && creditPositions[creditPositions.Length -1].y < -25f)
				{
					isScrolling = false;
					
					Level.CurrentLevel.MusicStop(0.5f);

					screenNum = 1;
				}
				if (isPaused)
				{
					GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1.0f);
					if (GUI.Button(WindowStyle.CenterButtonGrid(0, 0.35f, 0.3f), "Skip >>", buttonStyle))
					{
						audio.PlayOneShot(Player.GUI.guiSoundClickButton);

						isPaused = false;
						isScrolling = false;
						
						Level.CurrentLevel.MusicStop(0.5f);
						
						screenNum = 1;
					}
					if (GUI.Button(WindowStyle.CenterButtonGrid(1, 0.35f, 0.3f), "Continue", buttonStyle))
					{
						audio.PlayOneShot(Player.GUI.guiSoundClickButton);
						isPaused = false;
						isScrolling = true;
					}
				}
				
				
			}
		else if (screenNum == 1)
			{
				GUI.DrawTexture(WindowStyle.FullScreen, WindowBackground, ScaleMode.StretchToFill);

				// Step 1 lasts until the level's audio source stops playing after the fade-out
				// begun by MusicStop.
				if (!Level.CurrentLevel.audio.isPlaying)
				{
					screenNum = 2;
				}				
			}			
		else if (screenNum == 2)
		{
			
			PaintBlackScreen();
			
			// Start the intro cinematic, if user plays again
	            if (!isLoading)
	            {
	                // OnGUI runs many times, so isLoading makes sure the restart is requested only
	                // once.
	                isLoading = true;
	                Game.SetScreenSaver(true);
	                
					// Skip Cinematic
					Game.Restart(-1);
	            }
			
		}
    }

	private float GetScrollSpeed()
	{
		// Faster devices with larger screens get larger steps per call.
		if (WindowStyle.IsTabletHD())
		{
			return 2.0f; 
		}
		else if (WindowStyle.IsTablet())
		{
			return 1.0f; 
		}
		else if (WindowStyle.IsHD())
		{
			return 0.60f; 
		}
		else // SD
		{
			return 0.3f; 
		}
	}
	
	private void LoadCredits()
	{
		if (CreditsFile != null)
		{
			StringReader stringReader = new StringReader(CreditsFile.text);
			
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(stringReader);
			XmlNode creditsNode = xmlDoc.SelectSingleNode("N");

			// Each child node must hold a Text child; a Style attribute on Text turns that line
			// dark red.
			XmlNodeList creditsLineNodes = creditsNode.SelectNodes("N");
			
			creditLines = new string[creditsLineNodes.Count];
			creditPositions = new Rect[creditsLineNodes.Count];
			creditColors = new Color[creditsLineNodes.Count];
			int i = 0;
			foreach (XmlNode lineNode in creditsLineNodes)
			{
				XmlNode lineTextNode = lineNode.SelectSingleNode("Text");
				
				creditLines[i] = lineTextNode.InnerText;
				creditColors[i] = Color.white;
				if (lineTextNode.Attributes["Style"] != null)
				{
					creditColors[i] = new Color(0.5f, 0.2f, 0.2f);
				}
				creditPositions[i] = new Rect(0, Screen.height + (WindowStyle.TextHeight * i), (float)Screen.width, (float)WindowStyle.TextHeight);
				i++;
			}	
		}
	}
	
	private void WipeParty()
	{
		// Both party slots are checked for null because either may be empty.
		if ((Party.Companion != null))
		{
			// resets data for party members
			Party.Companion.Hired = false;
		}
		if ((Party.Pet != null))
		{
			Party.Pet.Hired = false;
		}
	}
}
