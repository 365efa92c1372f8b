/*
 * Orbits the camera around a target while the player swipes, and can glide it from one camera's
 * pose to another's. Start stores the initial pose and finds the controls manager that LateUpdate
 * and Reset read; CameraMove records the pose it reaches, so later Reset calls return there.
 */
using UnityEngine;
using System.Collections;

public class PlayerCameraCreation : PlayerCamera
{
	public Transform target;
	private PlayerControlsManager movementData;
	
	private Transform thisTransform;
	
	private Vector2 rotationSpeed = new Vector2(10f, 0f);
	
	private Quaternion startRotation;
	private Vector3 startPosition;
	
	public void Reset()
	{
		movementData.Reset();
		thisTransform.position = startPosition;
		thisTransform.rotation = startRotation;
	}
	
	private void Start()
	{
		startPosition = transform.position;
		startRotation = transform.rotation;
		thisTransform = (Transform) GetComponent(typeof(Transform));
		
		movementData = (PlayerControlsManager) FindObjectOfType(typeof(PlayerControlsManager));
	}
	
	private void LateUpdate()
	{
		if (!target)
		{
			return;
		}
		
		bool iswiping = movementData.IsSwiping();
		
		Vector2 touchDelta = Vector2.zero;
		
		// Based on available movement data, adjust camera
		Vector2 newTouchDelta = movementData.TouchDelta;
		
		if (iswiping)
		{
			touchDelta = GetAdjustedTouchDelta(newTouchDelta);
			// Only the horizontal swipe is used, turning the camera about the world up axis
			// through the target.
			transform.RotateAround(target.position, Vector3.up, touchDelta.x);
		} 
	}
	
	public IEnumerator CameraMove(Camera oldCamera, Camera newCamera, float speed)
	{
		Reset();
		
		Vector3 newPosition = oldCamera.transform.position;
		Quaternion newRotation = oldCamera.transform.rotation;
		
		float i = 0f;
		while (i < 1)
		{
			// i rises by speed per second, so speed 2 finishes in about half a second; the last
			// step may pass 1, which Slerp clamps.
			i += Time.deltaTime * speed;
			
			thisTransform.position = Vector3.Slerp(newPosition, newCamera.transform.position, i);
			thisTransform.rotation = Quaternion.Slerp(newRotation, newCamera.transform.rotation, i);
			yield return new WaitForEndOfFrame();
		}
		
		startPosition = thisTransform.position;
		startRotation = thisTransform.rotation;
	}

	private Vector2 GetAdjustedTouchDelta(Vector2 touchDelta)
	{
		Vector2 adjustedDelta = touchDelta;
		
		adjustedDelta.x *= rotationSpeed.x;
		
		adjustedDelta *= Time.deltaTime;
		
		// Example: delta x 30, times 10, times deltaTime 0.02 gives 6; a non-flick doubles it to
		// 12, clamped to 10, while a flick keeps 6.
		if (movementData.IsFlick() == false)
		{
			adjustedDelta.x *= 2f;
			adjustedDelta.x = Mathf.Clamp(adjustedDelta.x, -10f, 10f);
		}
		else
		{
			adjustedDelta.x = Mathf.Clamp(adjustedDelta.x, -15f, 15f);
		}
		
		return adjustedDelta;
	}
}
