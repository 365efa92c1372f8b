/*
 * A title block in the title style. It is given twice the measured text height, so a measured 30
 * becomes 60, and the base constructor already runs this override.
 */
using UnityEngine;

public class GuideBlockTitle : GuideBlockText
{
	public GuideBlockTitle( string t, float w, float h ) : base( t, w, h )
	{
	}
	
	public override GUIStyle Style
	{
		get {
			return GUI.skin.GetStyle( "Guide_Title" );
		}
	}
	
	protected override void CalculateBlockSize()
	{
		GUIContent content = new GUIContent( text );
		float textHeight = Style.CalcHeight( content, width );
		height = textHeight * 2;
	}
}
