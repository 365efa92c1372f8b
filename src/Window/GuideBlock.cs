/*
 * Base for the guide's laid-out blocks: each subclass sets width and height in CalculateBlockSize,
 * callers read Height to stack blocks, call Draw at a position, and call Destroy to release what
 * the block holds.
 */
using UnityEngine;

public abstract class GuideBlock
{
	protected float height;
	protected float width;
	
	protected float displayWidth;
	protected float displayHeight;
	
	protected GuideBlock() { }
	
	public virtual GUIStyle Style
	{
		get {
			return GUI.skin.GetStyle( "Guide_Text" );
		}
	}
	
	public float Height
	{
		get {
			return height;
		}
	}
	
	public float Width
	{
		get {
			return width;
		}
		// Assigning Width reruns the subclass's sizing, so Height follows the new width.
		set {
			width = value;
			CalculateBlockSize();
		}
	}
	
	public virtual bool IsFullScreen()
	{
		return false;
	}
	
	protected virtual void CalculateBlockSize()
	{
		width = displayWidth;
		height = 0;
	}
	
	public virtual void Draw( float left, float top ){ }
	
	public virtual void Destroy(){ }
}
