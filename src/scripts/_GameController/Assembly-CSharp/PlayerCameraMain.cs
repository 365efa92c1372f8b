using UnityEngine;
using System.Collections;

public class PlayerCameraMain : PlayerCamera
{
	public Transform target;
	private float targetHeight = 1.5f;
	public float targetingSlerpRate = 10f;
	
	/// <summary>
	/// The max in degrees for the camera to rotate down.
	/// </summary>
	public float yMinLimit = -25f;
	
	/// <summary>
	/// The max in degrees for the camera to rotate up.
	/// </summary>
	public float yMaxLimit = 25f;
	
	/// <summary>
	/// How quickly the camera will zoom in.
	/// </summary>
	public float zoomInRate = 10f;
	
	/// <summary>
	/// How quickly the camera will zoom out.
	/// </summary>
	public float zoomOutRate = 2f;
	
	/// <summary>
	/// How fast the camera will rotate in degrees when attempting to watch the figure from the side.
	/// </summary>
	private float cameraTurnRotationRate = 50f;
	
	/// <summary>
	/// The X coord that is considered off the view edge.
	/// </summary>
	private float focusEdge = 10f;
	
	/// <summary>
	/// The Y coord that is too close to the bottom.
	/// </summary>
	private float focusDepth = 0f;	// Adjust bottom
	
	/// <summary>
	/// The Y coord that is too close to the top of the screen.
	/// </summary>
	private float focusHeight = 45f;

	private PlayerControlsManager movementData;
	private Transform thisTransform;
	
	private int layerMask;
	
	/// <summary>
	/// The min allowed distance between an obstruction and the player.
	/// </summary>
	private float minDistance = 0.55f;

	private float clampedYMin; 
	private float clampedYMax;
	private float clampedZoomDistance;
	
	/// <summary>
	/// The width between each raycast.
	/// </summary>
	private float raycastWidth = 0.25f;

	private float lastDistance;
	private float maxDistance;
	
	private float pinchDelta;
	
	private float shakeIntensity;
	
	/// <summary>
	/// The speed the camera will rotate when swiping.
	/// </summary>
	private Vector2 rotationSpeed = new Vector2(6f, 3f);

	/// <summary>
	/// The positions of each raycast from the player.
	/// </summary>
	private Vector3 leftPos;
	private Vector3 rightPos;
	
	private Vector3 targetAdjustment;
	
	private bool keepZoomedView;
	
	private float x = 0f;
	private float y = 0f;
	
	private bool resetCamera;
	
	private bool shake;
	
	private bool criticalShake;
	
	private float amount = 0.2f;	// How far the camera side-to-side
	private float translateChange;
	private float waveTimer;
	private float waveSpeed = 1f;

	private bool bump;
	private Vector3 bumpPosition;
	private float bumpSpeed;
	private float bumpZoomInSpeed = 15f;
	private float bumpZoomOutSpeed = -15f;
	
	private float storedMaxDistance;
	private float storedMinDistance;
	
	/// <summary>
	/// Rotates towards a target world position.
	/// </summary>
	private Vector3 moveToPos;
	private bool moveToTarget;
	private float moveStartTime;
	
	/// <summary>
	/// Looks at a targets position.
	/// </summary>
	private Vector3 lookAtPos;
	private bool lookAt;
	
	/// <summary>
	/// Rotates the transform to face the target's rotation and position smoothly.
	/// </summary>
	private Vector3 turnToPos;
	private bool turnTowards;
	private float turnStartTime;
	
	private bool locked;

	/// <summary>
	/// Wraps only once, and only when the angle is beyond ±360, before clamping. For example, -370
	/// becomes -10 and is then clamped into [min, max].
	/// </summary>
	private float ClampAngle(float angle, float min, float max)
	{
		if (angle < - 360f)
		{
			angle += 360f;
		}
		
		if (angle > 360f)
		{
			angle -= 360f;
		}
		
		return Mathf.Clamp(angle, min, max);
	}
	
	/// <summary>
	/// Unity reports pitch in 0..360, so this maps it back to a signed angle. Values above
	/// clampedYMax up to 180 pin to the upper limit, and values above 180 become negative. With the
	/// default limits, 350 gives -10 and 40 gives 25.
	/// </summary>
	private float ConvertAngle(float angle)
	{
		float convertedAngle = 0f;
		
		if (angle <= clampedYMax)
		{
			convertedAngle = angle;
		}
		else if (angle <= 180f)
		{
			convertedAngle = clampedYMax;
		}
		else
		{
			convertedAngle = angle - 360f;
		}
		
		return ClampAngle(convertedAngle, clampedYMin, clampedYMax);
	}
	
	public bool IsInFocus(GameObject go)
	{
		// Unity's overloaded check also treats destroyed objects as missing.
		if (!go)
		{
			return false;
		}

		Vector3 viewPoint = base.camera.WorldToScreenPoint(go.transform.collider.bounds.center);
		// Screen coordinates start at the bottom-left. The object counts as in focus only inside
		// the side margins, above focusDepth and below focusHeight from the top.
		return viewPoint.x > focusEdge && viewPoint.x < base.camera.pixelWidth - focusEdge
			&& viewPoint.y > focusDepth && viewPoint.y < base.camera.pixelHeight - focusHeight;
	}
	
	public void ResetCamera()
	{
		// Takes effect on the next LateUpdate and also drops any pinch-held zoom.
		resetCamera = true;
		CancelZoom();
	}
	
	public void Reset()
	{
		if (movementData != null)
		{
			movementData.Reset();
		}
	}
	
	public IEnumerator Shake(float shakeTime, float shakeDistance)
	{
		if (!shake)
		{
			shakeIntensity = shakeDistance * Clock.FrameMultiplier;
			shake = true;
			yield return new WaitForSeconds(shakeTime);
			shake = false;
		}
	}
	
	public IEnumerator CriticalShake(float criticalShakeTime)
	{
		if (!criticalShake)
		{
			criticalShake = true;
			yield return new WaitForSeconds(criticalShakeTime);
			criticalShake = false;
		}
	}

	public IEnumerator Bump(float bumpTime, float bumpDist)
	{
		if (!bump)
		{
			storedMaxDistance = maxDistance;
			storedMinDistance = minDistance;
			// Lowers the near limit so the bump can come closer. The guard on bump stops a second
			// call from overwriting the stored limits before they are restored.
			minDistance = bumpDist;
			
			bump = true;
			bumpSpeed = bumpZoomInSpeed;
			yield return new WaitForSeconds(bumpTime);
			
			bumpSpeed = bumpZoomOutSpeed;
			yield return new WaitForSeconds(bumpTime);
			
			bump = false;
			maxDistance = storedMaxDistance;
			minDistance = storedMinDistance;
		}
	}
	
	public void MoveToTarget(Vector3 position)
	{
		moveToPos = position;
		moveToTarget = true;
		moveStartTime = Time.time;
	}
	
	public void LookAt(Vector3 position)
	{
		lookAtPos = position;
		lookAt = true;
	}
	
	public IEnumerator TurnTowards(Vector3 position)
	{
		turnToPos = position;
		turnTowards = true;
		turnStartTime = Time.time;
		
		// Completes only once LateUpdate clears turnTowards, when the horizontal angle to the
		// position drops below 0.1 degrees.
		while (turnTowards)
		{
			yield return new WaitForEndOfFrame();
		}
	}
	
	public void Zoom(float touchDelta)
	{
		pinchDelta = touchDelta;
		// Prevents the movement check in LateUpdate from cancelling this zoom until the controls
		// manager allows it again.
		movementData.CanStopZoom = false;
	}
	
	public void CancelZoom()
	{
		keepZoomedView = false;
		clampedZoomDistance = Settings.CameraDistance;
	}
	
	public void LockCameraDistance(float lockedDistance)
	{
		locked = true;
		maxDistance = lockedDistance;
	}
	
	/// <summary>
	/// Also restores the pitch limits to the inspector values.
	/// </summary>
	public void UnlockCameraDistance()
	{
		locked = false;
		maxDistance = Settings.CameraDistance;
		
		clampedYMax = yMaxLimit;
		clampedYMin = yMinLimit;
	}

	private void Start()
	{
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		
		clampedZoomDistance = Settings.CameraDistance;
		clampedYMax = yMaxLimit;
		clampedYMin = yMinLimit;
		
		lastDistance = Settings.CameraDistance;
		maxDistance = Settings.CameraDistance;
		
		// Offsets for the two line casts either side of the camera; they are rotated into camera
		// space before use.
		leftPos = Vector3.left * raycastWidth;
		rightPos = Vector3.right * raycastWidth;
		targetAdjustment = new Vector3(0, -targetHeight, 0);
		
		layerMask = -69381;
		
		thisTransform = (Transform) GetComponent(typeof(Transform));
		base.camera.backgroundColor = Color.black;
		
		movementData = (PlayerControlsManager) FindObjectOfType(typeof(PlayerControlsManager));
	}

	/// <summary>
	/// Allow the camera to rotate before or after movement so the player knows in which way they are
	/// going to turn.
	/// </summary>
	private void LateUpdate()
	{
		if (!target)
		{
			return;
		}
		
		float joystickX = movementData.GetMoveJoystickX();
		bool iswiping = movementData.IsSwiping();
		
		Vector2 touchDelta = Vector2.zero;
		
		// Based on available movement data, adjust camera
		Vector2 newTouchDelta = movementData.TouchDelta;
		
		Vector3 targetLookAtPos = target.position;

		if (keepZoomedView && movementData.CanStopZoom)
		{
			if (movementData.IsMoving() && movementData.HasVelocity())
			{
				CancelZoom();
			}
		}
		
		if (bump)
		{
			// While bumping, this feeds the pinch branch every frame: positive speed (in) for
			// bumpTime, then negative (out) for bumpTime.
			pinchDelta = bumpSpeed * Time.deltaTime;
		}
		
		if (iswiping)
		{
			moveToTarget = false;
			
			touchDelta = GetAdjustedTouchDelta(newTouchDelta);
			
			if (movementData.MovingDiagonal)
			{
				if (movementData.StartedDiagonal)
				{
					x = thisTransform.eulerAngles.y;
				}
				else
				{
					// Track turning if moving diagonally
					float buffer = joystickX * cameraTurnRotationRate * Time.deltaTime;
					// Whichever of swipe or joystick turn is larger in magnitude drives the yaw
					// this frame.
					x += Mathf.Abs(touchDelta.x) > Mathf.Abs(buffer) ? touchDelta.x : buffer;
				}
			}
			else
			{
				x += touchDelta.x;
			}
			
			y -= touchDelta.y;
		}
		else if (resetCamera)
		{
			lastDistance = maxDistance;
			
			x = target.eulerAngles.y;	// Don't invert rotation or will keep flipping
			y = 15f;
			
			CancelZoom();
		}
		else if (movementData.IsMoving())
		{
			moveToTarget = false;
			
			if (movementData.MovingDiagonal)
			{
				// Keep view straight diagonal
				if (movementData.StartedDiagonal)
				{
					x = thisTransform.eulerAngles.y;
				}
				else
				{
					// Track turning if moving diagonally
					x += joystickX * cameraTurnRotationRate * Time.deltaTime;
				}
			}
		}
		
		y = ClampAngle(y, clampedYMin, clampedYMax);
		
		Quaternion rotation;
		
		// Move to target given and Slerp to direction & track it with velocity
		if (moveToTarget)
		{
			Vector3 direction = moveToPos - thisTransform.position;
			
			// Adjust the rotation with the computed direction
			Quaternion buffer = Quaternion.LookRotation(direction, Vector3.up);
			// The blend factor grows with elapsed time; with targetingSlerpRate 10 it reaches the
			// target after 10 seconds, since Slerp caps t at 1.
			rotation = Quaternion.Slerp(Quaternion.Euler(y, x, 0f), buffer,
				(Time.time - moveStartTime) / targetingSlerpRate);
			
			// Only yaw is compared, so a remaining pitch difference does not keep the move
			// running.
			if (Mathf.Abs(Mathf.DeltaAngle(rotation.eulerAngles.y, buffer.eulerAngles.y)) < 0.1)
			{
				moveToTarget = false;
			}
			
			x = rotation.eulerAngles.y;
			y = ConvertAngle(rotation.eulerAngles.x);
		}
		else if (lookAt)
		{
			Vector3 direction = lookAtPos - targetLookAtPos;
		
			// Instantly adjust the rotation with the computed direction
			rotation = Quaternion.LookRotation(direction, Vector3.up);
			x = rotation.eulerAngles.y;
			y = ConvertAngle(rotation.eulerAngles.x);
			
			lookAt = false;
		}
		else if (turnTowards)
		{
			Vector3 direction = turnToPos - thisTransform.position;
			
			Quaternion buffer = Quaternion.LookRotation(direction, Vector3.up);
			rotation = Quaternion.Slerp(Quaternion.Euler(y, x, 0f), buffer,
				(Time.time - turnStartTime) / targetingSlerpRate);
			
			x = rotation.eulerAngles.y;
			y = ConvertAngle(rotation.eulerAngles.x);
			
			// Expect turning to complete when lateral angle is 0
			Vector3 forwardY0 = new Vector3(thisTransform.forward.x, 0, thisTransform.forward.z);
			Vector3 buffer2 = new Vector3(direction.x, 0, direction.z);
			
			if (Vector3.Angle(forwardY0, buffer2) < 0.1)
			{
				turnTowards = false;
			}
		}

		// Keeps yaw bounded. C# % keeps the sign, so -30 stays -30.
		x = x % 360f;	// Don't invert rotation or will keep flipping
		rotation = Quaternion.Euler(y, x, 0f);
		thisTransform.rotation = rotation;

		// Adjust our position so it follows the desired angle of rotation
		Vector3 cameraPosition = targetLookAtPos - (rotation * Vector3.forward * maxDistance + targetAdjustment);
		// The camera is first placed at full maxDistance so the casts below measure from where it
		// would be unobstructed. The final position is set after the distance is resolved.
		thisTransform.position = cameraPosition;
		
		// targetAdjustment is negative, so rays start 1.5 units above the target, at the same
		// height the camera sits.
		Vector3 rayLookAtPos = targetLookAtPos - targetAdjustment;	// Pretend there's distance between the head and the ray target
		
		// Check for objects that are in the way of the camera.
		int wideAngle = GetWideAngle();
		
		float obstruction = 0f;
		float leftDistance = 0f;
		float rightDistance = 0f;
		float wideLeftDistance = 0f;
		float wideRightDistance = 0f;
		
		float sphereRadius = GetSphereRadius();
		
		RaycastHit hit;
		
		Vector3 sphereCastOffsetLeft = GetRotatedPosition(base.camera, targetLookAtPos, -targetAdjustment, maxDistance, wideAngle);
		
		// The right wide cast runs only when the left one hits. If the right one misses, the left
		// distance is dropped, so wide distances count only when both sides are blocked.
		if (Physics.SphereCast(rayLookAtPos, sphereRadius, sphereCastOffsetLeft - rayLookAtPos, out hit, Vector3.Distance(sphereCastOffsetLeft, rayLookAtPos), layerMask))
		{
			wideLeftDistance = hit.distance;
			
			Vector3 sphereCastOffsetRight = GetRotatedPosition(base.camera, targetLookAtPos, -targetAdjustment, maxDistance, -wideAngle);
			
			if (Physics.SphereCast(rayLookAtPos, sphereRadius, sphereCastOffsetRight - rayLookAtPos, out hit, Vector3.Distance(sphereCastOffsetRight, rayLookAtPos), layerMask))
			{
				wideRightDistance = hit.distance;
			}
			else
			{
				wideLeftDistance = 0f;
			}
		}
		
		if (Physics.Linecast(rayLookAtPos, cameraPosition + rotation * leftPos, out hit, layerMask))
		{
			leftDistance = hit.distance;
		}
		
		if (Physics.Linecast(rayLookAtPos, cameraPosition + rotation * rightPos, out hit, layerMask))
		{
			rightDistance = hit.distance;
		}

		// A distance of 0 means "no hit" throughout. Both sides blocked gives the nearer one (2
		// and 3 give 2); one side blocked gives that side's value.
		obstruction = GetClosestObstruction(wideLeftDistance, leftDistance, wideRightDistance, rightDistance);
		
		if (Physics.CapsuleCast(rayLookAtPos, rayLookAtPos, 0.25f, cameraPosition - rayLookAtPos, out hit, Vector3.Distance(cameraPosition, rayLookAtPos), layerMask))
		{
			// An obstruction of 0 means no side cast hit, so any capsule hit wins. The capsule hit
			// is kept within minDistance..maxDistance.
			if (hit.distance < obstruction || obstruction == 0)
			{
				obstruction = Mathf.Clamp(hit.distance, minDistance, maxDistance);
			}
		}

		// Override and keep zoom the same if camera is locked
		if (locked)
		{
			// The lock lasts for a single frame. The locked distance itself persists in
			// maxDistance until UnlockCameraDistance.
			locked = false;
			if (obstruction == 0)
			{
				obstruction = maxDistance;
			}
		}
		// Stop zooming out if the player wants to keep the last camera zoom
		else if (pinchDelta != 0)
		{
			float buffer = obstruction > 0f ? obstruction : maxDistance;
			
			// A positive pinchDelta shortens the distance (zoom in), capped at maxDistance.
			// Zooming out is capped at the current obstruction so a pinch cannot pull the camera
			// through a wall. For example, lastDistance 4 with pinchDelta -1 gives 5, which is
			// limited to 3 if something blocks at 3.
			obstruction = lastDistance - pinchDelta;
			if (pinchDelta > 0f)
			{
				obstruction = Mathf.Clamp(obstruction, 0f, maxDistance);
			}
			else
			{
				obstruction = Mathf.Clamp(obstruction, 0f, buffer);
			}
			
			clampedZoomDistance = obstruction;
			
			// The pinch is consumed in one frame. From here on, keepZoomedView holds that zoom
			// until CancelZoom.
			pinchDelta = 0f;
			keepZoomedView = true;
		}
		// Only allow changes in zooming in if player is camera turning
		else if (keepZoomedView)
		{
			// Don't keep the amount of zoom due to the last obstruction but keep it zoomed until
			// movement is made
			obstruction = Mathf.Clamp(obstruction, 0f, clampedZoomDistance);
			
			// Always go back to previously set zoom level
			if (obstruction > 0f || lastDistance < clampedZoomDistance)
			{
				// Zooming out
				if (obstruction > lastDistance || (obstruction == 0f && lastDistance < clampedZoomDistance))
				{
					// Zooming back out eases only while the player actually moves; when idle, the
					// last distance is held.
					if ((movementData.IsMoving() && movementData.HasVelocity()) || movementData.IsSwipeMoving())
					{
						float buffer = obstruction > 0f ? obstruction : clampedZoomDistance;
						obstruction = Mathf.Lerp(lastDistance, buffer, Time.deltaTime * zoomOutRate);
					}
					else
					{
						obstruction = lastDistance;
					}
				}
				// Zooming in
				else if (obstruction < lastDistance && movementData.SidewaysRotation)
				{
					// Zooming in eases only during sideways rotation. Otherwise the closer
					// obstruction is used as is, which snaps the camera in front of it.
					obstruction = Mathf.Lerp(lastDistance, obstruction, Time.deltaTime * zoomInRate);
				}
			}
			else
			{
				// Stop missing values when surrounded by an enemy
			    obstruction = lastDistance;
			}
		}
		// Normal view, no restrictions
		else if (obstruction > 0f || lastDistance < maxDistance)
		{
			// Always go back to default distance
			if (obstruction > lastDistance || (obstruction == 0f && lastDistance < maxDistance))
			{
				// Zooming out, increase distance
				if ((movementData.IsMoving() && movementData.HasVelocity()) || movementData.IsSwipeMoving() ||
					Player.Character.IsCommandMove())
				{
					float buffer = obstruction > 0f ? obstruction : maxDistance;
					obstruction = Mathf.Lerp(lastDistance, buffer, Time.deltaTime * zoomOutRate);
				}
				else
				{
					obstruction = lastDistance;
				}
			}
			else if (obstruction < lastDistance && movementData.SidewaysRotation)
			{
				// Zooming in, decrease distance
				obstruction = Mathf.Lerp(lastDistance, obstruction, Time.deltaTime * zoomInRate);
			}
		}
		else
		{
			obstruction = maxDistance;
		}
		
		// Enforce limits
		obstruction = Mathf.Clamp(obstruction, minDistance, maxDistance);
		
		cameraPosition = targetLookAtPos - (rotation * Vector3.forward * obstruction + targetAdjustment);
		thisTransform.position = cameraPosition;
		
		lastDistance = obstruction;
		// One-shot. If the player was swiping this frame, the swipe branch ran instead and the
		// reset request is dropped.
		resetCamera = false;
		
		// Special effect: Initial screen shake
		if (shake)
		{
			thisTransform.position = thisTransform.position + Random.insideUnitSphere * shakeIntensity;
		}
		
		// Special effect: Critical health state wave effect
		if (criticalShake) 
		{
			waveTimer = waveTimer + waveSpeed;

			float waveEffect = Mathf.Sin(waveTimer);
			// The timer wraps after the sine is taken, so the wave stays continuous across the
			// wrap.
			if (waveTimer > Mathf.PI * 2)
			{
				waveTimer = waveTimer - (Mathf.PI * 2);
			}

			// When the sine is exactly 0, the previous offset is kept.
			if (waveEffect != 0)
			{
				translateChange = waveEffect * amount;
			}

			// So we don't have to modify x value
			thisTransform.position = thisTransform.position + thisTransform.TransformDirection(translateChange, 0, 0);
		}
	}
	
	private Vector2 GetAdjustedTouchDelta(Vector2 touchDelta)
	{
		Vector2 adjustedDelta = touchDelta;
		
		adjustedDelta.x *= rotationSpeed.x;
		adjustedDelta.y *= rotationSpeed.y;
		
		adjustedDelta *= Time.deltaTime;
		
		// Slow swipes are doubled, then yaw is capped. For example, a delta of 100 × 6 × 0.016 s
		// gives 9.6, which is doubled to 19.2 and capped at 10.
		if (movementData.IsFlick() == false)
		{
			adjustedDelta.x *= 2f;
			adjustedDelta.y *= 2f;
			adjustedDelta.x = Mathf.Clamp(adjustedDelta.x, -10f, 10f);
		}
		else if (movementData.IsMoving())
		{
			adjustedDelta.x = Mathf.Clamp(adjustedDelta.x, -10f, 10f);
		}
		else
		{
			// Wider clamp due to having to reverse turn at times
			adjustedDelta.x = Mathf.Clamp(adjustedDelta.x, -15f, 15f);
		}
		
		// Pitch change is capped at 5 degrees per frame in every case.
		adjustedDelta.y = Mathf.Clamp(adjustedDelta.y, -5f, 5f);
		
		return adjustedDelta;
	}
	
	private float GetClosestObstruction(float wideLeftDistance, float leftDistance, float wideRightDistance, float rightDistance)
	{
		float obstruction = 0f;
		float leftObstruction = 0f;
		float rightObstruction = 0f;
		
		if (wideLeftDistance > 0f && leftDistance == 0f)
		{
			leftObstruction = wideLeftDistance;
		}
		
		if (wideRightDistance > 0f && rightDistance == 0f)
		{
			rightObstruction = wideRightDistance;
		}
		
		if (wideLeftDistance == 0f && leftDistance > 0f)
		{
			leftObstruction = leftDistance;
		}
		
		if (wideRightDistance == 0f && rightDistance > 0f)
		{
			rightObstruction = rightDistance;
		}
		
		if (wideLeftDistance > 0f && leftDistance > 0f)
		{
			leftObstruction = Mathf.Min(leftDistance, wideLeftDistance);
		}
		
		if (wideRightDistance > 0f && rightDistance > 0f)
		{
			rightObstruction = Mathf.Min(rightDistance, wideRightDistance);
		}
		
		if (leftObstruction > 0f && rightObstruction > 0f)
		{
			obstruction = Mathf.Min(leftObstruction, rightObstruction);
		}
		else if (leftObstruction > 0f || rightObstruction > 0f)
		{
			obstruction = Mathf.Max(leftObstruction, rightObstruction);
		}
		
		return obstruction;
	}
	
	private float GetSphereRadius()
	{
		// Wider probes while moving catch geometry the camera will swing into.
		return movementData.IsMoving() ? 0.5f : 0.25f;
	}
	
	private int GetWideAngle()
	{
		return movementData.IsMoving() ? 25 : 10;
	}
	
	public void OnSaveData()
	{
		// Save camera stats
		ByteStream buffer = new ByteStream();
		buffer.WriteBool(locked);
		buffer.WriteFloat(maxDistance);
		
		// The read order in OnLoadData must match this write order: bool, then float.
		Game.SetObjectData("_Camera", buffer.ToArray());
	}
	
	public void OnLoadData()
	{
		int revision;
		byte[] data;
		if (Game.GetObjectData(null, "_Camera", out revision, out data))
		{
			ByteStream buffer = new ByteStream(data);
			locked = buffer.ReadBool();
			maxDistance = buffer.ReadFloat();
		}
	}
}
