/*
 * Spawns a marker object for a beacon type and parents it to this object's root, then animates it
 * by spinning it, scrolling a shiny texture and pulsing its scale, and hides it when the player
 * camera comes close. Awake creates the marker and decides whether it starts active, Start sets up
 * the pulse sizes, and Update runs the animation each frame. Initialize and Show let other code
 * switch the marker on or off later. When the type has no resource, myBeacon stays null and all
 * marker work is skipped.
 */
using UnityEngine;

public class Beacon : MonoBehaviour
{
	/// <summary>
	/// Degrees per second about the world Y axis, so one full turn takes 10 seconds.
	/// </summary>
	private const float rotationSpeed = 36.0f;

    public BeaconType beaconType = BeaconType.Quest;
    public bool showAtStart = true;

	public int priority = 1;
    public Vector3 beaconPosition = Vector3.zero;
    public int scale = 1;

	private Transform myBeacon;
    private Vector3 smallSize;
    private Vector3 largeSize;

    private int dir;
    /// <summary>
    /// Seconds since the pulse last changed direction; it also drives the texture offset, so the
    /// offset restarts whenever the pulse flips.
    /// </summary>
    private float i;
    private bool rotate = true;
	
	private void Awake()
	{
		GameResourceType resource = GetResourceType(beaconType);
		if (resource != GameResourceType.None)
		{
			GameObject g = Instantiate(Game.Instance.GetResource(resource), this.transform.position, Quaternion.identity) as GameObject;
			if (g != null)
			{
                g.name = "Beacon";
				// The marker is parented to the root, not to this object, so beaconPosition is a
				// position local to that root.
				g.transform.parent = this.transform.root;
                g.transform.localPosition = beaconPosition;
                g.transform.localRotation = Quaternion.Euler(-90.0f, 0.0f, 0.0f);
				g.layer = Constants.LAYER_BEACON;

                // The marker starts hidden unless the root carries a SceneObject in state 0 and
                // showAtStart is set.
                g.SetActive(IsBeaconActive());

                DoNotRender dnr = g.AddComponent(typeof(DoNotRender)) as DoNotRender;
                if (dnr != null)
                {
                    dnr.AddObserver(this);
                }

                myBeacon = g.transform;
			}
		}
	}

    private void Start()
    {
        // With scale 2, for example, the pulse runs between 1.6 and 1.8 on each axis.
        smallSize = new Vector3(0.8f, 0.8f, 0.8f) * scale;
        largeSize = new Vector3(0.9f, 0.9f, 0.9f) * scale;
        dir = 1;
        i = 0;
    }
	
	// Update is called once per frame
	private void Update()
	{
		if (rotate && myBeacon)
		{
            myBeacon.renderer.material.SetTextureOffset("_ShinyTex", new Vector2(i, i));

			float distance = Time.deltaTime * rotationSpeed;
			myBeacon.Rotate(0.0f, distance, 0.0f, Space.World);

            i += Time.deltaTime;

            // Lerp clamps i to 1, so each half of the pulse takes about one second; once the scale
            // reaches an end, the checks below flip dir and restart i at 0.
            if (dir > 0)
            {
                myBeacon.localScale = Vector3.Lerp(smallSize, largeSize, i);
            }
            else
            {
                myBeacon.localScale = Vector3.Lerp(largeSize, smallSize, i);
            }

            if (myBeacon.localScale.x >= largeSize.x)
            {
                dir = -1;
                i = 0;
            }

            if (myBeacon.localScale.x <= smallSize.x)
            {
                dir = 1;
                i = 0;
            }

		}

		if (Player.Camera1 != null && myBeacon)
		{
			float distance = Vector3.SqrMagnitude(this.transform.position - Player.Camera1.transform.position);
			// The test is on squared distance, measured from this object and not from the marker,
			// so the marker hides when the camera is within about 2.83 units (the square root of
			// 8).
			if (distance < 8.0f)
			{
				myBeacon.renderer.enabled = false;
			}
			else
			{
				myBeacon.renderer.enabled = true;
			}
		}
	}

    private void OnBecameInvisible()
    {
        rotate = false;
    }

    private void OnBecameVisible()
    {
        rotate = true;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawCube(this.transform.position + beaconPosition, new Vector3(0.1f, 0.2f, 0.1f));
    }

    public void Initialize()
    {
        // Unlike Awake, this ignores the SceneObject state and follows showAtStart alone;
        // disabling the component also stops Update.
        this.enabled = showAtStart;

        if (myBeacon != null)
        {
            myBeacon.gameObject.SetActive(showAtStart);
        }
    }

    public void Show(bool isVisible)
    {
        if (myBeacon != null)
        {
            myBeacon.gameObject.SetActive(isVisible);
        }
    }

	private GameResourceType GetResourceType(BeaconType type)
	{
        if (type == BeaconType.Door)
            return GameResourceType.BeaconDoor;

        if (type == BeaconType.Merchant)
            return GameResourceType.BeaconMerchant;

        if (type == BeaconType.Quest)
            return GameResourceType.BeaconQuest;

        if (type == BeaconType.Secret)
            return GameResourceType.BeaconSecret;

		// Any other type yields None, and Awake then creates no marker.
		return GameResourceType.None;
	}

    private bool IsBeaconActive()
    {
        SceneObject so = this.transform.root.GetComponent(typeof(SceneObject)) as SceneObject;
        if (so == null)
            return false;

        if (so.SceneState != 0)
            return false;

        if (!showAtStart)
            return false;

        return true;
    }
}
