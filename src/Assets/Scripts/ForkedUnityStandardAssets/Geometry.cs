using UnityEngine;
using System.Collections.Generic;

public class Geometry
{

	//----------------------------------------------------------------------------
	// Creates an isocles triangle shape
	//----------------------------------------------------------------------------
	public static Vector3[] Cone(Transform transform, float length, float angle)
	{
		// Find width of triangle - a=sqrt(b^2+c^2-2bc cos(A))
		float aSquared = length*length + length*length;
		aSquared -= 2*(length*length) * Mathf.Cos(angle * Mathf.Deg2Rad);
		float width = Mathf.Sqrt(aSquared);
	
		// Find the distal point...
		Vector3 forwardPos = transform.position + transform.TransformDirection(Vector3.forward * length);	
		
		// Find points to left and right of forwardPos, each half of the triangles width away...
		Vector3 pointLeft = forwardPos - ((width / 2.0f) * transform.right);
		Vector3 pointRight = pointLeft + (width * transform.right);
		
		// Find quad points...
		Vector3[] polygon = new Vector3[3];
		polygon[0] = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		polygon[1] = new Vector3(pointLeft.x, transform.position.y, pointLeft.z);
		polygon[2] = new Vector3(pointRight.x, transform.position.y, pointRight.z);
		
		return polygon;
	}	
	
	//----------------------------------------------------------------------------
	// Creates an quadrilateral shape
	//----------------------------------------------------------------------------
	public static Vector3[] Rectangle(Transform transform, float width, float length, Vector3 startPoint)
	{
		// Find points to left and right of startPoint, each half of the rectangle's width away...
		Vector3 startLeft = startPoint - ((width / 2.0f) * transform.right);
		Vector3 startRight = startLeft + (width * transform.right);
		
		// Find the distal points...
		Vector3 distalLeft = startLeft + (length * transform.forward);
		Vector3 distalRight = distalLeft + (width * transform.right);
		
		// Find quad points...
		Vector3[] polygon = new Vector3[4];
		polygon[0] = new Vector3(startLeft.x, transform.position.y, startLeft.z);
		polygon[1] = new Vector3(startRight.x, transform.position.y, startRight.z);
		polygon[2] = new Vector3(distalRight.x, transform.position.y, distalRight.z);
		polygon[3] = new Vector3(distalLeft.x, transform.position.y, distalLeft.z);
		
		return polygon;
	}
	
	//----------------------------------------------------------------------------
	// Test to see if a point is contained within a polygon...
	//
	// This is called the "ray casting" problem
	//----------------------------------------------------------------------------
	public static bool IsPointInPolygon(Vector3[] points, float pointX, float pointZ)
	{
		int nCount = points.Length;
		int i;
		int j = nCount-1;
		bool isPointInPolygon = false;
					
		for (i = 0; i<nCount; i++) 
		{
	    	if ((points[i].z < pointZ && points[j].z >= pointZ || points[j].z < pointZ && points[i].z >= pointZ) &&
	        	(points[i].x + (pointZ-points[i].z) / (points[j].z-points[i].z) * (points[j].x-points[i].x)<pointX)) 
			{
	      		isPointInPolygon =! isPointInPolygon;
			}
	      	
			j = i;
		}
		
		return isPointInPolygon;
	}

	//----------------------------------------------------------------------------
	// Check to see if target point lies within a distance away from the source 
	// point (uses squared distance to avoid uneeded sqrt calcuation)
	//
	// Use the references provided below to better understand how this function
	// works...
	//
	// Vector3 equations are well defined here...
	// "http://docs.unity3d.com/Documentation/Manual/UnderstandingVectors.html"
	//
	// VS
	// 
	// The magnitude is...
	// "http://docs.unity3d.com/Documentation/ScriptReference/Vector3-magnitude.html"
	// 
	// (culled from above references)
	//
	// "Returns the length of this vector (Read Only)."
	// public static function Distance (a : Vector3, b : Vector3) : float
	//----------------------------------------------------------------------------
	public static bool IsWithinDistance(Vector3 source, Vector3 target, float distance)
	{
		// Stop tolerence minor discrepancies in y...
		source.y = 0.0f;
		target.y = 0.0f;
		
		// Calculate distance to intended target
		float magSquare = Vector3.SqrMagnitude(source - target);	
		
		// Square correct distance
		float distanceSquare = distance * distance;
		
		// Calculations are straight forward, and could yield the same value
		// yet return false, e.g. 5 == 5 false)
		if(Mathf.Approximately(magSquare, distanceSquare))
			return true;
		
		// Return the more loose calculation - is range less than or equal to 
		// the distance
		return magSquare < distanceSquare;
	}
	
	//----------------------------------------------------------------------------
	// Raycast isn't sensitive to things that start in the geometry, nor does it
	// pickup things like a line on the ground...
	//----------------------------------------------------------------------------
	public static bool IsWithinSight(Vector3 object1, Vector3 object2)
	{
		// Build linecast endpoints...
		RaycastHit hitInfo; 
		Vector3 start = new Vector3(object1.x, object1.y + 1.5f, object1.z);
		Vector3 target = new Vector3(object2.x, object2.y + 1.5f, object2.z);
		
		// End casting in a dead area
		if(Physics.Linecast(start, target, out hitInfo, Constants.LAYER_MASK_DEFAULT))
		{
			return false;
		}
		
		// No object in the way...
		return true;
	}

	//----------------------------------------------------------------------------
	// Given a transform, find the named child transform...
	//----------------------------------------------------------------------------
	public static Transform GetChild(Transform t, string name)
	{
		// Make sure transform exists...
		if(t != null)
		{
			// Get all the children of the passed object...
			Component[] components = t.GetComponentsInChildren(typeof(Transform), true);
			foreach (Transform c in components) 
			{
				// Look for a child with the same name, and return it...
				if(c.gameObject.name == name)
					return c;
			}
		}
		
		// Didn't find, return null...
		return null;
	}

	//----------------------------------------------------------------------------
	// Recursively setting the layer on a skinnedmesh does not work...
	//----------------------------------------------------------------------------
	public static void SetLayerRecursively(GameObject go, int newLayer) 
	{
    	if (go != null)
		{
      		go.layer = newLayer;
			for (int i=0; i < go.transform.childCount; i++) 
			{
				SetLayerRecursively(go.transform.GetChild(i).gameObject, newLayer);
			}
    	}
	}
	
	// Special attention to weapons and armor...
	public static void CreateUnifiedSubmesh(GameObject model)
	{
		// Find the mesh...
		SkinnedMeshRenderer skinRenderer = model.GetComponentInChildren(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		if(skinRenderer != null)
		{
			// Get the mesh...
			Mesh mesh = skinRenderer.sharedMesh;
			if (mesh != null && mesh.subMeshCount == 2)
			{
				// Two renders...
				List<int> triangles = new List<int>(CountTriangles(mesh));
				for (var i = 0; i < mesh.subMeshCount; i++)
				{
					int[] renderTriangles = mesh.GetTriangles(i);
					triangles.AddRange(renderTriangles);
				}
				
				// Must set sub mesh before calling side-channel function "SetTriangles"
				mesh.subMeshCount = mesh.subMeshCount + 1;
				mesh.SetTriangles(triangles.ToArray(), mesh.subMeshCount - 1);
			}
		}
	}
	
	
	public static float AngleNormalize(float rotationToTest)
	{
		if(rotationToTest < 0)
			return rotationToTest + 360;
		if(rotationToTest > 360)
			return rotationToTest - 360;
		
		return rotationToTest;
	}
	
	//----------------------------------------------------------------------------
	// Helper function
	//----------------------------------------------------------------------------
	private static int CountTriangles(Mesh mesh)
	{
		int count = 0;
		for (int i = 0; i < mesh.subMeshCount; i++)
		{
			count += mesh.GetTriangles(i).Length;
		}
		return count;
	}
}
