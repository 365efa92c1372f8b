/*
 * Shows a texture at its own pixel size, ignoring the display size it is given, and reports itself
 * as full screen.
 */
using UnityEngine;

public class GuideBlockMap : GuideBlock
{
	private Texture2D image;
	
	public GuideBlockMap( Texture2D texture, float w, float h )
	{
		image = texture;
		displayWidth = w;
		displayHeight = h;
		
		CalculateBlockSize();
	}
	
	/// <summary>
	/// The Width setter also calls this, so any width that is assigned is replaced by the texture
	/// width.
	/// </summary>
	protected override void CalculateBlockSize()
	{
		height = image.height;
		width = image.width;
	}
	
	public override bool IsFullScreen()
	{
		return true;
	}
	
	public override void Draw( float left, float top )
	{
		if( image != null )
		{
			GUI.DrawTexture( new Rect(left, top, image.width, image.height ), image );
		}
	}
	
	public override void Destroy()
	{
		Resources.UnloadAsset( image );
		image = null;		
	}
}
