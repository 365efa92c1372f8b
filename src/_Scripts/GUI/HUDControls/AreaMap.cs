using UnityEngine;
using System.Collections.Generic;

/*
 
 GUILayer:
 * Add this GUILayer to the 'AreaMap' camera.
 
 HUD (in _Resources/Windows/):
 * Set some references.
 
 AreaMapRegion (members to add regions to the map img):
 * Add this region to the 'Region_' gameobject in the map
 * New regions should inherit from this script.
 
 AreaMapPin (lets a player view a label when touching an icon on the map):
 * Duplicate a pin prefab and create a custom pin
 
 AreaMapFog (this area will block out areas that haven't been discovered on the map):
 * Duplicate the prefab to set up the fog object and then position it to cover the entire map.
 * Place this script on the actual map texture, because this is the only object that will cover the whole map
 
 AreaMapDefog (reveal new areas of the map):
 * Add this script to a trigger that will removed 'fog of war' from the map on collision
 
  EXTRAS:
 * AreaMapCamera (depending on setting up lighting, you might need this script to negate fog within the map):
 */

/// <summary>
/// A HUD element that displays a map of the world, camera based on an arbitrary 2D plane
/// </summary>
[RequireComponent(typeof(Camera))]
public class AreaMap : MonoBehaviour
{
	private const float CAMERA_ROTATION = 90.0f;
	private const float CAMERA_HEIGHT = 100.0f;
	private const float BOUNCE_SMOOTH_TIME = 0.1f;
	
	public Texture playerIcon; // The map player icon.
	public float scrollModifier; // The move thumb stick speed when navigating the map
	public float pinchModifier; // The zoom speed in and out of the map camera.
	public float minOrthographicValue = 10f; // Fully zoomed in.
	public float maxOrthographicValue = 50f; // Fully zoomed out.
	
	public float northBoundary; // the north boundary, in world units.
	public float eastBoundary; // the east boundary, in world units.
	public float southBoundary; // the south boundary, in world units.
	public float westBoundary; // the west boundary, in world units.
	public float boundaryBufferRange; // how far can the map scroll past the boundaries.
	
	private Boundary boundary;
	
	private float defaultOrthographicSize;

	private AreaMapPin[] areaMapPins;
	private AreaMapRegion[] areaMapRegions;
	private AreaMapFog areaMapFog;
	
	private int clickedMapPinIndex = -1;
	
	
	// Some screens let you access the map with state intact,
	// So we also need to keep track of those.
		// key = guid of pin, value = visibility
	private static Dictionary<string,bool> pinStateTable = new Dictionary<string,bool>();	
	public void Awake() 
	{
			// Get the cam objects here.	
		areaMapFog = FindObjectOfType(typeof(AreaMapFog)) as AreaMapFog;
		areaMapPins = FindObjectsOfType(typeof(AreaMapPin)) as AreaMapPin[];
		areaMapRegions = FindObjectsOfType(typeof(AreaMapRegion)) as AreaMapRegion[];
		
		enabled = false;
		
		InitCamera();
		
		// Reset players own defogger to full.
		AreaMapDefog areaMapDefog = Player.Character.GetComponent(typeof(AreaMapDefog)) as AreaMapDefog;
		if (areaMapDefog) areaMapDefog.Reset();
	}
	
	public void SetActive(bool active)
	{
		camera.enabled = active;
		enabled = active;
		
		ActivateMapFog(active);
		ActivateMapRegions(active);
		ActivateMapPins(active);
		
		if (active) AlignMap();
	}
	
	public void Paint()
	{
		PaintPlayerIcon();
		
		if (areaMapPins != null && areaMapPins.Length > 0)
		{
			for (int i = 0; i < areaMapPins.Length; i++)
			{
				areaMapPins[i].Paint();
			}		
		}
	}
	
	public void Update()
	{
		HandleTouch();
		HandleRealigningMap();

		if (areaMapPins != null && areaMapPins.Length > 0)
		{
			for (int i = 0; i < areaMapPins.Length; i++)
			{
				AreaMapPin mapPin = areaMapPins[i];
				mapPin.HandleTouch();

				if (mapPin.GetClicked() && mapPin.GetCanShowPin() && i != clickedMapPinIndex)
				{
					if (clickedMapPinIndex > -1)
					{
						areaMapPins[clickedMapPinIndex].SetClicked(false);
					}

					clickedMapPinIndex = i;
				}
			}
		}
	}
	
	public Rect GetAdjustedMapPinTextRect(Rect pinTextRect)
	{
		boundary = new Boundary(camera, eastBoundary, westBoundary, northBoundary, southBoundary);
		
		return GetAdjustedMapPinTextRect(pinTextRect, boundary.xMin, boundary.xMax, boundary.yMin, boundary.yMax);
	}
	
	public Rect GetAdjustedMapPinTextRect(Rect textRect, float xMin, float xMax, float yMin, float yMax)
	{
		float xPos = textRect.xMin;
		float yPos = textRect.yMin;
		
		if (textRect.xMin < xMin)
		{
			xPos = xMin;
		}
		
		if (textRect.xMin + textRect.width > xMax)
		{
			xPos = xMax - textRect.width;
		}
		
		return new Rect(xPos, yPos, textRect.width, textRect.height);
	}
	
	public bool IsPointVisible(Vector3 point)
	{
		if (areaMapFog != null)
		{
			return areaMapFog.IsPointVisible(point);
		}

		return true;
	}
	
	private void InitCamera()
	{
		camera.enabled = false;
		defaultOrthographicSize = maxOrthographicValue;
		camera.orthographicSize = defaultOrthographicSize;
		camera.transform.rotation = Quaternion.Euler(new Vector3(CAMERA_ROTATION, CAMERA_ROTATION, 0));
		camera.transform.position = new Vector3(camera.transform.position.x, CAMERA_HEIGHT, camera.transform.position.z);
	}
	
	private void ActivateMapPins(bool enable)
	{
		if (areaMapPins != null && areaMapPins.Length > 0)
		{
			for (int i = 0; i < areaMapPins.Length; i++)
			{
				AreaMapPin areaMapPin = areaMapPins[i];
				
				if (areaMapPin.guid != null && pinStateTable.ContainsKey(areaMapPin.guid))
				{
					// AreaMap will have some chars set to visible or not upon entering
					areaMapPin.visible = pinStateTable[areaMapPin.guid];
				}
				
				areaMapPin.Activate(this, enable);
			}			
		}
		
	}

	private void ActivateMapRegions(bool enable)
	{
		if (areaMapRegions != null && areaMapRegions.Length > 0)
		{
			
			for (int i = 0; i < areaMapRegions.Length; i++)
			{
				AreaMapRegion areaMapRegion = areaMapRegions[i];
				areaMapRegion.Activate(enable);
			}			
		}
	}
	
	private void ActivateMapFog(bool enable)
	{
		if (null != areaMapFog)
		{
			areaMapFog.Activate(enable);
		}
	}
	
	private void AlignMap()
	{
		camera.orthographicSize = defaultOrthographicSize; // need to reset back to default amount, currently only works when the zoom is at min fully zoomed in.
		
		// view highest point
		Vector3 playerPosition = Player.Object.transform.position;
		
		float horizontalOffset = playerPosition.x;
		float verticalOffset = playerPosition.z;
		
		camera.transform.position = new Vector3(horizontalOffset, camera.transform.position.y, verticalOffset);
		
		// Align to bounds
		Rect pixelRect = camera.pixelRect;
		boundary = new Boundary(camera, eastBoundary, westBoundary, northBoundary, southBoundary);
		
		if (!boundary.Within(pixelRect))
		{
			if (pixelRect.yMin <= boundary.yMin && pixelRect.yMax < boundary.yMax)
			{
				horizontalOffset = camera.ScreenToWorldPoint(new Vector3(0, (boundary.yMin + (camera.pixelHeight / 2)))).x;
			}
			else if (pixelRect.yMax >= boundary.yMax && pixelRect.yMin > boundary.yMin)
			{
				horizontalOffset	= camera.ScreenToWorldPoint(new Vector3(0, (boundary.yMax - (camera.pixelHeight / 2)))).x;
			}
			
			if (pixelRect.xMin <= boundary.xMin && pixelRect.xMax < boundary.xMax)
			{
				verticalOffset = camera.ScreenToWorldPoint(new Vector3((boundary.xMin + (camera.pixelWidth / 2)), 0)).z;
			}
			else if (pixelRect.xMax >= boundary.xMax && pixelRect.xMin > boundary.xMin)
			{
				verticalOffset = camera.ScreenToWorldPoint(new Vector3((boundary.xMax - (camera.pixelWidth / 2)), 0)).z;
			}
			
			camera.transform.position = new Vector3(horizontalOffset, camera.transform.position.y, verticalOffset);		
		}
	}
	
	private void HandleTouch()
	{
		HandleScroll();
		HandlePinch();
	}
	
	private void HandleScroll()
	{
		bool oneTouch = (Input.touchCount == 1);
		if (oneTouch)
		{
			// if there is movement
			if (Input.GetTouch(0).phase == TouchPhase.Moved) 
			{
				Vector2 delta = GetPositionDeltaWithinBoundary(Input.GetTouch(0).deltaPosition);
				camera.transform.Translate(-delta.x, -delta.y, 0);
			}
		}
	}

	private Vector2 GetPositionDeltaWithinBoundary(Vector2 inDelta)
	{
		Vector2 delta = inDelta;
		
		float deltaX = delta.x * scrollModifier;
		float deltaY = delta.y * scrollModifier;
		
		Rect pixelRect = camera.pixelRect;
		boundary = new Boundary(camera, eastBoundary, westBoundary, northBoundary, southBoundary);		

		deltaX = GetAxisDeltaWithinBoundary(deltaX, pixelRect.xMin, pixelRect.xMax, boundary.xMin, boundary.xMax);
		deltaY = GetAxisDeltaWithinBoundary(deltaY, pixelRect.yMin, pixelRect.yMax, boundary.yMin, boundary.yMax);
		
		return new Vector2(deltaX, deltaY);
	}
	
	private float GetAxisDeltaWithinBoundary(float axisDelta, float recMin, float recMax, float boundaryMinPixels, float boundaryMaxPixels)
	{
		float pixelAxisMinMovedPixels = recMin - Mathf.Abs(axisDelta);
		float pixelAxisMaxMovedPixels = recMax + Mathf.Abs(axisDelta);
		
		if ((pixelAxisMinMovedPixels <= (boundaryMinPixels - boundaryBufferRange) && axisDelta > 0) || 
			(pixelAxisMaxMovedPixels >= (boundaryMaxPixels + boundaryBufferRange) && axisDelta < 0))
		{
			axisDelta = 0;
		}

		return axisDelta;
	}
	
	private void HandlePinch()
	{
		bool twoTouches = (Input.touchCount == 2);		
		if (twoTouches)
	    {
	        Touch touchZero = Input.GetTouch(0);
	        Touch touchOne = Input.GetTouch(1);

	        // Movement refs
	        if (touchZero.phase == TouchPhase.Moved && touchOne.phase == TouchPhase.Moved) 
			{
	            Vector2 touchZeroPos = touchZero.position;
	            Vector2 touchOnePos = touchOne.position;

	            // determine distance delta between touches now and last frame
	            Vector2 touchDist = touchZeroPos - touchOnePos;
	            Vector2 touchDistPrevious = (touchZeroPos - touchZero.deltaPosition) - (touchOnePos - touchOne.deltaPosition);
	
	            float pinchDelta = (touchDist.magnitude - touchDistPrevious.magnitude) * pinchModifier;

	            // manipulate camera orthographicsize
	            camera.orthographicSize = Mathf.Clamp(camera.orthographicSize - pinchDelta, minOrthographicValue, maxOrthographicValue);
			}
	    }
	}
	
	private void HandleRealigningMap()
	{
		if (IsMapBeingScrolled())
		{
			return;
		}
		
		Rect pixelRect = camera.pixelRect;
		boundary = new Boundary(camera, eastBoundary, westBoundary, northBoundary, southBoundary);		
	
		if (!boundary.Within(pixelRect))
		{
			Vector3 currentCamPosition = camera.transform.position;

			float horizontalOffset = GetRealignAxisScreenPoint(pixelRect.xMin, pixelRect.xMax, boundary.xMin, boundary.xMax, camera.WorldToScreenPoint(currentCamPosition).x, camera.pixelWidth);
			float verticalOffset =  GetRealignAxisScreenPoint(pixelRect.yMin, pixelRect.yMax, boundary.yMin, boundary.yMax, camera.WorldToScreenPoint(currentCamPosition).y, camera.pixelHeight);
			
			float cameraWorldTargetZ = camera.ScreenToWorldPoint(new Vector3(horizontalOffset, 0)).z;
	 		float cameraWorldTargetX = camera.ScreenToWorldPoint(new Vector3(0, verticalOffset)).x;
			
			Vector3 targetPosition = new Vector3(cameraWorldTargetX, currentCamPosition.y, cameraWorldTargetZ);
			Vector3 targetPositionSpeed = Vector3.zero;
			
			camera.transform.position = Vector3.SmoothDamp(currentCamPosition, targetPosition, ref targetPositionSpeed, BOUNCE_SMOOTH_TIME);					
		}
	}

	private bool IsMapBeingScrolled()
	{
		return (Input.touchCount == 1 && (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Stationary));
	}
	
	private float GetRealignAxisScreenPoint(float recMin, float recMax, float boundaryMin, float boundaryMax, float currentAxis, float pixelLength)
	{
		float axisScreenPoint;
		if (recMax > boundaryMax && recMin > boundaryMin)				
		{
			axisScreenPoint = boundaryMax - (pixelLength / 2);
		}
		else if (recMin < boundaryMin && recMax < boundaryMax)
		{
			axisScreenPoint = boundaryMin + (pixelLength / 2);
		}
		else
		{
			axisScreenPoint = currentAxis;
		}
		
		return axisScreenPoint;
	}

	private void PaintPlayerIcon()
	{
		Vector3 playerPos = Player.Object.transform.position;
		
		Vector2 playerPosition = camera.WorldToScreenPoint(playerPos);
		float playerRotation = Player.Object.transform.rotation.eulerAngles.y;
		
		float width	= WindowStyle.GetIconSize(42);
		float height = width;

		Vector2 pivot = new Vector2(playerPosition.x, Screen.height - playerPosition.y);
		Matrix4x4 backupMatrix = GUI.matrix;
		GUIUtility.RotateAroundPivot(playerRotation, pivot);
		
		float posX = playerPosition.x - (width / 2);
		float posY = Screen.height - playerPosition.y - (height / 2);
		
		GUI.DrawTexture(new Rect(posX,	posY, width, height), playerIcon);
		
		GUI.matrix = backupMatrix;
	}
		
	public static void SetPinVisible(string name, bool visible)
	{
		pinStateTable[name] = visible;
	}
	
	// Serialize the static pinStateTable when saving / loading
	// And attach it to the AreaMap object under this scene
    public static void OnLoadData()
    {
		// Reset the table
		Clear();
		
        int dataSize;
        byte[] data;
        if (Game.GetObjectData(null,"_AreaMap", out dataSize, out data))
        {
			// Deserialize Data
			ByteStream temp = new ByteStream(data);
			
			// Num entries
			int numPins = temp.ReadInt();
			
			for (int i = 0; i < numPins; i++)
			{
				// guid
				string guid = temp.ReadString();
				
				// visibility
				bool isVisible = temp.ReadBool();
				
				// reinsert into table
				pinStateTable[guid] = isVisible;
			}
        }
	}
	
	
	// save the pinstatetable
    public static void OnSaveData()
    {
		// Add pinStateTable to object 
		ByteStream temp = new ByteStream();
		
		// Write number of pins
		temp.WriteInt(pinStateTable.Count);
		
		foreach (string key in pinStateTable.Keys)
		{
			// Write guid
			temp.WriteString(key);
			
			// Write visibility
			temp.WriteBool(pinStateTable[key]);
			
		}
	
		Game.SetObjectData("_AreaMap", temp.ToArray());
		
	}
	
	public static void Clear()
	{
		pinStateTable.Clear();
	}
	
    protected void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
		
		Vector3 southWest = new Vector3(southBoundary, 0, westBoundary);
		Vector3 southEast = new Vector3(southBoundary, 0, eastBoundary);
		Vector3 northWest = new Vector3(northBoundary, 0, westBoundary);
		Vector3 northEast = new Vector3(northBoundary, 0, eastBoundary);
		
		Gizmos.DrawLine(southWest, southEast);
		Gizmos.DrawLine(southEast, northEast);
		Gizmos.DrawLine(northEast, northWest);
		Gizmos.DrawLine(northWest, southWest);
	}
	
	public class Boundary
	{
		public float xMin; // west
		public float xMax; // east
		
		public float yMin; // south
		public float yMax; // north
		
		public Boundary(Camera camera, float east, float west, float north, float south)
		{
			xMax = camera.WorldToScreenPoint(new Vector3(0, 0, east)).x;
			xMin = camera.WorldToScreenPoint(new Vector3(0, 0, west)).x;
			
			yMax = camera.WorldToScreenPoint(new Vector3(north, 0, 0)).y;
			yMin = camera.WorldToScreenPoint(new Vector3(south, 0, 0)).y;
		}
		
		public override string ToString()
		{
			return "xMin: " + xMin + " xMax: " + xMax + " yMin: " + yMin + " yMax: " + yMax;													       
		}
		
		public bool Within(Rect pixelRect)
		{
			if ((pixelRect.xMax > xMax && pixelRect.xMin > xMin)
				|| (pixelRect.xMin < xMin && pixelRect.xMax < xMax)
				|| (pixelRect.yMax > yMax && pixelRect.yMin > yMin)
				|| (pixelRect.yMin < yMin && pixelRect.yMax < yMax))
			{
				return false;
			}
			else
			{
				return true;
			}
		}
   	}
}
