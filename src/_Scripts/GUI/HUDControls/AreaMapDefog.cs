using UnityEngine;

/// <summary>
/// Area map defog. Clears the map fog around this object as it moves.
/// </summary>
public class AreaMapDefog : MonoBehaviour {
	
	const float radius = 2.0f;
	const float changeDistance = 10f; // How far must the player move before updating the fog.
	
	Vector3 currentCatch; // position that was last "caught".
	Transform myTransform;
	
	void Awake() 
	{
		myTransform = transform;
		Reset();
	}
	
	public void Reset()
	{
		currentCatch = new Vector3 ( 9999f, 0f, 9999f );
	}
	
	void Update(){
		
		if(myTransform.position.x > currentCatch.x + changeDistance ||
			myTransform.position.x < currentCatch.x - changeDistance ||
			myTransform.position.z > currentCatch.z + changeDistance ||
			myTransform.position.z < currentCatch.z - changeDistance) {
			
			RevealFog(myTransform.position);
			
			currentCatch.x = myTransform.position.x;
			currentCatch.z = myTransform.position.z;
			
		}
		
	}
	
	void RevealFog(Vector3 position)
	{
		RaycastHit hit;
		
		if(Physics.Raycast(position,Vector3.down,out hit, 100f, Constants.LAYER_MASK_MAPFOG)){
			
			MeshFilter filter = hit.collider.GetComponent(typeof(MeshFilter)) as MeshFilter;
			
			Vector3 local = filter.transform.InverseTransformPoint(hit.point);
			
			PokeHolesInMesh(filter.mesh, local, radius);
		}
		
	}
	
	void PokeHolesInMesh(Mesh mesh, Vector3 position, float radius){

		float radSquared = radius*radius;
		
		Vector3[] vertices = mesh.vertices;
		Color[] colors = mesh.colors;
		
		for (int i=0;i<vertices.Length;i++)
		{
			float sqrMagnitude = (vertices[i] - position).sqrMagnitude;
			
			// Check if the vertex is inside the radius
			if (sqrMagnitude < radSquared)
			{
				colors[i].a = 0f;
			}
		}
		
		mesh.colors = colors;
	}
	
		
}
