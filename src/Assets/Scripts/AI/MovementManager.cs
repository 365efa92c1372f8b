/*
 * Steers a CharacterController-driven agent toward a position, going straight while a capsule cast
 * finds the way clear and falling back to a grid A* search run as coroutines when it is blocked.
 * The owner calls MoveTowards repeatedly. When blocked, it starts GetPath, which runs up to three
 * GetAStarPath passes with finer steps and more tries; SmoothPath then prunes the turn points into
 * pathway, and MoveTowards follows those nodes by progress while walkingToTarget is set.
 * calculatingPath freezes movement during a search, and InitializePathwalking stops any running
 * search and clears path state. AddForce drives a timed knockback through Update, and
 * SetMovementSpeed must give positive speeds before MoveTowards moves anything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MovementManager : MonoBehaviour
{
	/// <summary>
	/// Cached in Awake; every movement and capsule cast below relies on it being present.
	/// </summary>
	private CharacterController myCharacterController = null;
	private Transform myTransform = null;
	
	/// <summary>
	/// Holds the smoothed path being followed; each GetAStarPath pass replaces it, so an empty Path
	/// means that pass produced nothing.
	/// </summary>
	private Pathway pathway = null;
	private ArrayList turnPoints = null;
	
	/// <summary>
	/// Nodes already seen in the current search, used only to skip duplicates.
	/// </summary>
	private Hashtable allPaths = null;
	/// <summary>
	/// Open nodes of the current search; GetKey(0) is the node the search expands next.
	/// </summary>
	private SortedList openPaths = null;
	
	/// <summary>
	/// Knockback direction in local space; Update turns it into world space each frame.
	/// </summary>
	private Vector3 movementForceDir = Vector3.zero;
	private float movementForcePower = 0f;
	/// <summary>
	/// Non-zero while a knockback runs; MoveTowards does nothing while it is set.
	/// </summary>
	private float movementForceEndTime = 0f;
	
	private float pathfindingDelay = 5.0f;
	private float pathfindingResumeTime = 0f;
	
	private float rotationSpeed = 0f;
	private float runSpeed = 0f;
	private float walkSpeed = 0f;
	private bool turning = false;
	
	/// <summary>
	/// Angle to the target when the current turn began, compared each frame with the current angle
	/// to detect a reversal.
	/// </summary>
	private float startingAngleBetween = 0f;

	private bool standingStart = false;
	
	/// <summary>
	/// Step directions handed to AStarNode for each of the four grid moves.
	/// </summary>
	private Vector2 backDirection = -Vector2.up;
	private Vector2 forwardDirection = Vector2.up;
	private Vector2 leftDirection = -Vector2.right;
	private Vector2 rightDirection = Vector2.right;
	
	private bool lastSearchSuccessful = true;
	private Vector3 lastFailedSearchPosition = Vector3.zero;
	/// <summary>
	/// End point of the last partial path taken; Vector3.zero means none, so the same dead end is
	/// not chosen twice in a row.
	/// </summary>
	private Vector3 lastPartialPath = Vector3.zero;
	
	private int layerMask = 0;
	
	/// <summary>
	/// Capsule geometry relative to the agent position, worked out once in Awake for IsClearPath.
	/// </summary>
	private Vector3 capsuleHeight = Vector3.zero;
	private Vector3 capsulePosition = Vector3.zero;
	private Vector3 kneeHeight = Vector3.zero;
	
	private AStarNode bestPartialPath = null;										// The closest partial path towards our target
	
	/// <summary>
	/// Position at the last sign of progress; staying within 0.1 of it increments stuckCount.
	/// </summary>
	private Vector3 origPosition = Vector3.zero;
	
	/// <summary>
	/// Index of the pathway node currently being walked to.
	/// </summary>
	private int progress = 0;
	private int stuckCount = 0;
	private bool calculatingPath = false;
	private bool cancelledPathfinding = false;
	private bool stuck = false;
	private bool walkingToTarget = false;
	
	void Awake()
	{
		myCharacterController = (CharacterController)GetComponent(typeof(CharacterController));
		myTransform = (Transform)GetComponent(typeof(Transform));
		
		layerMask = ~Constants.LAYER_MASK_IGNORERAYS;
		
		// With radius 0.5, height 2 and center (0,1,0): kneeHeight is 1, capsulePosition is 1 and
		// the top sphere sits at 2. The lower sphere then reaches only 0.5 above the controller's
		// bottom, so lower obstacles never block the cast.
		kneeHeight = new Vector3(0f, myCharacterController.radius + 0.5f, 0f);
		capsuleHeight = new Vector3(0f, myCharacterController.height, 0f) - kneeHeight;
		capsulePosition = kneeHeight + myCharacterController.center + Vector3.up * -myCharacterController.height * 0.5f;
	}
	
	void Update()
	{
		if (movementForceEndTime > 0f && myCharacterController != null)
		{
			if (Time.time < movementForceEndTime)
			{
				if (myCharacterController.enabled)
				{
					// SimpleMove ignores the y component and applies gravity itself, so only
					// horizontal knockback is used.
					Vector3 direction = myTransform.TransformDirection(movementForceDir) * movementForcePower;
					direction.y = 0f;
					myCharacterController.SimpleMove(direction);
				}	
			}
			else
			{
				movementForceEndTime = 0f;
				myCharacterController.SimpleMove(Vector3.zero);
				// Turns Update off once the knockback ends; AddForce switches it back on.
				enabled = false;			
			}
		}
	}
	
	public void SetMovementSpeed(float walk, float run)
	{
		walkSpeed = walk;
		runSpeed = run;
		rotationSpeed = Constants.ROTATION_SPEED_SLOW;
	}
	
	public void AddForce(Vector3 force, float dist, float dur)
	{
		if (dist > 0f)
		{
			movementForceDir = force;
			// Power is a speed: a distance of 3 over a duration of 0.5 gives 6 units per second
			// for half a second.
			movementForcePower = dist / dur;
			movementForceEndTime = Time.time + dur;
			enabled = true;
		}
	}
	
	public void RotateTowards(Vector3 position) 
	{
		// Stops any current motion so the agent turns in place.
		if (myCharacterController.velocity != Vector3.zero)
		{
			myCharacterController.SimpleMove(Vector3.zero);
		}
		Vector3 dir = position - myTransform.position;
		dir.y = 0;
		
		if (dir != Vector3.zero)
		{
			Quaternion target = Quaternion.LookRotation(dir);

			if (myTransform.rotation != target)
			{
				// Slerp by rotationSpeed times deltaTime covers a fraction of the remaining angle
				// each frame, so the turn eases out rather than snapping.
				myTransform.rotation = Quaternion.Slerp(myTransform.rotation, target, rotationSpeed * Time.deltaTime);
			}
		}
	}
	
	public void InitializePathwalking()
	{
		progress = 0;
		stuckCount = 0;
		calculatingPath = false;
		// Flags a running GetAStarPath to stop; the next search resets the flag when it begins.
		cancelledPathfinding = true;
		StopAllCoroutines();
		stuck = false;
		walkingToTarget = false;
	}
	
	public void MoveTowards(Vector3 position, bool isRunning, float range, float moveSpeed)
	{
		if (movementForceEndTime > 0f)
		{
			// Currently getting knocked back, don't try to move toward something
			return;
		}
		
		if (runSpeed <= 0f || walkSpeed <= 0f)
		{
			return;	
		}
		
		int maxStuckCount = 10;
		float dist2 = 0f;
		// Distance to the real target, not to the current waypoint.
		float distance = Vector3.Distance(myTransform.position, position);
		float distToStopTurn = 0f;
		
		bool forceStraightForward = false;
		bool forceStopTurning = false;
		
		Vector3 fwdDir = position - myTransform.position;
		
		Vector3 waypointLocal;
		
		if (walkingToTarget)
		{
			waypointLocal = pathway.GetPathNode(progress);
		}
		else
		{
			waypointLocal = position;
		}

		waypointLocal.y = 0f;
		
		// The clear-line test reaches the edge of range but at least 0.25: a distance of 10 with
		// range 2 tests 8 units ahead, and distToStopTurn is then 2.
		dist2 = Mathf.Max(0.25f, Mathf.Max(0f, distance - range));
		distToStopTurn = Mathf.Min(dist2, 2f);
		
		RaycastHit hitData;
		// A clear straight line to the target drops any path or search in progress and goes
		// direct.
		if (IsClearPath(myTransform.position, myTransform.position + (fwdDir.normalized * dist2), out hitData, true))
		{
			InitializePathwalking();
		}
		
		// GetPath sets this before its first yield, so repeated calls while a search runs only
		// hold the agent still.
		if (calculatingPath)
		{
			myCharacterController.SimpleMove(Vector3.zero);
			return;
		}
		
		if (fwdDir.magnitude >= 0.1f)
		{
			// A clear short stretch with no stuck flag keeps the current heading, steering at the
			// waypoint when following a path.
			if (!stuck && IsClearPath(myTransform.position, myTransform.position + (fwdDir.normalized * distToStopTurn), out hitData, true))
			{	
				if (walkingToTarget)
				{
					fwdDir = waypointLocal - myTransform.position;
				}
			}
			else
			{
				if (!walkingToTarget)
				{
					myCharacterController.SimpleMove(Vector3.zero);
					
					// No new search starts while a recent failure toward about the same target is
					// still in its pause window.
					if (!IsPathfindingPaused(position))
					{
						StartCoroutine(GetPath(myTransform.position, position, range));
					}
					
					return;
				}
				else
				{
					fwdDir = waypointLocal - myTransform.position;
				}
			}
			
			fwdDir.y = 0f;
			
			float angleBetween = Vector3.Angle(myTransform.forward, fwdDir);
			
			Vector3 dir = fwdDir;
			
			// Turns gradually only when more than 10 degrees off and either still far from the
			// waypoint or standing still; otherwise it faces the direction at once.
			if (angleBetween > 10f && (dir.magnitude > 1.0 || (myCharacterController.velocity.x == 0 && myCharacterController.velocity.z == 0)))
			{
				// Calculate new direction segue if NOT within 10 degrees.
				// Good explanation of vector mathematics is found at http://www.mathsisfun.com/definitions/vector.html
				dir = Vector3.Slerp(myTransform.forward, fwdDir, rotationSpeed * Time.deltaTime);	
				
				// Records the starting state only on the first frame of a turn.
				if (!turning)
				{
					turning = true;
					standingStart = (myCharacterController.velocity.x == 0 && myCharacterController.velocity.z == 0);
					startingAngleBetween = angleBetween;
				}
			}
			else
			{
				turning = false;
				standingStart = false;
				startingAngleBetween = 0f;	
			}
			
			float moveSpdMag = GetMoveSpeed(moveSpeed, isRunning);
			
			if (turning && standingStart)
			{
				// Evaluate whether to stop in midstride from an opposite direction turn. (This fixes the 180 flip)
				if (startingAngleBetween / angleBetween > 2f)
				{
					moveSpdMag = 0.1f;
					forceStraightForward = true;
					forceStopTurning = true;
				}
			}
			
			if (turning && myCharacterController.velocity.x == 0 && myCharacterController.velocity.z == 0 && !forceStopTurning)
			{
				// Not moving and needs to turn, rotate in place.
				forceStraightForward = true;	// Move straight forward so we can detect if we are stuck later
				RotateTowards(waypointLocal);
			}
			else
			{
				myTransform.rotation = Quaternion.LookRotation(dir);	// Enemy rotation fixed.
				// Keeps only yaw so the agent never tilts toward a waypoint at another height.
				myTransform.eulerAngles = new Vector3(0f, myTransform.eulerAngles.y, 0f);
				
				if (Geometry.IsWithinDistance(myTransform.position, waypointLocal, moveSpdMag * Time.deltaTime))
				{	// We are within range so slow down and prevent overshooting
					Vector3 myPosition = myTransform.position;
					myPosition.y = 0f;
					// With speed 5 and deltaTime 0.02 a frame covers 0.1; if 0.06 remains, speed
					// becomes 3 so the step lands on the waypoint.
					moveSpdMag = Vector3.Distance(myPosition, waypointLocal) / Time.deltaTime;
				}

				Vector3 dampenedMove = myTransform.TransformDirection(Vector3.forward);
				dir = dampenedMove * moveSpdMag;
				dir.y = 0f;
				myCharacterController.SimpleMove(dir);
			}
			
			// Only increment stuck counter if we are not currently rotating in place
			if (!forceStraightForward && Geometry.IsWithinDistance(myTransform.position, origPosition, 0.1f))
			{
				stuckCount++;
				// After more than ten consecutive calls without moving 0.1, the path is dropped
				// and stuck forces the blocked branch on the next call.
				if (stuckCount > maxStuckCount)
				{
					InitializePathwalking();
					stuck = true;
				}
			}
			else
			{
				origPosition = myTransform.position;
				stuckCount = 0;
			}
			
			// Are we close enough to the waypoint to consider it reached?
			if (walkingToTarget && Geometry.IsWithinDistance(myTransform.position, waypointLocal, 0.15f))
			{
				origPosition = myTransform.position;
				stuckCount = 0;
				stuck = false; 
				// Reaching a middle node moves on to the next one; reaching the last node ends
				// path following.
				if (progress < pathway.Path.Count - 1)
				{
					progress++;
				}
				else
				{
					InitializePathwalking();
				}
			}
		}
		else
		{	// We are within range, just face them.
			RotateTowards(position);
		}
	}
	
	private float GetMoveSpeed(float moveSpeed, bool isRunning)
	{
		float moveSpdMag = 0;
		
		// A positive explicit speed overrides both stored speeds.
		if (moveSpeed > 0f)
		{
			moveSpdMag = moveSpeed;
		}
		else
		{
			if (isRunning)
			{
				moveSpdMag = runSpeed;
			}
			else
			{
				moveSpdMag = walkSpeed;
			}
		}
		
		return moveSpdMag;
	}
	
	private bool IsPathfindingPaused(Vector3 position)
	{
		// A failure at time 10 blocks new searches until time 15, and only for targets within 1
		// unit of the failed one.
		return (!lastSearchSuccessful && 
			  	Time.time < pathfindingResumeTime &&
			    Geometry.IsWithinDistance(position, lastFailedSearchPosition, 1f));	
	}
	
	private IEnumerator GetPath(Vector3 position, Vector3 target, float range)
	{
		calculatingPath = true;
		
		// Outdoor levels allow a partial path on the second pass and skip the third.
		bool exterior = (Level.CurrentLevel != null && Level.CurrentLevel.exterior == true);

		// The first pass takes 1-unit steps and up to 250 expansions and needs a full path; later
		// passes run only while pathway is still empty.
		yield return StartCoroutine(GetAStarPath(position, target, range, 1f, 250, false));
		
		if (!cancelledPathfinding && pathway.Path.Count == 0)
		{
			yield return StartCoroutine(GetAStarPath(position, target, range, 0.25f, 500, exterior ? true : false));
		}
		
		if (!exterior && !cancelledPathfinding && pathway.Path.Count == 0)
		{
			yield return StartCoroutine(GetAStarPath(position, target, range, 0.125f, 1500, true));
		}
		
		if (!cancelledPathfinding)
		{
			// Jitter around a bit while we are calculating a path
			if (pathway.Path.Count == 0)
			{		
				// If every pass failed, a random nearby sidestep becomes a one-node path; a zero
				// result leaves the agent waiting.
				Vector3 randomPath = GetRandomPath();
				
				if (randomPath != Vector3.zero)
				{
					pathway.AddPath(randomPath);
					lastPartialPath = Vector3.zero;
					walkingToTarget = true;
				}			
			}
			else
			{
				walkingToTarget = true;
			}
		}
		
		origPosition = myTransform.position;
		calculatingPath = false;
	}

	private IEnumerator GetAStarPath(Vector3 position, Vector3 target, float range, float pathLength, int tries, bool partialAcceptable)
	{
		int count = 0;
		bool pathFound = false;
		lastSearchSuccessful = true;
		
		// create the forward movement vectors based on entity size
		Vector3 forwardPath = Vector3.forward * pathLength;
		Vector3 sidePath = Vector3.right * pathLength;
		
		cancelledPathfinding = false;
		
		pathway = new Pathway();
	
		allPaths = new Hashtable(tries);
		openPaths = new SortedList(tries / 2);
		// The start node has no parent; it seeds both collections so it can be expanded and is
		// never revisited.
		openPaths.Add(new AStarNode(null, position, target, Vector2.zero, pathLength), null);
		allPaths.Add(openPaths.GetKey(0), null);

		bestPartialPath = (AStarNode)openPaths.GetKey(0);
		
		while (openPaths.Count > 0 && !pathFound && !cancelledPathfinding && count < tries)
		{
			AStarNode path = (AStarNode)openPaths.GetKey(0);
			Vector3 pos = path.Position;
			
			AStarNode pathForward = new AStarNode(path, pos + forwardPath, target, forwardDirection, pathLength);
			AStarNode pathBack = new AStarNode(path, pos - forwardPath, target, backDirection, pathLength);
			AStarNode pathLeft = new AStarNode(path, pos - sidePath, target, leftDirection, pathLength);
			AStarNode pathRight = new AStarNode(path, pos + sidePath, target, rightDirection, pathLength);

			// The non-short-circuit | evaluates all four neighbours even after one reaches the
			// target, so each is recorded and queued.
			if (ProcessPathNode(pos, target, pathForward, range) |
				ProcessPathNode(pos, target, pathBack, range) |
				ProcessPathNode(pos, target, pathLeft, range) |
				ProcessPathNode(pos, target, pathRight, range)) 
			{
		 		pathFound = true;
			}
			else
			{
				// Remove the best path so we can move on and search down a different/alternate path
				openPaths.Remove(path);
				
				// Keep track of the closest partial
				if (path.DistanceToTarget < bestPartialPath.DistanceToTarget)
				{
					bestPartialPath = path;
				}				
			}
			
			count++;
			
			// Waiting for the end of frame every ten expansions spreads the search: 250 tries
			// yield at most 25 times.
			if (count % 10 == 0)
			{
				yield return new WaitForEndOfFrame();
			}
		}
		
		if (cancelledPathfinding)
		{
			yield break;	
		}
		
		ArrayList points;
		
		if (pathFound)
		{
			// Takes the first open node after the expansion as the result and walks its parents
			// for turn points.
			AStarNode bestPath = (AStarNode) openPaths.GetKey(0);
			lastPartialPath = Vector3.zero;
			points = bestPath.GetTurnPoints();
			
			yield return StartCoroutine(SmoothPath(points));
		}
		else if (partialAcceptable)
		{
			points = bestPartialPath.GetTurnPoints();	
			
			// Do not go to the same partial spot if we are already stuck
			if (points.Count > 0)
			{	
				// A partial path is taken only if it ends more than 1 unit from the previous
				// partial end or none was recorded.
				if (!Geometry.IsWithinDistance((Vector3)points[points.Count - 1], lastPartialPath, 1f) || lastPartialPath == Vector3.zero)
				{
					lastPartialPath = (Vector3)points[points.Count - 1];
					yield return StartCoroutine(SmoothPath(points));
					yield break;
				}
			}
			
			// Failed to find a path.  Prevent continual trying so we don't bog the system down.
			lastSearchSuccessful = false;
			lastFailedSearchPosition = target;
			pathfindingResumeTime = Time.time + pathfindingDelay;
		}
	}
	
	private bool ProcessPathNode(Vector3 origin, Vector3 target, AStarNode node, float range)
	{
		RaycastHit hitData = new RaycastHit();
		bool pathToTarget = false;

		// Seen-node membership uses the node type's own equality, so a grid position reached twice
		// is processed once.
		if (!allPaths.Contains(node))
		{
			allPaths.Add(node, null);

			// A neighbour stays only if the capsule can travel to it from its parent.
			if (!node.InvalidNode && IsClearPath(origin, node.Position, out hitData))
			{
				// A range of 0 requires a clear line all the way to the target; otherwise the node
				// must lie within range and see the target.
				if (range == 0f)
				{
					if (IsClearPath(node.Position, target, out hitData))
					{
						pathToTarget = true;
						node.PathToTarget = true;
					}
				}
				else if (node.DistanceToTarget <= range)
				{
					if (IsClearPath(target, node.Position, out hitData))
					{
						pathToTarget = true;
						node.PathToTarget = true;
					}
				}
				
				// Add in a manner sorted by DistanceToTarget so we can select the best path and continue searching
				openPaths.Add(node, null);
				
				// Keep track of the closest partial
				if (node.DistanceToTarget < bestPartialPath.DistanceToTarget)
				{
					bestPartialPath = node;
				}
			}
		}

		return pathToTarget;
	}

	public bool IsClearPath(Vector3 position, Vector3 target, out RaycastHit hitData)
	{
		// Uses the default layer mask, which leaves out the ignore-rays layers.
		return IsClearPath(position, target, out hitData, layerMask, false);
	}

	public bool IsClearPath(Vector3 position, Vector3 target, out RaycastHit hitData, bool checkHorizontalDirection)
	{
		return IsClearPath(position, target, out hitData, layerMask, false);
	}

	public bool IsClearPath(Vector3 position, Vector3 target, out RaycastHit hitData, int mask, bool checkHorizontalDirection)
	{
		Vector3 capsuleHeightPosition = position + capsulePosition;
		Vector3 capsuleTopPosition = capsuleHeightPosition + capsuleHeight;
		Vector3 directionVector = target - position;
		float distance = Vector3.Distance(target, position);

		if (!checkHorizontalDirection)
		{
			// Flattening the direction while keeping the full 3D distance casts horizontally from
			// a waypoint toward one at another height.
			directionVector.y = 0f;
		}
		
		// The way counts as clear only when nothing on the mask is hit along the full distance.
		return (!Physics.CapsuleCast(capsuleHeightPosition, capsuleTopPosition, myCharacterController.radius, directionVector, out hitData, distance, mask));
	}
	
	private IEnumerator SmoothPath(ArrayList points)
	{
		int count = 0;
		int index = 0;
		ArrayList smoothedPoints = new ArrayList(points.Count);

		// Prunes points by line of sight: from the current point it scans ahead while clear and
		// keeps the last reachable point. For A, B, C, D where A sees C but not D, it keeps C,
		// then from C sees D, giving [C, D].
		while (index < points.Count)
		{
			Vector3 current = (Vector3)points[index];
			RaycastHit hitData;
			
	        index++;
	        count = index;
			
			// Redundant for safety and readability
			bool blocked = false;
			
			while (!blocked && count < points.Count)
			{
				if (!IsClearPath(current, (Vector3)points[count], out hitData))
				{ 
					// Something is in the way, return back a step and reset
					if (current != (Vector3)points[count-1])
					{
						smoothedPoints.Add(points[count - 1]);
						blocked = true;
						
						index = count - 1;	
					}
					else
					{
						count++;
						index = count;
					}
				}
				else
				{
					// Clear to the next position, keep checking
					count++;
					index = count;
				}
				
				// Each cast waits one frame, so smoothing a long path takes as many frames as
				// checks.
				yield return new WaitForEndOfFrame();
			}
		}

		// The final point is always kept; the starting point is never added.
		smoothedPoints.Add(points[points.Count - 1]);
		
		pathway.SetPath(smoothedPoints);
	}
	
	private Vector3 GetRandomPath()
	{
		RaycastHit hitData;
		int result = Random.Range(0, 2);
		Vector3 direction = Vector3.zero;
		Vector3 secondaryDirection = Vector3.zero;

		// Picks at random which side to try first; the other side is the fallback.
		if (result == 0)
		{
			direction = myTransform.position + myTransform.TransformDirection(new Vector3(Random.Range(-1.0f, -4.0f), 0f, 0f));
			secondaryDirection = myTransform.position + myTransform.TransformDirection(new Vector3(Random.Range(1.0f, 4.0f), 0f, 0f));
		}
		else
		{
			direction = myTransform.position + myTransform.TransformDirection(new Vector3(Random.Range(1.0f, 4.0f), 0f, 0f));	
			secondaryDirection = myTransform.position + myTransform.TransformDirection(new Vector3(Random.Range(-1.0f, -4.0f), 0f, 0f));
		}
					
		Vector3 randomPath = direction;
		
		if (!IsClearPath(myTransform.position, randomPath, out hitData))
		{
			randomPath = secondaryDirection;
			
			if (!IsClearPath(myTransform.position, randomPath, out hitData))
			{
				// The last candidate lies behind the agent, up to 4 units to either side.
				randomPath = myTransform.position + myTransform.TransformDirection(new Vector3(Random.Range(-4f, 4f), 0f, Random.Range(-1f, -4f)));
				
				if (!IsClearPath(myTransform.position, randomPath, out hitData))
				{
					// Vector3.zero tells GetPath that no sidestep was found.
					randomPath = Vector3.zero;
				}
			}
		}
		
		return randomPath;
	}
	
	public Vector3 GetJitterPath(Vector3 startPos, float jitterRadius, float jitterDistance)
	{
		RaycastHit hitData;
		// Excludes water as well as the ignore-rays layers, so the floor snap below never lands on
		// water.
		int solidLayerMask = ~(Constants.LAYER_MASK_IGNORERAYS | Constants.LAYER_MASK_WATER);
		
		int result = Random.Range(0, 2);
		Vector3 direction = Vector3.zero;
		Vector3 secondaryDirection = Vector3.zero;
		Vector3 randomPath = Vector3.zero;
		
		Vector3 myPos = myTransform.position;
		
		if (result == 0)
		{
			// The two candidates lie in opposite diagonal quadrants in local space, between 1 and
			// jitterDistance on each axis.
			direction = myPos + myTransform.TransformDirection(new Vector3(Random.Range(-1.0f, -jitterDistance), 0f, Random.Range(-1.0f, -jitterDistance)));
			secondaryDirection = myPos + myTransform.TransformDirection(new Vector3(Random.Range(1.0f, jitterDistance), 0f, Random.Range(1.0f, jitterDistance)));
		}
		else
		{
			direction = myPos + myTransform.TransformDirection(new Vector3(Random.Range(1.0f, jitterDistance), 0f, Random.Range(1.0f, jitterDistance)));	
			secondaryDirection = myPos + myTransform.TransformDirection(new Vector3(Random.Range(-1.0f, -jitterDistance), 0f, Random.Range(-1.0f, -jitterDistance)));
		}
					
		randomPath = direction;
		
		// A candidate must be reachable and also within jitterRadius of startPos.
		if (!IsClearPath(myPos, randomPath, out hitData) || 
			!Geometry.IsWithinDistance(startPos, randomPath, jitterRadius))
		{
			randomPath = secondaryDirection;
			
			if (!IsClearPath(myPos, randomPath, out hitData) || 
				!Geometry.IsWithinDistance(startPos, randomPath, jitterRadius))
			{
				randomPath = myPos + myTransform.TransformDirection(new Vector3(Random.Range(-jitterDistance, jitterDistance), 0f, Random.Range(-jitterDistance, jitterDistance)));
				
				if (!IsClearPath(myPos, randomPath, out hitData) || 
			 		!Geometry.IsWithinDistance(startPos, randomPath, jitterRadius))
				{
					// With every candidate rejected, startPos is returned unchanged apart from the
					// floor snap.
					randomPath = startPos;
				}
			}
		}
		
		// raycast back down to floor
		if (Physics.Raycast(randomPath + Vector3.up, Vector3.down, out hitData, 5.0f, solidLayerMask))
		{	
			randomPath.y = hitData.point.y;
		}
		
		return randomPath;
	}
}
