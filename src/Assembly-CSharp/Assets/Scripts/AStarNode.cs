/*
 * A search node for A* pathfinding that snaps its position to the ground, adds up the path length
 * from its parent, and scores itself as that length plus four times the straight-line distance to
 * the target. Each node links back through its parent, so a finished node can walk the chain to
 * list every point or only the points where the horizontal direction changes. Nodes flagged
 * pathToTarget sort ahead of all others, then by lower cost. Equality and hashing use only the
 * direction offset summed from the root, so two nodes at the same offset count as one.
 */
using UnityEngine;
using System;
using System.Collections;

public class AStarNode : IComparable
{
	// object data
	// ===============================================
	private Vector3 position;
	private Vector3 target;
	
	private AStarNode parent;
	
    private Vector2 directionFromOrigin = Vector2.zero;
	
	private int directionFromOriginX;
	private int directionFromOriginY;

    // heuristics
    // ===============================================
    private float cost;
    private float distanceToTarget;
    private float totalDistance;

    // bools
    // ===============================================
    private bool invalidNode;
	private bool pathToTarget;

	/// <summary>
	/// Leaves out the ignore-raycast and water layers, so the ground check lands only on other
	/// colliders.
	/// </summary>
	private int layerMask = ~(Constants.LAYER_MASK_IGNORERAYS | Constants.LAYER_MASK_WATER);

	// constructor
	public AStarNode(AStarNode origin, Vector3 pos, Vector3 targetPos, Vector2 directionFromParent, float pathLength)
	{
		parent = origin;
		target = targetPos;
		
		distanceToTarget =  Vector3.Distance(pos, target);
		
		// perform ground check
		RaycastHit groundCheck;
		// Casting down 5 units from one unit above pos finds ground between 1 above and 4 below;
		// with no hit, pos is kept as given.
		if(Physics.Raycast(pos + Vector3.up, Vector3.down, out groundCheck, 5.0f, layerMask))
		{
			position = new Vector3(pos.x, groundCheck.point.y, pos.z);
		}
		else
		{
			position = pos;
		}
		
		if(origin != null)
		{
			totalDistance = origin.totalDistance + pathLength;
			directionFromOrigin = parent.directionFromOrigin + directionFromParent;
			
			directionFromOriginX = (int)directionFromOrigin.x;
			directionFromOriginY = (int)directionFromOrigin.y;
			
			// A rise of more than 0.3 over a step shorter than 1 makes the node invalid; for
			// example, a 0.7 step with a 0.5 rise fails. The rise is measured between
			// ground-snapped positions.
			if((position.y - parent.position.y) > .3 && pathLength < 1.0f)
			{
				invalidNode = true;
			}
		}
		
		// For example, totalDistance 3 and distanceToTarget 2 give a cost of 11. A root node has
		// totalDistance 0.
		cost = totalDistance + (distanceToTarget * 4);
	}
	
	// accessors
	// ===============================
	public float DistanceToTarget {
		get {
			return distanceToTarget;
		}
		set {
			distanceToTarget = value;
		}
	}
	
	public bool InvalidNode {
		get {
			return invalidNode;
		}
		set {
			invalidNode = value;
		}
	}
	
	public bool PathToTarget {
		get {
			return pathToTarget;
		}
		
		set {
			pathToTarget = value;
		}
	}
	
	public Vector3 Position {
		get {
			return position;
		}
		
		set {
			position = value;
		}
	}
	
	/// <summary>
	/// Points run from this node back to the root.
	/// </summary>
	public ArrayList GetPoints()
	{
		ArrayList points = new ArrayList(GetNumberPoints());
		AStarNode node = this;
		points.Add(position);
		while(node.parent != null)
		{
			node = node.parent;
			points.Add(node.position);
		}
		
		return points;			
	}
	
	public ArrayList GetTurnPoints()
	{
		ArrayList points = new ArrayList(GetNumberPoints());
		AStarNode node = this;
		points.Add(position);
		if(null != node.parent)
		{
			while(node.parent.parent != null)
			{
				// get vectors between last point and current points and see if they are in line, only add if they're not
				Vector3 current = (node.position - node.parent.position);
				Vector3 last = (node.parent.position - node.parent.parent.position);
				current.y = 0; last.y = 0;

				// Only a straight continuation gives a dot of 1. A bend, or a segment with no
				// horizontal length (normalized to zero), gives less, so that point is kept.
				if(Vector3.Dot(current.normalized, last.normalized) < 1)
					points.Add(node.parent.position);
				
				node = node.parent;
			}
			
			// The root is always kept, and after the reverse the list runs from the root to this
			// node.
			points.Add(node.parent.position);
		}
		points.Reverse();
		
		return points;			
	}
	
	private int GetNumberPoints()
	{
		int numPoints = 1;
		AStarNode node = this;
		while(node.parent != null)
		{
			node = node.parent;
			numPoints++;
		}
		
		return numPoints;
	}
	
	public int CompareTo(object comparedNode)
	{
		AStarNode comparedAStarNode = (AStarNode)comparedNode;
		
		// if this node is a path to a target and the compared node isnt, return it anyway
		if(pathToTarget==true && comparedAStarNode.pathToTarget==false)
		{
			return -1;
		}
		
		if(comparedAStarNode.PathToTarget == true && pathToTarget==false)
			return 1;
		
		if(cost < comparedAStarNode.cost) return -1;
		if(cost > comparedAStarNode.cost) return 1;
		// When costs are equal, the integer direction offsets break the tie.
		if(directionFromOriginX != comparedAStarNode.directionFromOriginX) return directionFromOriginX - comparedAStarNode.directionFromOriginX;
		
		return directionFromOriginY - comparedAStarNode.directionFromOriginY;
	}
	
	public override bool Equals (object comparedNode)
	{
		AStarNode comparedAStarNode = (AStarNode)comparedNode;
		return (directionFromOrigin == comparedAStarNode.directionFromOrigin);
	}
	
	public override int GetHashCode ()
	{
		int hash = ((directionFromOriginX >= directionFromOriginY) ? 97 : 193);
		hash = hash ^ (31 * directionFromOriginX);
		hash = hash ^ (389 * directionFromOriginY);
		return hash;
	}
	
	public override string ToString ()
	{
		return "Position = " + position + ", directionFromOrigin = " + directionFromOrigin + ", " +
				"ParentPosition = " + ((parent != null) ? ""+parent.position : "null") +  ", " +
				"pathToTarget = " + pathToTarget + ", Distance to target = " + distanceToTarget + ", Total Distance = " + totalDistance + ", " +
				"Hash = " + GetHashCode() + ", " + "Cost = " + cost;
	}
}
