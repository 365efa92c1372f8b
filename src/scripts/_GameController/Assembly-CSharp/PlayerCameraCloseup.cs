using UnityEngine;

public class PlayerCameraCloseup : PlayerCamera
{
	private float convCameraHeight;
	
	public void SetupConversationCamera(GameObject target, float height)
	{
		convCameraHeight = height;
		SetupCamera(base.camera);
		
		base.camera.fieldOfView = 40f;
		base.camera.useOcclusionCulling = true;
		
		FocusConversationCamera(target);
		
		// Reduce view size slightly for wide screen devices
		if (WindowStyle.IsWideScreen())
		{
			base.camera.rect = new Rect(0, 0, 0.45f, 1f);
		}
		else
		{
			base.camera.rect = new Rect(0, 0, 0.3333f, 1f);
		}
		
		Use(true);
	}
	
	public void FocusConversationCamera(GameObject target)
	{
		// Setup position behind the target
		float yDistance = ConversationEngine.GetCameraDistance(target);
		Vector3 upVector = new Vector3(0, convCameraHeight, 0);
		
		Vector3 targetLookAtOriginal = target.transform.position; // original look at pos for raycast
		transform.position = targetLookAtOriginal;
		transform.rotation = target.transform.rotation;
		
		transform.Translate(yDistance * Vector3.forward);
		transform.Translate(convCameraHeight * Vector3.up);
		transform.Rotate(Vector3.up * 180);
		
		// Reset culling mask so we don't removed anything needed
		if (target.gameObject.layer == Constants.LAYER_COMPANION)
		{
			base.camera.cullingMask = ~(Constants.LAYER_MASK_PLAYER | Constants.LAYER_MASK_BEACON);
		}
		else
		{
			base.camera.cullingMask = ~(Constants.LAYER_MASK_COMPANION | Constants.LAYER_MASK_PLAYER | Constants.LAYER_MASK_BEACON);
		}
		
		// Get offset to look at head of target
		Vector3 headOffset = Vector3.zero;
		Vector3 targetLookAtPos = targetLookAtOriginal;
		
		// Simulate neck position in the middle of head and original look at pos
		Vector3 neckOffset = Vector3.zero;
		
		Character targetCharacter = (Character) target.GetComponent(typeof(Character));
		if (targetCharacter != null)
		{
			Transform head = targetCharacter.GetModelNode(ModelNodeType.Head);
			targetLookAtPos = head.position;
			headOffset = new Vector3(0, targetLookAtPos.y - targetLookAtOriginal.y, 0);
			head = targetCharacter.GetModelNode(ModelNodeType.Neck);
			Vector3 neckPosition = head.position;
			neckOffset = new Vector3(0, neckPosition.y - targetLookAtOriginal.y, 0);
		}
		
		// Include target head in raycast offset
		Vector3 raycastPos = new Vector3(targetLookAtPos.x, targetLookAtOriginal.y, targetLookAtPos.z);
		Vector3 raycastHeadOffset = raycastPos + neckOffset;
		
		transform.position = GetClearPosition(base.camera, targetLookAtOriginal, raycastHeadOffset, upVector, yDistance);
		
		// Reangle camera to head
		transform.LookAt(targetLookAtPos - headOffset + upVector);
	}
	
	public void SetupInventoryCamera()
	{
		transform.position = Player.Character.transform.position;
		transform.rotation = Player.Character.transform.rotation;
		transform.Translate(2 * Vector3.forward);
		
		// Slightly adjust camera height for widescreen devices
		if (WindowStyle.IsWideScreen())
		{
			transform.Translate(0.85f * Vector3.up);
		}
		else
		{
			transform.Translate(0.75f * Vector3.up);
		}
		
		transform.Rotate(Vector3.up * 180);
		
		// Zoom in so feet shoes features are more visible
		base.camera.fieldOfView = 60;
		base.camera.cullingMask = Constants.LAYER_MASK_RAGDOLL;
		base.camera.clearFlags = CameraClearFlags.SolidColor;
		base.camera.backgroundColor = Color.black;
		base.camera.useOcclusionCulling = false;
		
		base.light.enabled = true;
		
		// Reduce view size slightly for wide screen devices
		if (WindowStyle.IsWideScreen())
		{
			base.camera.rect = new Rect(0, 0, 0.45f, 1f);
		}
		else
		{
			base.camera.rect = new Rect(0, 0, 0.3333f, 1f);
		}
		
		Use(true);
	}

	public void SetupContainerCamera(GameObject target)
	{
		SetupCamera(base.camera);
		
		// Setup position behind the target
		float yDistance = 2;
		
		transform.position = target.transform.position;
		transform.rotation = target.transform.rotation;
		transform.Translate(yDistance * Vector3.forward);
		
		transform.Translate(1 * Vector3.up);
		transform.Rotate(Vector3.up * 180);
		
		// Zoom in so feet shoes features are more visible
		base.camera.fieldOfView = 60;
		base.camera.useOcclusionCulling = true;
		
		// Reset culling mask so we don't removed anything needed
		base.camera.cullingMask = ~(Constants.LAYER_MASK_PLAYER | Constants.LAYER_MASK_COMPANION |
			Constants.LAYER_MASK_BUMPER | Constants.LAYER_MASK_ENEMY | Constants.LAYER_MASK_COMMONER |
			Constants.LAYER_MASK_BEACON);
		
		float yDist = 2f;
		
		Vector3 upVector = new Vector3(0, 1f, 0);
		Vector3 feetOffset = new Vector3(0, 0.5f, 0);
		Vector3 targetLookAtPos = target.transform.position + feetOffset;
		
		transform.position = GetClearPosition(base.camera, target.transform.position, targetLookAtPos, upVector, yDist);
		transform.LookAt(target.transform.position + upVector);
		
		// Reduce view size so minimap doesn't distract when viewing items
		base.camera.rect = new Rect(0, 0, 0.4f, 1f);
		
		Use(true);
	}

	public void ShowCloseup(GameObject target, bool isCloseup)
	{
		if (isCloseup)
		{
			Character targetCharacter = target.GetComponent(typeof(Character)) as Character;
			if (targetCharacter != null)
			{
				SetupConversationCamera(target, 1f);
				FocusConversationCamera(target);
			}
			else
			{
				SetupContainerCamera(target);
			}
		}
		else
		{
			Use(false);
		}
	}

}
