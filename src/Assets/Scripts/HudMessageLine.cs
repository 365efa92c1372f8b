/*
 * Shows queued HUD messages one at a time on a text line drawn over four black shadow copies.
 * DisplayMessage filters incoming messages into a bounded queue. Each frame, Update takes the next
 * queued message and starts a fade-in coroutine, then starts a fade-out once the display time has
 * passed. The two flags and nextFreeFrame are shared by Update and both coroutines: while
 * isMessageFading is set, Update does nothing, so two fades never overlap. Clear stops any running
 * fade, hides the line and keeps only Critical and Important messages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HudMessageLine : MonoBehaviour {
	/// <summary>
	/// Capacity of the queue; AddMessageToQueue silently drops messages once ten are waiting.
	/// </summary>
	private const int	maxQueueSize		= 10;
	/// <summary>
	/// Seconds from the start of a fade-in until fade-out may begin; the fade coroutines also use
	/// it to scale their per-frame alpha step.
	/// </summary>
	private const float	messageDisplayTime	= 3.0f;

	public GUIText	textLine;
	public GUIText	textShadow1;
	public GUIText	textShadow2;
	public GUIText	textShadow3;
	public GUIText	textShadow4;

	private bool				isMessageShowing	= false;
	private bool				isMessageFading		= false;
	/// <summary>
	/// Time.time after which Update may fade out the shown message.
	/// </summary>
	private float				nextFreeFrame		= 0.0f;
	private bool				isVisible			= true;
	private Queue<HudMessage>	messageQueue		= new Queue<HudMessage>(maxQueueSize);

	public bool Visible {
		get { return isVisible; }
		set {
			isVisible = value;
			// Hiding disables all five texts, but showing again enables none of them; they
			// reappear only when the next fade-in enables them. Update returns early while hidden,
			// so queued messages wait.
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
			textShadow1.font				= value;
			// Setting the colour to black also sets alpha to 1, replacing any alpha left from an
			// earlier fade.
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

		// A running fade coroutine owns the line until it clears this flag itself.
		if (isMessageFading)
			return;

		if (isMessageShowing) {
			// a message is currently being shown

			if (Time.time > nextFreeFrame) // if we're ready for a new message
			{
				// Clearing the showing flag here prevents a second fade-out from being started on
				// a later frame.
				isMessageShowing	= false;
				isMessageFading		= true;
				StartCoroutine(MessageFadeOut());
			}
		}
		else if (messageQueue.Count > 0) {
			// nothing is showing, but we have a new message in the queue, so show it

			isMessageShowing	= true;
			// The fading flag is set before the coroutine runs, so later frames skip Update until
			// the fade-in ends. nextFreeFrame counts from the start of the fade-in, so the fade
			// time is part of the three seconds.
			isMessageFading		= true;
			StartCoroutine(MessageFadeIn());
			nextFreeFrame = Time.time + messageDisplayTime;
		}
	}

	private IEnumerator MessageFadeIn() {
		// Update starts this coroutine only when the queue is non-empty, so Dequeue has a message
		// to take.
		HudMessage msg = messageQueue.Dequeue();

		textLine.text		= msg.text;
		textShadow1.text		= msg.text;
		textShadow2.text		= msg.text;
		textShadow3.text		= msg.text;
		textShadow4.text		= msg.text;
		textLine.enabled	= true;
		textShadow1.enabled	= true;
		textShadow2.enabled	= true;
		textShadow3.enabled	= true;
		textShadow4.enabled	= true;

        if (msg.sound != null) {
            Player.HUD.PlaySound(msg.sound);
        }

		// fade in
		float fadeAlpha = 0.0f;
		// The step is computed once, from the current frame's deltaTime. At 60 fps, deltaTime is
		// about 0.0167, so the step is 0.05 and the fade takes about 20 frames. Later changes in
		// frame rate do not change the step.
		float fadeStep = messageDisplayTime * Time.deltaTime;
		while (fadeAlpha < 1.0f) {
			fadeAlpha += fadeStep;
			// The clamp makes alpha land exactly on 1, which ends the loop.
			fadeAlpha = Mathf.Clamp01(fadeAlpha);
            textLine.material.color	= new Color(textLine.material.color.r, textLine.material.color.g, textLine.material.color.b, fadeAlpha);
            textShadow1.material.color	= new Color(textShadow1.material.color.r, textShadow1.material.color.g, textShadow1.material.color.b, fadeAlpha);
            textShadow2.material.color	= new Color(textShadow2.material.color.r, textShadow2.material.color.g, textShadow2.material.color.b, fadeAlpha);
            textShadow3.material.color	= new Color(textShadow2.material.color.r, textShadow3.material.color.g, textShadow3.material.color.b, fadeAlpha);
            textShadow4.material.color	= new Color(textShadow2.material.color.r, textShadow4.material.color.g, textShadow4.material.color.b, fadeAlpha);
			yield return new WaitForEndOfFrame();
		}	

		// Releases Update, which then waits for nextFreeFrame before fading out.
		isMessageFading	= false;
	}

	private IEnumerator MessageFadeOut() {
		// fade out
		float fadeAlpha = 1.0f;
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
		textShadow1.text		= string.Empty;
		textShadow2.text		= string.Empty;
		textLine.enabled	= false;
		textShadow1.enabled	= false;
		textShadow2.enabled	= false;
		textShadow3.enabled	= false;
		textShadow4.enabled	= false;

		// With both flags cleared, the next Update dequeues a waiting message, if there is one.
		isMessageShowing	= false;
		isMessageFading		= false;
	}

	public void Clear() {
		// Stopping a fade midway would leave isMessageFading set; the flags are reset below so
		// that Update is not blocked forever.
		StopAllCoroutines();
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
		
		isMessageFading		= false;
		isMessageShowing	= false;
		
		// Critical and Important messages still in the queue survive the clear.
		ClearUnimportantMessages();
	}
	
	public void DisplayMessage(string text, AudioClip sound, HudMessageType priority) {
		if (text == null) {
			// A null text acts as a request to clear the line.
			nextFreeFrame = Time.time;
			Clear();
			return;
		}

		// A Popup clears the current line and the less important queued messages before it is
		// queued.
		if (priority == HudMessageType.Popup) {
			nextFreeFrame = Time.time;
			Clear();
		}

		// if the queue is empty then there's only one message in there, so either it's
		// the same as the current message, or the current message has already finished.
		if (messageQueue.Count == 0 && text == textLine.text) {
			// the same message
			isMessageShowing	= true;
			// When the queue is empty and the same text is still on the line, the three-second
			// hold restarts instead of a duplicate being queued.
			nextFreeFrame		= Time.time + messageDisplayTime;
		}
		else if (messageQueue.Count > 0) {
			// While other messages are waiting, only Critical and Popup messages are added; all
			// other priorities are dropped.
			if (priority == HudMessageType.Critical || priority == HudMessageType.Popup) {
				// critical and popup messages can override other messages
				AddMessageToQueue(text, sound, priority);
			}
		}
		else {
            AddMessageToQueue(text, sound, priority);
		}
	}

	private void AddMessageToQueue(string text, AudioClip sound, HudMessageType priority) {
		// add to queue
		if (messageQueue.Count < maxQueueSize) {
			// first check to see if the message is already in the queue, and don't
			// add it if so

			bool found = false;
			// Duplicates are detected by text among queued messages only; the message currently
			// shown is not checked.
			foreach (HudMessage msg0 in messageQueue) {
				if (msg0.text == text)
				{
					found = true;
					break;
				}
			}

			if (!found) {
				// add the message to the queue
                HudMessage msg	= new HudMessage();
                msg.text		= text;
                msg.sound		= sound;
				msg.priority	= priority;
				messageQueue.Enqueue(msg);
			}
		}
	}

	/// <summary>
	/// Rebuilds the queue through a temporary queue, so the kept messages stay in their original
	/// order.
	/// </summary>
	private void ClearUnimportantMessages() {
		int n = messageQueue.Count;
		Queue<HudMessage> list = new Queue<HudMessage>(n);
		for (int i=0;i<n;i++) {
			HudMessage msg = messageQueue.Dequeue();
			if (msg.priority == HudMessageType.Critical || msg.priority == HudMessageType.Important) {
				list.Enqueue(msg);
			}
		}

		int k = list.Count;
		for (int i=0;i<k;i++) {
			HudMessage msg = list.Dequeue();
			messageQueue.Enqueue(msg);
		}
		list.Clear();
		list = null;
	}
}
