/*
 * Slides a HUD bar in and out from the left, right or bottom edge of the screen. This object's
 * texture is a grip tab, and each child texture is an icon. SetBarPosition snaps both to their
 * shown or hidden place, and Roll animates between the two states through the RollBar and RollGrip
 * coroutines, moving a fixed number of pixels per frame. A bar that has rolled out stays five
 * seconds, longer while toggled is set, then rolls back in if IsBarHidable allows. Subclasses
 * supply slot clearing, resetting and drawing through the virtual hooks.
 */
using UnityEngine;
using System.Collections;

public abstract class HudBar : MonoBehaviour 
{
	public bool leftSide;
	public bool rightSide;
	public bool bottomSide;
	
	/// <summary>
	/// Pixels moved per frame. Start scales it by the icon size multiplier and truncates, so 8 with
	/// multiplier 1.5 becomes 12.
	/// </summary>
	private int scrollSpeed = 8;

    public AudioClip popOutSound;

	protected bool toggled;
	
	private bool isVisible;
	private int horizontalSpeed;
	private int verticalSpeed;
	private float gripSize;
	private float iconSize;

	protected virtual void Start () 
	{
		//Adjust scrollspeed
		scrollSpeed = (int)((float)scrollSpeed * WindowStyle.GetIconSizeMultiplier());
		
		// Grip and icon sizes are read from this texture and the first child. The speed signs make
		// icons roll out away from the chosen edge: rightward for left, leftward for right, upward
		// for bottom.
		if (leftSide)
		{
			gripSize = this.guiTexture.pixelInset.width;
			iconSize = this.transform.GetChild(0).guiTexture.pixelInset.width;
			verticalSpeed = 0;
			horizontalSpeed = scrollSpeed;
		}
		if (rightSide)
		{
			gripSize = this.guiTexture.pixelInset.width;
			iconSize = this.transform.GetChild(0).guiTexture.pixelInset.width;			
			verticalSpeed = 0;
			horizontalSpeed = -scrollSpeed;
		}
		if (bottomSide)
		{
			gripSize = this.guiTexture.pixelInset.height;
			iconSize = this.transform.GetChild(0).guiTexture.pixelInset.height;			
			verticalSpeed = scrollSpeed;
			horizontalSpeed = 0;
		}
		SetBarPosition(false);
	}
	
	#region Public
	
	public void Clear()
	{
		ClearSlots();
	}
	
	public void Reset()
	{
		ResetSlots();
		Show(false);
	}
	
	public void Refresh()
	{
		RefreshSlots();
	}
	
	public void Show(bool b)
	{
		// The coroutines are started by name, which is what lets StopCoroutine with a string halt
		// them.
		StopCoroutine("RollBar");
		StopCoroutine("RollGrip");
		SetBarPosition(b);
		DrawSlots(b);
		isVisible = b;
	}
	
	public void Roll(bool b)
	{
		// Only a change of visibility starts a roll; repeating the current state does nothing.
		if (isVisible != b)
		{
			StopCoroutine("RollBar");
			StopCoroutine("RollGrip");
			// Snapping to the opposite state first gives the animation a known starting point,
			// even if an earlier roll was cut off midway.
			SetBarPosition(!b);
			
			this.gameObject.SetActive(true);
			StartCoroutine("RollBar", b);
			isVisible = b;
		}
	}

	#endregion Public
		
	#region Virtual Methods
	
	protected virtual void ClearSlots()
	{
	}

    protected virtual void ResetSlots()
    {
	}
	
	protected virtual void DrawSlots(bool b)
    {
	}
	
	protected virtual void RefreshSlots()
	{
	}
	
	protected virtual bool IsBarHidable()
	{
		return true;
	}
	
	public virtual int GetNumSlots()
	{
		return 0;
	}
	
	#endregion Virtual Methods

	#region Private Methods

	/// <summary>
	/// Rolling out first retracts the grip, then moves every icon by the full icon size. Rolling in
	/// removes the slot icons first, moves them back, then brings the grip back out.
	/// </summary>
	private IEnumerator RollBar(bool b)
	{	
		// roll grip out first
		if (b)
		{
			yield return StartCoroutine("RollGrip", false);
		}
		
		//remove slot icons
		if (!b)
		{
			DrawSlots(false);
		}
		
		int xDelta = b ? horizontalSpeed : - horizontalSpeed;
		int yDelta = b ? verticalSpeed : - verticalSpeed;
		
		//roll out
		int numSteps = (int)(iconSize / scrollSpeed);
		// For example, iconSize 35 and scrollSpeed 8 give four 8-pixel steps and a 3-pixel
		// remainder, so the total move is exactly 35.
		int remainder = (int)(iconSize - scrollSpeed * numSteps);
		for (int i = 0; i < numSteps; i++)
		{
			for (int k = 0; k < transform.childCount; k++)
			{
				Transform button = transform.GetChild(k);
				button.guiTexture.enabled = true;
				button.guiTexture.pixelInset = new Rect(button.guiTexture.pixelInset.x + xDelta, button.guiTexture.pixelInset.y + yDelta, button.guiTexture.pixelInset.width, button.guiTexture.pixelInset.height);
			}
			yield return new WaitForEndOfFrame();			
		}
		
		//move remaining pixels
		if (remainder != 0)
		{
			xDelta = 0;
			if (horizontalSpeed != 0)
			{
				xDelta = b ? remainder : - remainder;
			}
			yDelta = 0;
			if (verticalSpeed != 0)
			{
				yDelta = b ? remainder : -remainder;
			}
			for (int i = 0; i < transform.childCount; i++)
			{
				Transform button = transform.GetChild(i);
				button.guiTexture.pixelInset = new Rect(button.guiTexture.pixelInset.x + xDelta, button.guiTexture.pixelInset.y + yDelta, button.guiTexture.pixelInset.width, button.guiTexture.pixelInset.height);
				// This yield sits inside the child loop, so the remainder step moves one icon per
				// frame.
				yield return new WaitForEndOfFrame();
			}
		}
		
		if (b)
		{
			isVisible = true;
			
			// draw icons
			DrawSlots(true);
			
			// stay out for 5 sec
			yield return new WaitForSeconds(5);
			
			// stay out longer if Toggle is called
			while (toggled)
			{
				// Each Toggle during the wait adds another four seconds of display.
				toggled = false;
				yield return new WaitForSeconds(4);
			}

			//retract if non-combat
			if (IsBarHidable())
			{
				yield return StartCoroutine("RollBar", false);
				// Once the nested roll-in has finished, everything is snapped to the exact hidden
				// layout.
				SetBarPosition(false);
			}
		}
		else
		{
			isVisible = false;
			
			// wait 0.1 seconds for icons to be removed
			yield return new WaitForSeconds(0.1f);
				
			// roll in grip after waiting
			yield return StartCoroutine("RollGrip", true);
			
			SetBarPosition(false);
			
			// draw grip
			this.guiTexture.enabled = true;
		}
	}
	
	/// <summary>
	/// RollGrip(false) plays the pop-out sound and moves the grip against the roll-out direction,
	/// then hides it; RollGrip(true) moves it back and leaves it enabled.
	/// </summary>
	private IEnumerator RollGrip(bool b)
	{
		//Play roll out sound
        if (!b) Player.HUD.PlaySound(popOutSound);
		
		int xDelta = b ? horizontalSpeed : - horizontalSpeed;
		int yDelta = b ? verticalSpeed : - verticalSpeed;
		
		int numSteps = (int)(gripSize / scrollSpeed);
		int remainder = (int)(gripSize - numSteps * scrollSpeed);
		for (int i = 0; i < numSteps; i++)
		{
    		this.guiTexture.pixelInset = new Rect(this.guiTexture.pixelInset.x + xDelta, this.guiTexture.pixelInset.y + yDelta, 
				this.guiTexture.pixelInset.width, this.guiTexture.pixelInset.height);
			yield return new WaitForEndOfFrame();			
		}
		
		//move remaining pixels
		if (remainder != 0)
		{
			xDelta = 0;
			if (horizontalSpeed != 0)
			{
				xDelta = b ? remainder : - remainder;
			}
			yDelta = 0;
			if (verticalSpeed != 0)
			{
				yDelta = b ? remainder : -remainder;
			}
			this.guiTexture.pixelInset = new Rect(this.guiTexture.pixelInset.x + xDelta, this.guiTexture.pixelInset.y + yDelta, 
				this.guiTexture.pixelInset.width, this.guiTexture.pixelInset.height);
			yield return new WaitForEndOfFrame();			
		}
		this.guiTexture.enabled = b;
	}
	
	/// <summary>
	/// b true is the shown state: the grip goes to an offset of -gripSize and is hidden, while the
	/// icons sit at offset 0 and are enabled. False is the reverse, with the icons pushed out by
	/// iconSize. The right edge swaps these offsets, and only the chosen edge's axis changes.
	/// </summary>
	private void SetBarPosition(bool b)
	{
		float newX = guiTexture.pixelInset.x;
		float newY = guiTexture.pixelInset.y;
		if (bottomSide)
		{
			newY = b ? -gripSize : 0;
		}
		if (leftSide)
		{
			newX = b ? -gripSize : 0;
		}
		if (rightSide)
		{
			newX = b ? 0 :  -gripSize;
		}
		
		guiTexture.pixelInset = new Rect(newX, newY, guiTexture.pixelInset.width, guiTexture.pixelInset.height);
		guiTexture.enabled = !b;

		for (int i = 0; i < transform.childCount; i ++)
		{
			Transform child = transform.GetChild(i);
			newX = child.guiTexture.pixelInset.x;
			newY = child.guiTexture.pixelInset.y;
			if (bottomSide)
			{
				newY = b ? 0 : -iconSize;
			}
			if (leftSide)
			{
				newX = b ? 0 : -iconSize;
			}
			if (rightSide)
			{
				newX = b ? -iconSize : 0;
			}
			
			child.guiTexture.pixelInset = new Rect(newX, newY, child.guiTexture.pixelInset.width, child.guiTexture.pixelInset.height);
			child.guiTexture.enabled = b;
		}
		
		//remove magic ability icons
		DrawSlots(b);
	}
	
	#endregion Private Methods
}
