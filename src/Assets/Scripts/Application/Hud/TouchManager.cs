using UnityEngine;

/// <summary>
/// The HUD's touches (PlayerHUD.Update passes them on): the swipes of WindowTouchManager turn the camera, a finger
/// on the joystick moves the player, a new touch clicks the HUD's buttons, a finger held on one holds it, an
/// unmoved finger lifted elsewhere taps the world, and two moving fingers pinch the zoom.
/// </summary>
public class TouchManager : WindowTouchManager
{
	private const float HOLD_TIME = 0.5f;

	private PlayerHUD hud;
	private PlayerControlsManager controls;

	private int joystickFingerId = -1;
	private Vector2 joystickCentre;
	private int heldFingerId = -1;
	private int pressFingerId = -1;
	private float pressTime;

	private void Awake()
	{
		hud = (PlayerHUD)GetComponent(typeof(PlayerHUD));
		controls = (PlayerControlsManager)GetComponent(typeof(PlayerControlsManager));
	}

	/// <summary>
	/// True while a finger is on the move joystick.
	/// </summary>
	public bool IsMoveJoystickActive()
	{
		return joystickFingerId >= 0;
	}

	/// <summary>
	/// Keeps a touch as holding a HUD button: it no longer swipes, and lifting it releases the button.
	/// </summary>
	public void SetHeldTouch(Touch touch)
	{
		heldFingerId = touch.fingerId;
		RemoveFingerFromCache(touch.fingerId);
	}

	public override void UpdateTouchInfo(Touch[] touchData)
	{
		// fingers lifted (or lost while the HUD was hidden)
		if (joystickFingerId >= 0 && !IsTouching(touchData, joystickFingerId))
		{
			joystickFingerId = -1;
			controls.ResetJoystick();
		}
		foreach (Touch touch in touchData)
		{
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
			{
				continue;
			}
			if (touch.fingerId == heldFingerId)
			{
				heldFingerId = -1;
				hud.HandleRelease(touch);
			}
			else
			{
				WindowFinger finger = FindFingerById(touch.fingerId);
				if (finger != null && !finger.moved)
				{
					hud.HandleTap(touch);
				}
			}
		}

		// two fingers moving pinch, and don't swipe
		if (touchData.Length == 2 && joystickFingerId < 0 &&
			(touchData[0].phase == TouchPhase.Moved || touchData[1].phase == TouchPhase.Moved))
		{
			hud.HandlePinch(touchData);
			RemoveFingerFromCache(touchData[0].fingerId);
			RemoveFingerFromCache(touchData[1].fingerId);
		}

		base.UpdateTouchInfo(touchData);

		foreach (Touch touch in touchData)
		{
			if (touch.phase == TouchPhase.Began)
			{
				if (joystickFingerId < 0 && hud.IsTouchOnMoveJoystick(touch))
				{
					joystickFingerId = touch.fingerId;
					joystickCentre = touch.position;
					RemoveFingerFromCache(touch.fingerId);
				}
				else
				{
					pressFingerId = touch.fingerId;
					pressTime = Time.time;
					hud.HandleClick(touch);
				}
			}
			else if (touch.fingerId == joystickFingerId)
			{
				controls.SetMoveJoystick((touch.position - joystickCentre) * (1.0f / WindowStyle.ButtonHeight));
			}
			else if (touch.fingerId == pressFingerId && touch.phase == TouchPhase.Stationary && Time.time - pressTime >= HOLD_TIME)
			{
				pressFingerId = -1;
				hud.HandleHold(touch);
			}
		}
	}

	protected override void HandleSwipe(WindowFinger finger)
	{
		hud.HandleSwipe(finger);
	}

	protected override void RemoveSwipe()
	{
		hud.RemoveSwipe();
	}

	private bool IsTouching(Touch[] touchData, int fingerId)
	{
		foreach (Touch touch in touchData)
		{
			if (touch.fingerId == fingerId && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
			{
				return true;
			}
		}
		return false;
	}
}
