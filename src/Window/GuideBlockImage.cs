/*
 * Draws a texture scaled for the device class and capped at the display size. It can also take the
 * start of a paragraph to show to the right of the image. AddText keeps the part that fits within
 * the image's height and hands back the rest for a separate text block.
 */
using UnityEngine;

public class GuideBlockImage : GuideBlock
{
	private Texture2D image;
	private string text;
	private readonly char[] eotMarks = { '.', '!', '?' };
	private const int minimumWrapTextWidth = 60;
	
	public GuideBlockImage( Texture2D texture, float w, float h )
	{
		image = texture;
		width = w;
		displayWidth = w;
		displayHeight = h;
		CalculateBlockSize();
	}
	
	protected override void CalculateBlockSize()
	{
		// Height is the scaled texture height capped at displayHeight, so a displayHeight of 0
		// gives a height of 0.
		height = Mathf.Clamp( Scale(image.height), 0, displayHeight );
	}
	
	public override void Draw( float left, float top )
	{
		if( image != null )
		{
			float miw = Mathf.Clamp( Scale(image.width), 0, displayWidth );
			float mih = Mathf.Clamp( Scale(image.height), 0, displayHeight );
			
			GUI.DrawTexture( new Rect( left, top, miw, mih ), image );
			if( text != null )
			{
				// The label starts one padding to the right of the image and is as tall as the
				// image, so text kept by AddText sits level with it.
				float textW = width - miw - left - WindowStyle.Padding;
				GUI.Label( new Rect( left+miw+WindowStyle.Padding, top, textW, mih ), text, Style );
			}
		}
	}
	
	public override void Destroy()
	{
		Resources.UnloadAsset( image );
		image = null;
	}
	
	public string AddText( string completeText )
	{
		if( image !=null )
		{
			float mih = Mathf.Clamp( Scale(image.height), 0, displayHeight );
			float miw = Mathf.Clamp( Scale(image.width), 0, displayWidth );
			
			float textW = width - miw - 3 * WindowStyle.Padding;
			// Text is taken only if the room beside the image is more than the scaled minimum, for
			// example 60 on most devices but 30 on SD. Otherwise the whole text is returned and
			// nothing is drawn beside the image.
			if( textW > Scale(minimumWrapTextWidth) )
			{
				int numLines = 0;
				float numChars = 0;
				int p = 0;
				int numMaxLines = GetNumTextLines( mih );
				int numMaxChars = GetNumTextChars( textW );
				
				// A line is counted after a newline or once more than numMaxChars characters have
				// been taken. With numMaxChars 20, 21 characters go on each wrapped line.
				while( numLines < numMaxLines && p < completeText.Length )
				{
					if( numChars > numMaxChars )
					{
						numLines++;
						numChars = 0;
						
						if( numLines >= numMaxLines )
						{
							// When the last line overflows, the cut moves back to just after the
							// last '.', '!' or '?' at or before p, so the kept text ends on a
							// sentence. If there is no such mark, the cut stays where the count
							// stopped.
							int lastEot = completeText.LastIndexOfAny( eotMarks, p );
							if( lastEot > 0 )
							{
								p = lastEot + 1;
							}
						}
					}
					else if( completeText[p] == '\n' )
					{
						numLines++;
						numChars = 0;
						// On the last allowed line the newline is not consumed, so it ends the
						// loop and is dropped below instead of being kept in text.
						if( numLines < numMaxLines )
						{
							p++;
						}
					}
					else
					{
						numChars++;
						p++;
					}
				}
				
				text = completeText.Substring( 0, p );

				// One leading space or newline is skipped so the returned remainder does not start
				// with it.
				if( p < completeText.Length )
				{
					if( completeText[p] == ' ' || completeText[p] == '\n' )
		 			{
					 	p++;
					}
				}
				
				return completeText.Substring( p );
			}
		}
				
		return completeText;
	}
	
	private int GetNumTextLines( float height )
	{
		return Mathf.FloorToInt( height / Style.lineHeight );
	}
	
	private int GetNumTextChars( float width )
	{
		string sizingText = "aaaaaabccdddeeeeeeeeeeffghhhhiiiiiilllmmnnnnnoooooprrrrssssstttttttuuuvwy                ";
		float averageCharWidth = WindowStyle.GetTextWidth( Style, sizingText ) / sizingText.Length;

		// The average width of the sample text sets the character budget, with a 0.8 margin. For
		// example, 300 wide at an average of 10 gives floor(0.8 * 300 / 10) = 24.
		return Mathf.FloorToInt( 0.80f * width / averageCharWidth );
	}
	
	private float Scale( int size )
	{
		// Size Factor: how much to scale text
		float sizeFactor = 1.0f;
		// The factor is 0.5 on SD, 2 on tablet HD and 1 otherwise, so 60 becomes 30, 120 or 60.
		if (WindowStyle.IsSD())
			sizeFactor = 0.5f;
		if( WindowStyle.IsTabletHD() )
			sizeFactor = 2.0f;
		return sizeFactor * size;
	}
}
