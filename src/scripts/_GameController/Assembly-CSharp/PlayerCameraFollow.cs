/*
 * Keeps this object on the target's position every frame, leaving its rotation untouched.
 */
using UnityEngine;

public class PlayerCameraFollow : MonoBehaviour
{
	public Transform target;
	private Transform myTransform;

	private void Start()
	{
		myTransform = transform;
	}

	private void Update()
	{
		myTransform.position = target.position;
	}
}
