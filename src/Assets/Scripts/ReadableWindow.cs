/*
 * Shows a full-screen, scrollable page of text for a Readable, with the Readable's name as the
 * title, its texture as the background, its text colour and a Close button. Show stores the
 * Readable and flags the first paint. OnGUI measures the text every frame, and on that first paint
 * it sets the scroll limits and jumps to the top. Update passes drag flicks to the scroll view
 * only once a height has been measured. Closing zeroes that height and fades the HUD from black.
 */
using UnityEngine;

public class ReadableWindow : Window {
	private Readable myReadable;
	private int listLeft, listTop, marginHeight, marginWidth, rowWidth, windowHeight;
	private float height, width;
	/// <summary>
	/// Set by Show so that the next OnGUI applies the scroll limits and resets the scroll position
	/// once, using the text height measured in that same pass.
	/// </summary>
	private bool firstOpen;
	
	// Use this for initialization
	protected override void Init () {
		// Set scrollable window position
		listLeft = WindowStyle.PixelsWide(0.04f);
		listTop = WindowStyle.TitleHeight + WindowStyle.Padding;
		
		// Set text margins
		marginHeight = WindowStyle.PixelsHigh(0.06f);
		marginWidth = WindowStyle.PixelsWide(0.06f);
		rowWidth = WindowStyle.PixelsWide(0.87f);
		
		// Set window height
		windowHeight = Screen.height - WindowStyle.TitleHeight - WindowStyle.Padding - WindowStyle.ButtonHeight - WindowStyle.Padding;
		
		// Set initial window width
		width = rowWidth;
	}
	
	public void Show( Readable r ) {
		myReadable = r;
		firstOpen = true;
		PlaySound(Player.GUI.guiSoundOpenWindow);
		base.Open();
	}
	
	// Update is called once per frame
	public void Update () {
		// Flicking Event
		if (height > 0) {
			// height stays 0 until OnGUI has measured the text, and the Close button zeroes it
			// again, so flicks are ignored before the first paint and after closing.
			ProcessFlickEvents( listLeft, listTop, rowWidth, windowHeight, scrollMaximum, scrollMinimum, marginHeight );
		}
	}
	
	protected override void OnGUI () {
		base.OnGUI();
		
		// Get custom label style
		GUIStyle iconStyle = GUI.skin.GetStyle("Dflt_ButtonCenter");
		GUIStyle labelStyle = GUI.skin.GetStyle("Dflt_label");
		
		GUIContent content = new GUIContent(myReadable.DisplayText);
		
		// Centered Title
		PaintTopBevelBox(0,0, Screen.width, WindowStyle.TitleHeight);
		PaintBackground( new Rect( 0, WindowStyle.TitleHeight, Screen.width, Screen.height - WindowStyle.TitleHeight ), myReadable.WindowTexture );
		PaintTitleCenter( WindowStyle.CenterText(0), myReadable.DisplayName );

		// Done Button
		PaintBottomBevelBox(0, Screen.height - WindowStyle.ButtonHeight, Screen.width, WindowStyle.ButtonHeight);
		
		// Measured every frame so the content rect follows the text; width is fixed at rowWidth by
		// Init.
		height = CalculateTextHeight( content, "Dflt_label", width, marginHeight, marginWidth, windowHeight );
		if( firstOpen ) {
			firstOpen = false;
			SetScrollLimits( Mathf.CeilToInt(height), marginHeight, windowHeight );
			scrollPosition.y = scrollMinimum;
		}
		PaintScrollKnob( listLeft + rowWidth, listTop, windowHeight, Mathf.CeilToInt(height) );
		
		scrollPosition = GUI.BeginScrollView( new Rect( listLeft, listTop, width, windowHeight ), scrollPosition, new Rect( listLeft, listTop, width, height ) );
		
		Color originalColor = GUI.color;
		GUI.color = myReadable.TextColor;
		// Text taller than the view gets empty labels of marginHeight above and below it, so it
		// scrolls clear of the edges; shorter text sits at the top of the view with no vertical
		// margin.
		if( height > windowHeight ) {
			// Top Bevel Scroll
			GUI.Label( new Rect( listLeft, listTop, width, marginHeight ), string.Empty, labelStyle );
			
			GUI.Label( new Rect( listLeft + marginWidth, listTop + marginHeight, width - (2 * marginWidth), height - (2 * marginHeight) ), content, labelStyle );
			
			// Bottom Bevel Scroll
			GUI.Label( new Rect( listLeft, listTop + marginHeight + (height - (2 * marginHeight)), width, marginHeight ), string.Empty, labelStyle );
			GUI.color = originalColor;
		}
		else {
			GUI.Label( new Rect( listLeft + marginWidth, listTop, width - (2 * marginWidth), height ), content, labelStyle );
		}
		GUI.color = originalColor;
		
		GUI.EndScrollView();
		
		int yPos = WindowStyle.PixelsFromBottom(WindowStyle.ButtonHeight);
		if( GUI.Button( WindowStyle.CenterButton(yPos, 0.2f), "Close", iconStyle ) ) {
			PlaySound(Player.GUI.guiSoundClickButton);
			// Zeroing height stops Update from forwarding flicks while the window is closed.
			height = 0f;
			Close();
		}
		
	}
	
	protected override void Close() {
		base.Close();
		Player.HUD.FadeFromBlack();
	}
}
