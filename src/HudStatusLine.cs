/*
 * Queued status-message line drawn as yellow text with four black shadow copies. DisplayMessage
 * enqueues up to ten messages. Update, driven by the isMessageShowing and isMessageFading flags,
 * dequeues one when idle, fades it in, keeps it until three seconds after the fade began, then
 * fades it out and clears it. While a fade runs, Update does nothing, so only one message is on
 * screen at a time. Setting Visible to false stops Update from advancing the queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HudStatusLine : MonoBehaviour {
	/// <summary>
	/// DisplayMessage drops any message that arrives while this many are waiting.
	/// </summary>
	private const int	maxQueueSize		= 10;
	/// <summary>
	/// Counted from the start of the fade-in, so the fade-in time is part of these three seconds.
	/// </summary>
	private const float	messageDisplayTime	= 3.0f;

	public GUIText	textLine;
	public GUIText	textShadow1;
	public GUIText	textShadow2;
	public GUIText	textShadow3;
	public GUIText	textShadow4;

	private bool			isMessageShowing	= false;
	private bool			isMessageFading		= false;
	/// <summary>
	/// Time.time after which the current message starts fading out.
	/// </summary>
	private float			nextFreeFrame		= 0.0f;
	private bool			isVisible			= true;
	private Queue<string>	messageQueue		= new Queue<string>(maxQueueSize);

	public bool Visible {
		get { return isVisible; }
		set {
			isVisible = value;
			// Setting true does not re-enable the texts; the next message that fades in does.
			if (!isVisible) {
				textLine.guiText.enabled	= false;
				textShadow1.guiText.enabled	= false;
				textShadow2.guiText.enabled	= false;
				textShadow3.guiText.enabled	= false;
				textShadow4.guiText.enabled	= false;
			}
		}
	}

	public Font Font {
		get { return textLine.font; }
		set {
			textLine.font					= value;
			// Setting Font also resets colours at full alpha; the fades later change only the
			// alpha.
			textLine.material.color			= Color.yellow;

			textShadow1.font				= value;
			textShadow1.material.color		= Color.black;
			textShadow2.font				= value;
			textShadow2.material.color		= Color.black;
			textShadow3.font				= value;
			textShadow3.material.color		= Color.black;
			textShadow4.font				= value;
			textShadow4.material.color		= Color.black;
		}
	}
	
	void Update() {
		if (!Visible)
			return;

		// Waiting here keeps a second fade coroutine from starting while one is running.
		if (isMessageFading)
			return;

		if (isMessageShowing) {
			// a message is currently being shown

			if (Time.time > nextFreeFrame) // if we're ready for a new message
			{
				isMessageShowing	= false;
				isMessageFading		= true;
				StartCoroutine(MessageFadeOut());
			}
		}
		else if (messageQueue.Count > 0) {
			// nothing is showing, but we have a new message in the queue, so show it

			isMessageShowing	= true;
			// Both flags are set so Update pauses until the fade-in coroutine clears
			// isMessageFading.
			isMessageFading		= true;
			StartCoroutine(MessageFadeIn());
			// A message starting at 10.0 begins fading out on the first Update after 13.0.
			nextFreeFrame = Time.time + messageDisplayTime;
		}
	}

	private IEnumerator MessageFadeIn() {
		string msg = messageQueue.Dequeue();
		textLine.text		= msg;
		textShadow1.text	= msg;
		textShadow2.text	= msg;
		textShadow3.text	= msg;
		textShadow4.text	= msg;
		textLine.enabled	= true;
		textShadow1.enabled	= true;
		textShadow2.enabled	= true;
		textShadow3.enabled	= true;
		textShadow4.enabled	= true;

		// fade in
		float fadeAlpha		= 0.0f;
		// The step comes from a single frame's deltaTime: at 0.02 s it is 0.06, so alpha reaches 1
		// after 17 frames, about a third of a second.
		float fadeStep      = messageDisplayTime * Time.deltaTime;
		while (fadeAlpha < 1.0f) {
			fadeAlpha += fadeStep;
			// Clamping makes the last step land on exactly 1 so the loop ends.
			fadeAlpha = Mathf.Clamp01(fadeAlpha);
            // Only the alpha changes; each text keeps its own colour.
            textLine.material.color	= new Color(textLine.material.color.r, textLine.material.color.g, textLine.material.color.b, fadeAlpha);
            textShadow1.material.color	= new Color(textShadow1.material.color.r, textShadow1.material.color.g, textShadow1.material.color.b, fadeAlpha);
            textShadow2.material.color	= new Color(textShadow2.material.color.r, textShadow2.material.color.g, textShadow2.material.color.b, fadeAlpha);
            textShadow3.material.color	= new Color(textShadow3.material.color.r, textShadow3.material.color.g, textShadow3.material.color.b, fadeAlpha);
            textShadow4.material.color	= new Color(textShadow4.material.color.r, textShadow4.material.color.g, textShadow4.material.color.b, fadeAlpha);
			yield return new WaitForEndOfFrame();
		}	

		isMessageFading	= false;
	}

	private IEnumerator MessageFadeOut() {
		// fade out
		float fadeAlpha = 1.0f;
        // Uses the same step as the fade-in, so at a steady frame rate both fades take about as
        // long.
        float fadeStep = messageDisplayTime * Time.deltaTime;
		while (fadeAlpha > 0.0f) {
			fadeAlpha -= fadeStep;
			fadeAlpha = Mathf.Clamp01(fadeAlpha);
            textLine.material.color	= new Color(textLine.material.color.r, textLine.material.color.g, textLine.material.color.b, fadeAlpha);
            textShadow1.material.color	= new Color(textShadow1.material.color.r, textShadow1.material.color.g, textShadow1.material.color.b, fadeAlpha);
            textShadow2.material.color	= new Color(textShadow2.material.color.r, textShadow2.material.color.g, textShadow2.material.color.b, fadeAlpha);
            textShadow3.material.color	= new Color(textShadow3.material.color.r, textShadow3.material.color.g, textShadow3.material.color.b, fadeAlpha);
            textShadow4.material.color	= new Color(textShadow4.material.color.r, textShadow4.material.color.g, textShadow4.material.color.b, fadeAlpha);
			yield return new WaitForEndOfFrame();
		}

		// hide line
		textLine.text		= string.Empty;
		// Text is emptied and every copy disabled once alpha reaches 0.
		textShadow1.text	= string.Empty;
		textShadow2.text	= string.Empty;
		textShadow3.text	= string.Empty;
		textShadow4.text	= string.Empty;
		textLine.enabled	= false;
		textShadow1.enabled	= false;
		textShadow2.enabled	= false;
		textShadow3.enabled	= false;
		textShadow4.enabled	= false;

		// Clearing both flags lets the next Update dequeue another message.
		isMessageShowing	= false;
		isMessageFading		= false;
	}

	public void Clear() {
		// Hides the current line and resets the flags; queued messages are kept for the next
		// Update.
		textLine.text       = string.Empty;
		textShadow1.text    = string.Empty;
		textShadow2.text    = string.Empty;
		textShadow3.text    = string.Empty;
		textShadow4.text    = string.Empty;
		textLine.enabled    = false;
		textShadow1.enabled = false;
		textShadow2.enabled = false;
		textShadow3.enabled = false;
		textShadow4.enabled = false;
		isMessageFading     = false;
		isMessageShowing    = false;
	}
	
	public void DisplayMessage(string text) {
        // add to queue
        if (messageQueue.Count < maxQueueSize) {
            // With ten messages already waiting, the new text is discarded.
            messageQueue.Enqueue(text);
        }
	}
}
