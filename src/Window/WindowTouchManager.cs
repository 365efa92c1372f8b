using UnityEngine;
using System.Collections;

public class WindowFinger
{
	public bool			ended;
	public bool			flick;		//detector for the deltaPosition value used to identify flick gestures
	public bool			moved;
	public bool			swipe;
	public bool			touchedInWindow;
	
	public Touch		touch;
	public Vector2		startPos;

}

public class WindowTouchManager : MonoBehaviour 
{
	private CreationWindow	window;
	private ArrayList 		fingers = new ArrayList(5);
	
	public void Start()
	{
		window = (CreationWindow)GetComponent(typeof(CreationWindow));
	}
	
	public virtual void UpdateTouchInfo( Touch[] touchData )
	{
		RefreshCache( touchData );
		
		//loop through the touches and use the phase of each touch to update the cached fingers
		
		foreach(Touch touch in touchData)
		{
			switch(touch.phase)
			{
				case TouchPhase.Began:
					
					WindowFinger finger = new WindowFinger();
					finger.startPos = touch.position;
					finger.touch = touch;
					fingers.Add( finger );
					
					if( Mathf.Abs(touch.deltaPosition.x) >= WindowStyle.SwipeLength )
					{
						finger.moved = true;
						finger.swipe = true;
						finger.flick = true;
					}
					break;
					
				case TouchPhase.Moved:
	
					WindowFinger f1 = FindFingerById( touch.fingerId ); 
					if( f1 != null )
					{
						f1.touch = touch;
						if( 0 < Mathf.Abs(touch.deltaPosition.x) )
						{
							f1.moved = true;
							f1.swipe = true;
							f1.flick = true; 
						}
					}
		
					break;
					
				case TouchPhase.Stationary:

					WindowFinger f2 = FindFingerById( touch.fingerId );
					if( f2 != null )
					{
						f2.touch = touch;
						f2.flick = false;
					}
					
					break;
					
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					
					WindowFinger f3 =  FindFingerById( touch.fingerId );
					if( f3 != null  )
					{
						f3.ended = true;
						f3.touch = touch;
						//A flick gesture considers velocity, distance, duration 
						//and movement along a single axis so this is the kind 
						//of "falling short" we were after
						if(0 < Mathf.Abs(touch.deltaPosition.x))
						{
							f3.flick = true;
							f3.swipe = true;
							f3.moved = true;
						}
					}
					
					break;
			}//switch
		}//foreach

		
		WindowFinger swipeFinger = GetSwipeFinger();
		if( swipeFinger != null )
		{
			HandleSwipe( swipeFinger ); 
		}
		
		RemoveEndTouches();
	}
	
	// the window that follows the swipes: CreationWindow here, the HUD for TouchManager
	protected virtual void HandleSwipe( WindowFinger finger )
	{
		window.HandleSwipe( finger );
	}
	
	protected virtual void RemoveSwipe()
	{
		window.RemoveSwipe();
	}
	
	private void RemoveEndTouches()
	{
		for( int i = 0; i < fingers.Count; )
		{
			WindowFinger f = (WindowFinger)fingers[i];
			
			if( f.ended )
			{
				RemoveFingerFromCache( f.touch.fingerId );
			}
			else
			{
				i++;
			}
		}
	}
	
	public void RemoveFingerFromCache( int fingerId )
	{
		int index = FindFingerPosInArray( fingerId );
		if( index >= 0 )
		{
			fingers.RemoveAt( index );
		}
	}
	
	private void RefreshCache( Touch[] touchData )
	{
		//check all of the fingers in the cache
		for( int i = 0; i < fingers.Count;  )
		{
			bool found = true;
			WindowFinger finger = (WindowFinger)fingers[i];
			
			for( int j = 0; j < touchData.Length; j++)
			{
				if( finger.touch.fingerId == touchData[j].fingerId )
				{
					found = false;
					break;
				}
			}
			
			//their current touch is gone and so we remove the cached finger
			if( found )
			{
				if( finger.swipe )
				{
					RemoveSwipe();
				}
				RemoveFingerFromCache( finger.touch.fingerId );
			}
			else
			{
				i++;
			}
		}
		
		//check for the case where all of the touch points are gone
		if( touchData.Length == 0 )
		{
			for( int i=0; i < fingers.Count; i++)
			{
				WindowFinger finger = (WindowFinger)fingers[i];
				
				if( finger != null )
				{
					if( finger.swipe )
					{
						RemoveSwipe();
					}
					RemoveFingerFromCache( finger.touch.fingerId );
				}
				else
				{
					i++;
				}
			}			
		}
	}
	
	protected WindowFinger FindFingerById( int fingerId )
	{
		WindowFinger found = null;
		
		//look for a finger in our cache
		for( int i = 0; i < fingers.Count;  i++)
		{
			found       = (WindowFinger)fingers[i];
			if( found.touch.fingerId == fingerId )
			{
				break;
			}
			
			//not found
			found = null;
		}
		
		return found;
	}
	
	private int FindFingerPosInArray( int fingerId )
	{
		int index = -1;
		
		//look for a finger in our cache
		for( int i = 0; i < fingers.Count;  i++)
		{
			WindowFinger finger = (WindowFinger)fingers[i];
			if( finger.touch.fingerId == fingerId )
			{
				index = i;
				break;
			}
		}
		
		return index;
	}
	
	private WindowFinger GetSwipeFinger()
	{
		WindowFinger found = null;
		
		//look for a finger in our cache
		foreach( WindowFinger finger in fingers )
		{
			if( finger.swipe )
			{
				found = finger;
				break;
			}
		}
		
		return found;
	}

}
