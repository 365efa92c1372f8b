using UnityEngine;

/// <summary>
/// The state of the player's controls on the HUD (Player.MovementData): the move joystick, which walks or runs the
/// player relative to the camera, and the swipe that turns the camera (read by PlayerCameraMain and PlayerCameraCreation).
/// </summary>
public class PlayerControlsManager : MonoBehaviour
{
	private const float DEAD_ZONE = 0.2f;
	private const float RUN = 0.5f;
	private const float DIAGONAL = 0.35f;
	private const float FLICK_DECAY = 0.9f;

	private Vector2 joystick;
	private bool ignoreJoystickInput;
	private bool startedDiagonal;
	private bool canStopZoom;

	private Vector2 touchDelta;
	private bool swiping;
	private bool flick;

	/// <summary>
	/// While set, the joystick doesn't move the player (HUD hidden, player turning).
	/// </summary>
	public bool IgnoreJoystickInput
	{
		get { return ignoreJoystickInput; }
		set { ignoreJoystickInput = value; }
	}

	/// <summary>
	/// Whether moving may end the camera's zoomed view.
	/// </summary>
	public bool CanStopZoom
	{
		get { return canStopZoom; }
		set { canStopZoom = value; }
	}

	/// <summary>
	/// How far the swiping finger (or the flick after it) moved this frame.
	/// </summary>
	public Vector2 TouchDelta
	{
		get { return touchDelta; }
	}

	/// <summary>
	/// True while the joystick is pushed both forward or back and sideways.
	/// </summary>
	public bool MovingDiagonal
	{
		get { return IsMoving() && Mathf.Abs(joystick.x) > DIAGONAL && Mathf.Abs(joystick.y) > DIAGONAL; }
	}

	/// <summary>
	/// True if the joystick was pushed diagonally from the start of this move.
	/// </summary>
	public bool StartedDiagonal
	{
		get { return startedDiagonal; }
	}

	/// <summary>
	/// True while the joystick is pushed more sideways than forward or back.
	/// </summary>
	public bool SidewaysRotation
	{
		get { return IsMoving() && Mathf.Abs(joystick.x) > Mathf.Abs(joystick.y); }
	}

	/// <summary>
	/// Sideways push of the joystick, -1 to 1.
	/// </summary>
	public float GetMoveJoystickX()
	{
		return ignoreJoystickInput ? 0 : joystick.x;
	}

	/// <summary>
	/// Forward push of the joystick, -1 to 1.
	/// </summary>
	public float GetMoveJoystickY()
	{
		return ignoreJoystickInput ? 0 : joystick.y;
	}

	/// <summary>
	/// The world heading (degrees) of a joystick push, relative to the camera's view.
	/// </summary>
	public float GetAngle(float x, float y)
	{
		float view = (Player.Camera1 != null) ? Player.Camera1.transform.eulerAngles.y : 0;
		return view + Mathf.Atan2(x, y) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// True while the joystick moves the player.
	/// </summary>
	public bool IsMoving()
	{
		return !ignoreJoystickInput && joystick.magnitude > DEAD_ZONE;
	}

	/// <summary>
	/// True while the joystick is pushed far enough to run.
	/// </summary>
	public bool HasVelocity()
	{
		return IsMoving() && joystick.magnitude > RUN;
	}

	/// <summary>
	/// True while a finger swipes (or its flick still turns).
	/// </summary>
	public bool IsSwiping()
	{
		return swiping;
	}

	/// <summary>
	/// True while the swipe actually moves.
	/// </summary>
	public bool IsSwipeMoving()
	{
		return swiping && touchDelta != Vector2.zero;
	}

	/// <summary>
	/// True while a flicked swipe coasts on.
	/// </summary>
	public bool IsFlick()
	{
		return flick;
	}

	/// <summary>
	/// Follows a swiping finger.
	/// </summary>
	public void ProcessSwipe(Touch touch)
	{
		swiping = true;
		flick = false;
		touchDelta = touch.deltaPosition;
	}

	/// <summary>
	/// The finger left: a flick coasts to a stop, else the swipe ends.
	/// </summary>
	public void EndSwipe(bool isFlick)
	{
		if (isFlick && swiping)
		{
			flick = true;
		}
		else
		{
			swiping = false;
			flick = false;
			touchDelta = Vector2.zero;
		}
	}

	/// <summary>
	/// Lets go of the joystick and the swipe.
	/// </summary>
	public void Reset()
	{
		ResetJoystick();
		EndSwipe(false);
	}

	/// <summary>
	/// Lets go of the joystick.
	/// </summary>
	public void ResetJoystick()
	{
		joystick = Vector2.zero;
		startedDiagonal = false;
	}

	/// <summary>
	/// Where the finger holds the joystick, relative to where it touched it (a length of 1 is a full push).
	/// </summary>
	public void SetMoveJoystick(Vector2 position)
	{
		bool wasMoving = IsMoving();
		joystick = (position.magnitude > 1) ? position.normalized : position;
		if (!wasMoving && IsMoving())
		{
			startedDiagonal = MovingDiagonal;
		}
	}

	private void Update()
	{
		if (flick)
		{
			touchDelta *= FLICK_DECAY;
			if (touchDelta.magnitude < 0.5f)
			{
				EndSwipe(false);
			}
		}

		if (IsMoving() && !Game.Paused)
		{
			Transform view = (Player.Camera1 != null) ? Player.Camera1.transform : transform;
			Vector3 forward = view.forward;
			Vector3 right = view.right;
			forward.y = 0;
			right.y = 0;
			Vector3 direction = forward.normalized * joystick.y + right.normalized * joystick.x;

			Player.Character.ActionJoystick();
			Player.Character.MoveTowards(Player.Character.transform.position + direction, HasVelocity());
		}
	}
}
