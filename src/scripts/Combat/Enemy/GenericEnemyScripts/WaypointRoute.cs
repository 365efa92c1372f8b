using UnityEngine;

public class WaypointRoute : MonoBehaviour {
	public bool isMovementAllowed = true;
	public WaypointRouteType routeType;
	public GameObject[] Waypoints = new GameObject[3];

	private int currentWaypoint;
	private int direction; // 1 forwards, -1 backwards, 0 exit
	private Character myCharacter;
	
	// Use this for initialization
	void Start () {
		currentWaypoint = 0;  // Initialize the first waypoint in the array
		direction = 1;
		if(Waypoints.Length <= 0) {
			direction = 0;
		}
		if(Waypoints.Length == 1) {
			routeType = WaypointRouteType.Once;
		}
		myCharacter = (Character)GetComponent(typeof(Character));
		if(myCharacter == null) {
			direction = 0;
		}
	}
	
	// Move the character along the route toward the current waypoint
	public void WalkWaypoints() {
		if ((direction != 0) && isMovementAllowed) {
			GameObject curWaypoint = Waypoints[currentWaypoint];
			if(curWaypoint != null) {
				if (Geometry.IsWithinDistance(curWaypoint.transform.position, transform.position, 0.15f)) {
					// we hit the exact middle of a waypoint, otherwise charater could overshoot the waypoint for high speed animals
					currentWaypoint = PickNextWaypoint();
				}
				if((currentWaypoint >= 0) && (currentWaypoint < Waypoints.Length)) {
					myCharacter.MoveTowards(Waypoints[currentWaypoint].transform.position, false);
				} else {
					myCharacter.ActionStop(false);
				}
			}
		}
	}
	
	int PickNextWaypoint() {
		if(routeType == WaypointRouteType.Once) {
			currentWaypoint++;
			if(currentWaypoint >= Waypoints.Length) {
				direction = 0;
				currentWaypoint = -1;
			}
		} else if (routeType == WaypointRouteType.Linear) {
			currentWaypoint += direction;
			if (currentWaypoint < 0) {
				direction = 1;
				currentWaypoint = 1;
			}
			if (currentWaypoint >= Waypoints.Length) {
				direction = -1;
				currentWaypoint = Waypoints.Length-2;
			}
		} else if (routeType == WaypointRouteType.Circle) {
			currentWaypoint++;
			if(currentWaypoint >= Waypoints.Length) {
				direction = 1;
				currentWaypoint = 0;
			}
		}
		return currentWaypoint;
	}
}
