using UnityEngine;

public class ShadowManager : MonoBehaviour 
{
	// Private
	private Transform shadowTransform;
	private Vector3 curNormal;
	
	// Initialize
	void Start() 
	{	
		// Instantiate the Shadow Prefab Gameobject
		GameObject shadowPrefab = Game.Instance.GetResource(GameResourceType.ShadowPlane);
		GameObject instance = (GameObject) Instantiate(shadowPrefab, transform.position, transform.rotation);
		
		// Attach to this object and keep it out of raycasts
		if (instance != null)
		{
			instance.transform.parent = transform;
			instance.layer = Constants.LAYER_IGNORERAYS;
			shadowTransform = instance.transform;
		}
		
		// Otherwise disable shadow
		else
		{
			this.enabled = false;
		}
	}
	
	// Update Shadow Position/Rotation
	void Update () 
	{
		Vector3 origin = new Vector3(shadowTransform.position.x, shadowTransform.position.y + 1, shadowTransform.position.z);
		Vector3 dir = shadowTransform.TransformDirection(Vector3.down);
		
		RaycastHit hit;
		if (Physics.Raycast(origin, dir, out hit, 5, Constants.LAYER_MASK_DEFAULT)) 
		{
			curNormal = Vector3.Lerp(curNormal, hit.normal, 4 * Time.deltaTime);
			shadowTransform.rotation = Quaternion.FromToRotation(Vector3.up, curNormal);   
		}
	}
}
