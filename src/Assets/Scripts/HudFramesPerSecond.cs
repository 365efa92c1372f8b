/*
 * Shows a frames-per-second readout in the attached GUIText, averaging per-frame rates over each
 * updateInterval seconds and then resetting the counters.
 */
using UnityEngine;

[RequireComponent(typeof(GUIText))]
public class HudFramesPerSecond : MonoBehaviour
{
	public float updateInterval = 0.5f;
	
	private float accum; // FPS accumulated over the interval
	private int frames; // Frames drawn over the interval
	private float timeleft; // Left time for current interval

    public Font Font {
        get {
            return guiText.font;
        }
        set {
            guiText.font = value;
        }
    }

	void Start () {
		timeleft = updateInterval;  
	}

	void Update () {
		timeleft -= Time.deltaTime;
		// At timeScale 1 and deltaTime 0.02, this adds a rate of 50 for the frame.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		if (timeleft <= 0.0) {
			// Average of per-frame rates: 25 frames summing to 1500 give 60.
			float fps = accum / frames;
			string format = System.String.Format("FPS: {0:F0}",fps);
			guiText.text = format;
			
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
