using UnityEngine;

/// <summary>
/// Area map fog.
/// This object should sit above an area map, be the same size and it will block out any areas of the map 
/// That are not revealed using going near an AreaMapDefog object.
/// </summary>
public class AreaMapFog : MonoBehaviour {
			
	static readonly float FOG_HEIGHT = 90f;
	static readonly string guid = "_fow";
	
	MeshFilter myMeshFilter;
	
	void Awake() 
	{
		myMeshFilter = GetComponent(typeof(MeshFilter)) as MeshFilter;
		
		Vector3[] vertices = myMeshFilter.mesh.vertices;
		Color[] colours = new Color[vertices.Length];
		
		for (int i=0;i<vertices.Length;i++) 
		{ 
			colours[i] = Color.black;
			colours[i].a = 1;
		}
        myMeshFilter.mesh.colors = colours;
		
		OnLoadData();
	}
	
	public void Activate(bool enable)
	{
		if(enable)
		{
			transform.position = new Vector3(transform.position.x, FOG_HEIGHT, transform.position.z);
		}
		else
		{
			transform.position = new Vector3(transform.position.x, -FOG_HEIGHT, transform.position.z);
		}
	}
	
	
	
	// Is the given position covered by the fog?
	public bool IsPointVisible(Vector3 position)
	{
		// Raycast down from the given position to find the mesh coordinate in question.
		position = new Vector3(position.x, FOG_HEIGHT+1, position.z);
		
		RaycastHit hit;
		
		if (Physics.Raycast(position, Vector3.down, out hit, 200f, Constants.LAYER_MASK_MAPFOG))
		{
			// We Hit the object, get the local position of the mesh filter.
			Vector3 local = myMeshFilter.transform.InverseTransformPoint(hit.point);

			for (int i = 0; i < myMeshFilter.mesh.vertices.Length; i++)
			{
				Vector3 point = myMeshFilter.mesh.vertices[i];
				
				float sqrMagnitude = (point - local).sqrMagnitude;

				if (sqrMagnitude < 1)
				{
								return (myMeshFilter.mesh.colors[i].a == 0);
								
				}
			}
		}		
		
		return false;
	}
	
	
	public void OnLoadData()
	{
		int dataSize;
        byte[] data;
        if (Level.GetObjectData(gameObject, guid, out dataSize, out data))
		{
			ByteStream temp = new ByteStream(data);
			Color[] colours = myMeshFilter.mesh.colors;
			
			int size = temp.ReadInt(); // must correspond to save size.
			
			for (int i = 0; i < size; i++)
			{
				// Set alpha to zero, if we previously discovered it.
				bool bDiscovered = temp.ReadBool();
				if(!bDiscovered)
				{
					colours[i].a = 0;
				}
			}
			
			myMeshFilter.mesh.colors = colours;
		}
		
	}
	
	public void OnSaveData()
	{
		ByteStream temp = new ByteStream();
		temp.WriteInt(myMeshFilter.mesh.colors.Length);
		
		for (int i = 0; i < myMeshFilter.mesh.colors.Length; i++)
		{
			bool bDiscovered = true;
			if(myMeshFilter.mesh.colors[i].a == 0 )
			{
				bDiscovered = false;				
			}
			
			temp.WriteBool(bDiscovered);
		}	
		
		Level.SetObjectData(guid,temp.ToArray());
	
	}
}
