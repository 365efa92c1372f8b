/*
 * Shows a string as a wrapped label in either the regular or the italic guide style. Its height is
 * measured with that style at the block's width.
 */
using UnityEngine;

public class GuideBlockText : GuideBlock
{
 	protected string text;
	private bool italics;
	
	public GuideBlockText( string t, float w, float h )
	{
		italics = false;
		text = t;
		width = w;
		displayWidth = w;
		displayHeight = h;
		
		CalculateBlockSize();
	}
	
	public override GUIStyle Style
	{
		get {
			if( Italics )
			{
				return GUI.skin.GetStyle( "Guide_TextItalics" );
			}
			else
			{
				return GUI.skin.GetStyle( "Guide_Text" );
			}
		}
	}
	
	public bool Italics
	{
		get {
			return italics;
		}
		set {
			italics = value;
		}
	}
	
	protected override void CalculateBlockSize()
	{
		GUIContent content = new GUIContent( text );
		
		// The height is measured when the block is built. Setting Italics afterwards does not
		// change it until Width is set again.
		height = Style.CalcHeight( content, width );
	}
	
	public override void Draw( float left, float top )
	{
		GUI.Label( new Rect( left, top, width, height ), text, Style );
	}
}
