using UnityEngine;

public class WindowStyle
{
	//calculated system specific sizes
	private static bool isInitialized = false;
	
	private static int _buttonHeight = Constants.WIN_BUTTON_HEIGHT;
	private static int _iconButtonHeight = Constants.WIN_ICON_BUTTON_HEIGHT;
	private static int _titleHeight = Constants.WIN_TITLE_HEIGHT;
	private static int _textHeight = Constants.WIN_TEXT_HEIGHT;
	private static int _padding = Constants.WIN_PADDING;
	
	private static int _scrollKnobHeight = Constants.WIN_SCROLL_KNOB_HEIGHT;
	private static int _scrollKnobWidth = Constants.WIN_SCROLL_KNOB_WIDTH;
	private static float _bounceSpeed = Constants.WIN_BOUNCE_SPEED;
	private static float _maxScrollVelocity = Constants.WIN_MAX_SCROLL_VELOCITY;
	
	private static float _minimumDelta = Constants.WIN_MINIMUM_DELTA;
	private static float _multiplier = 0;
	private static float _swipeLength = Constants.WIN_SWIPE_LENGTH;
	
	private static float _xTolerance = Constants.WIN_X_TOLERANCE;
	private static float _yTolerance = Constants.WIN_Y_TOLERANCE;

	public static float Multiplier 
	{ 
		get {
			if (!isInitialized) { Initialize(); }
			return _multiplier; 
		}
 	}
	
	//getters
	public static int ButtonHeight
	{
		get {
			if (!isInitialized) { Initialize(); }
			return _buttonHeight; 
		}
	}
	
	public static int IconButtonHeight
	{
		get {
			if (!isInitialized) { Initialize(); }
			return _iconButtonHeight; 
		}
	}
	
	public static int TitleHeight
	{
		get {
			if (!isInitialized) { Initialize(); }
			return _titleHeight; 
		}
	}
	
	public static int TextHeight
	{
		get {
			if (!isInitialized) { Initialize(); }
			return _textHeight; 
		}
	}
	
	public static int Padding
	{
		get {
			if (!isInitialized) { Initialize(); }
			return _padding; 
		}
	}
	
	public static int ScrollKnobHeight
	{
		get {
			if (!isInitialized) { Initialize(); }
			return _scrollKnobHeight; 
		}
	}
	
	public static int ScrollKnobWidth
	{
		get {
			return _scrollKnobWidth; 
		}
	}
	
	public static float BounceSpeed
	{
		get {
			if (!isInitialized) { Initialize(); }
			return _bounceSpeed; 
		}
	}
	
	public static float MaxScrollVelocity
	{
		get {
			if (!isInitialized) { Initialize(); }
			return _maxScrollVelocity; 
		}
	}
	
	public static float MinimumDelta
	{
		get {
			if (!isInitialized) { Initialize(); }
			return _minimumDelta; 
		}
	}
	
	public static float XTolerance
	{
		get {
			if (!isInitialized) { Initialize(); }
			return _xTolerance; 
		}
	}
	
	public static float SwipeLength
	{
		get {
			if (!isInitialized) { Initialize(); }
			return _swipeLength; 
		}
	}

	public static float YTolerance
	{
		get {
			if (!isInitialized) { Initialize(); }
			return _yTolerance; 
		}
	}
	
	//shortcuts for screen sizes
	public static int PixelsToRight( int p )
	{
		return Screen.width - p;
	}
	
	public static int PixelsFromBottom( int p )
	{
		return Screen.height - p;
	}
	
	public static int PixelsWide( float percent )
	{
		return (int)( Screen.width * percent );
	}
	
	public static int PixelsHigh( float percent )
	{
		return (int)( Screen.height * percent );
	}
	
	//
	// check if hardware is SD or HD 
	//
	public static bool IsSD()
	{
		if (!isInitialized) { Initialize(); }
		
		return (_multiplier == 1);
	}
	
	public static bool IsHD()
	{
		if (!isInitialized) { Initialize(); }
		
		return (_multiplier == 2);
	}
	
	public static bool IsTablet()
	{
		if (!isInitialized) { Initialize(); }
		
		return (_multiplier == 1.5f || _multiplier == 3);
	}	
	
	public static bool IsTabletSD()
	{
		if (!isInitialized) { Initialize(); }
		
		return (_multiplier == 1.5f);
	}
	
	public static bool IsTabletHD()
	{
		if (!isInitialized) { Initialize(); }
		
		return (_multiplier == 3);
	}	
	
	public static bool IsWideScreen()
	{
		if (!isInitialized) { Initialize(); }
		
		return (Screen.width > 1000);
	}	
	
	//resets all of the sizing information
	public static void Reset()
	{
		isInitialized = false;
		Initialize();
	}
	
	//initializes all of the sizing information
	private static void Initialize()
	{
		if (!isInitialized)
		{
			_multiplier = Device.GetScreenMultiplier();
			
			_buttonHeight = (int)(Constants.WIN_BUTTON_HEIGHT * _multiplier);
			_iconButtonHeight = (int)(Constants.WIN_ICON_BUTTON_HEIGHT * _multiplier);
			_textHeight = (int)(Constants.WIN_TEXT_HEIGHT * _multiplier);
			_titleHeight = (int)(Constants.WIN_TITLE_HEIGHT * _multiplier);
			_padding = (int)(Constants.WIN_PADDING * _multiplier);
			
			_scrollKnobWidth = (int)(Constants.WIN_SCROLL_KNOB_WIDTH * _multiplier);
			_scrollKnobHeight = (int)(Constants.WIN_SCROLL_KNOB_HEIGHT * _multiplier);
			_bounceSpeed = Constants.WIN_BOUNCE_SPEED * _multiplier;
			_maxScrollVelocity = Constants.WIN_MAX_SCROLL_VELOCITY * _multiplier;
			
			_minimumDelta = Constants.WIN_MINIMUM_DELTA * _multiplier;
			_swipeLength = Constants.WIN_SWIPE_LENGTH * _multiplier;
			_xTolerance = Constants.WIN_X_TOLERANCE * _multiplier;
			_yTolerance = Constants.WIN_Y_TOLERANCE * _multiplier;
			
			isInitialized = true;
		}
	}
	
	public static Rect FullScreen
	{
		get {
			return new Rect( 0, 0, Screen.width, Screen.height );
		}
	}
	
	//
	// A full screen background starting at the 'leftMargin'
	//
	public static Rect Background( int leftMargin )
	{
		return new Rect( leftMargin, 0, Screen.width - leftMargin, Screen.height );
	}
	
	
	// 
	// There are two different styles of rect objects:
	//   * left items
	//   * centered items
	//   * The top and height variables are adjusted so that the item is vertically
	//     centered at 'verticalPosition'
	
	//
	//	Centers the text on the screen
	//
	public static Rect CenterText( int top )
	{
		int height = WindowStyle.TextHeight;
		return new Rect( 0, top, Screen.width, height ); 
	}
	
	//
	//  Centers the text on the screen with a width specified in pixels
	//
	public static Rect CenterText( int top, int width )
	{
		int height = WindowStyle.TextHeight;
		return new Rect( 0, top, width, height );
	}

	public static Rect CenterText( int top, int left, int width )
	{
		int height = WindowStyle.TextHeight;
		return new Rect( left, top, width, height ); 
	}
	
	//
	//	Centers the text on the vertical axis
	//	param 'top' is a percent from 0 to 1.0
	//  width is the full width of the screen
	//
	public static Rect CenterText( float top )
	{
		int height = WindowStyle.TextHeight;
		 
		int t = (int)(Screen.height * top - height/2);
		return new Rect( 0, t, Screen.width, height );
	}
	
	//
	//	Centers the text on the vertical axis
	//	param 'top' is a percent from 0 to 1.0
	//  param 'width' is a percent width of the screen
	//
	public static Rect CenterText( float top, float width, int height )
	{
		int t = (int)(Screen.height * top - height/2);
		int w = (int)(Screen.width * width);
		int l = (Screen.width - w) / 2;
		
		return new Rect( l, t, w, height );
	}
	
	//
	//	Centers the button on the vertical axis
	//	param 'top' is a percent from 0 to 1.0
	//  param 'width' is a percent width of the screen
	//
	public static Rect CenterButton( float top, float width )
	{
		int height = WindowStyle.ButtonHeight;
		int t = (int)(Screen.height * top - height/2);
		int w = (int)(Screen.width * width);
		int l = (Screen.width - w) / 2;
		
		return new Rect( l, t, w, height );
	}
	
	//
	//	Centers the button on the vertical axis
	//	param 'top' is a value in pixels
	//  param 'width' is a percent width of the screen
	//
	public static Rect CenterButton( int top, float width )
	{
		int height = WindowStyle.ButtonHeight;
		int w = (int)(Screen.width * width);
		int l = (Screen.width - w) / 2;
		
		return new Rect( l, top, w, height );
	}
	
	public static Rect CenterButtonGrid( int index, float top, float width )
	{
		int height = WindowStyle.ButtonHeight;
		int t = (int)(Screen.height * (top)) + (height + Padding) * index;
		int w = (int)(Screen.width * width);
		int l = (Screen.width - w) / 2;
		
		return new Rect( l, t, w, height );
	}
	
	//
	//   Centers an image at the coordinates provided.
	//
	public static Rect CenterImage( float top, float left, int width, int height )
	{
		float h = height * GetIconSizeMultiplier();
		float w = width * GetIconSizeMultiplier();
		
		int t = (int)(Screen.height * top - h/2);
		int l = (int)(Screen.width * left - w/2);
		
		return new Rect( l, t, w, h );
	}
	
	//
	//	Centers the rect on the screen
	//	param 'lines' is the number of text lines that will be displayed
	//
	public static Rect CenterWindow( int lines, float width )
	{
		int height = WindowStyle.TextHeight * lines;		
		int t = (Screen.height / 2) - (height/2);
		
		int w = (int)(Screen.width * width);
		int l = (Screen.width - w)/2;

		return new Rect( l, t, w, height );
	}
	
	//
	//  Aligns the text with the left edge of the screen
	//	param 'leftMargin' is a value in pixels
	//	param 'topMargin' is a value in pixels
	//
	public static Rect LeftText( int leftMargin, int topMargin )
	{
		int height = WindowStyle.TextHeight;
		return new Rect( leftMargin, topMargin, Screen.width - leftMargin, height );
	}
	
	public static Rect LeftText( int leftMargin, int rightMargin, int topMargin )
	{
		int height = WindowStyle.TextHeight;
		return new Rect( leftMargin, topMargin, rightMargin - leftMargin, height );
	}
	
	public static Rect LeftTitle( int leftMargin, int topMargin )
	{
		int height = WindowStyle.TitleHeight;
		return new Rect( leftMargin, topMargin, Screen.width - leftMargin, height );
	}
	
	//
	//	Aligns the button with the left edge of the screen
	//	param 'leftMargin' is a value in pixels
	//	param 'topMargin' is a value in pixels
	//
	public static Rect LeftButton( int leftMargin, int topMargin )
	{
		return LeftButton( leftMargin, Screen.width, topMargin, WindowStyle.ButtonHeight );
	}
	
	public static Rect LeftButton( int leftMargin, int topMargin, int height )
	{
		return LeftButton( leftMargin, Screen.width, topMargin, height );
	}
	
	public static Rect LeftButton( int leftMargin, int rightMargin, int topMargin, int height )
	{
		return new Rect( leftMargin, topMargin, rightMargin - leftMargin - WindowStyle.Padding, height );
	}
	
	public static Rect LeftButtonGrid( int index, int numItems, int leftMargin, int topMargin )
	{
		return LeftButtonGrid( index, numItems, leftMargin, Screen.width, topMargin, WindowStyle.ButtonHeight, WindowStyle.Padding );
	}
	
	public static Rect LeftButtonGrid( int index, int numItems, int leftMargin, int topMargin, int padding )
	{
		return LeftButtonGrid( index, numItems, leftMargin, Screen.width, topMargin, WindowStyle.ButtonHeight, padding );
	}
	
	public static Rect LeftButtonGrid( int index, int numItems, int leftMargin, int rightMargin, int topMargin, int buttonHeight )
	{
		return LeftButtonGrid( index, numItems, leftMargin, rightMargin, topMargin, buttonHeight, WindowStyle.Padding );
	}
	
	public static Rect LeftButtonGrid( int index, int numItems, int leftMargin, int rightMargin, int topMargin, int buttonHeight, int padding )
	{
		int w = (rightMargin - leftMargin - numItems*padding)/ numItems;
		return new Rect( leftMargin + (w+padding) * index, topMargin, w, buttonHeight );
	}
	
	public static Rect LeftTabGrid( int index, int leftMargin = 0, int topMargin = 0 )
	{
		return LeftTabGrid( index, leftMargin, topMargin, WindowStyle.Padding );
	}
	
	public static Rect LeftTabGrid( int index, int leftMargin, int topMargin, int padding )
	{
		int h = WindowStyle.ButtonHeight;
		int w = WindowStyle.ButtonHeight;
		
		return new Rect( leftMargin + (w+padding) * index, topMargin, w, h );		
	}
	
	public static Rect ButtonGrid( int index, int numItems, int leftMargin, int rightMargin, int topMargin )
	{
		int h = WindowStyle.ButtonHeight;
		int w = (rightMargin - leftMargin - (numItems-1)*WindowStyle.Padding)/ numItems;
		
		return new Rect( leftMargin + (w+WindowStyle.Padding) * index, topMargin, w, h );		
	}
	
	public static Rect ButtonColumn( int index, int leftMargin, int top, int width, int buttonHeight )
	{
		return ButtonColumn( index, leftMargin, top, width, buttonHeight, WindowStyle.Padding );
	}
	
	public static Rect ButtonColumn( int index, int leftMargin, int top, int width, int buttonHeight, int padding )
	{
		int h = buttonHeight;
		int y = top + (h + padding) * index;
		
		return new Rect( leftMargin, y, width, h );
	}
	
	//
	// Percent variables (leftMargin, top, width) are all percent values between 0 and 1
	//
	public static Rect ButtonColumn( int index, float leftMargin, float top, float width )
	{
		int w = PixelsWide( width );
		int l = PixelsWide( leftMargin );
		int t = PixelsHigh( top );

		return ButtonColumn( index, l, t, w, ButtonHeight, Padding );
	}
	
	//
	// generic functions for centering content
	//
	public static float GetTextHeight( GUIStyle style )
	{
		return style.lineHeight;
	}
	
	public static float GetTextWidth( GUIStyle style, string text )
	{
		GUIContent content = new GUIContent( text );
		
		return style.CalcSize( content ).x;
	}
	
	public static float GetIconSizeMultiplier()
	{
		if( IsTabletHD() )
		{
			return 3.0f;
		}
		else if( IsTablet() )
		{
			return 1.5f;
		}
		else if( IsHD() )
		{
			return 2.0f;
		}
		else
		{
			return 1.0f;
		}
	}
	
	public static int GetIconSize( int sdSize )
	{
		return (int) ( sdSize * GetIconSizeMultiplier() );
	}
}
