/*
 * Holds an ordered list of Vector3 waypoints in an ArrayList that is filled point by point or
 * replaced whole, and read back by index.
 */
using System.Collections;
using UnityEngine;

public class Pathway 
{
	private ArrayList path = null;
	
	public ArrayList Path
	{
		get { return path; }
	}
	
	public Pathway()
	{
		path = new ArrayList(32);
	}
	
	public void AddPath(Vector3 point)
	{
		path.Add(point);
	}
	
	public void SetPath(ArrayList points)
	{
		path = points;
	}

	public Vector3 GetPathNode(int index)
	{
		return (Vector3)path[index];	
	}
}
