using UnityEngine;

public class PlayerMap : MonoBehaviour
{
	// Fields.
	private const int size = 15;
	private const int NUM_MAP_SHEETS = 2;

	public Texture[] mapBackgroundTextures = new Texture[NUM_MAP_SHEETS];
	public string[] mapPointNames = new string [size];
	public string[] mapPointDestinationAreas = new string[size];
	public string[] mapPointDestinationWaypoints = new string[size];
	public Texture[] mapPointIcons = new Texture[size];
	public Vector2[] mapPointLocations = new Vector2[size];
	public int[] mapPointSheets = new int[size];

	private bool[] visiblePoints;
	private bool[] updatedFlag = new bool[NUM_MAP_SHEETS];
	private bool lastTripInterrupted = false;
	private string lastTripDestinationArea = string.Empty;
	private string lastTripDestinationWaypoint = string.Empty;
	private bool saveLastTripData = false;

	// Properties.
	public bool LastTripInterrupted
	{
		get { return this.lastTripInterrupted; }
		set { this.lastTripInterrupted = value; }
	}

	// Methods.
	public void Awake ()
	{
		// Initialize visibility settings for all points on the map
		this.visiblePoints = new bool [this.mapPointNames.Length];
		for (int i = 0; i < this.visiblePoints.Length; i++)
			this.visiblePoints[i] = false;
	}

	/// <summary>
	/// Enables / disables a contextual travel point on the map, revealing it / its destination to the player.
	/// </summary>
	/// <param name="name"> The name associated with a map point. </param>
	/// <param name="isVisible"> Whether the map point associated with the name should be shown or hidden. </param>
	/// <param name="showMessage"> Whether the visibility change is to be announced to the player. </param>
	public void ShowMapPoint (string name, bool isVisible, bool showMessage)
	{
		for (int i = 0; i < this.mapPointDestinationAreas.Length; i++)
		{
			if (this.mapPointDestinationAreas[i] == name)
			{
				if (isVisible && this.visiblePoints[i] == false)
				{
					this.updatedFlag[this.mapPointSheets[i]] = true;

					// Announce discovery.
					if (showMessage == true)
						Player.HUD.DisplayMessage("Map Updated: " + this.mapPointNames[i], HudMessageType.Important);
				}

				this.visiblePoints[i] = isVisible;
				break;
			}
		}
	}

	/// <summary>
	/// Returns whether the map point for a destination area is visible.
	/// </summary>
	/// <param name="name"> Name of the area to check for. </param>
	/// <returns> Whether the area has been mapped. </returns>
	public bool GetIsMapPointVisible (string name)
	{
		bool result = false;

		for (int i = 0; i < this.mapPointNames.Length; i++)
		{
			if (this.mapPointDestinationAreas[i] == name)
			{
				result = this.visiblePoints[i];
				break;
			}
		}

		return (result);
	}

	/// <summary>
	/// Returns the full name of an area, dungeon, or destination.
	/// </summary>
	/// <param name="name"> Name of the area to retrieve. </param>
	/// <returns> Full name of the area. </returns>
	public string GetMapDestinationName (string name)
	{
		string result = null;

		for (int i = 0; i < this.mapPointNames.Length; i++)
		{
			if (this.mapPointDestinationAreas[i] == name)
			{
				result = this.mapPointNames[i];
				break;
			}
		}

		return (result);
	}

	/// <summary>
	/// Returns whether the local area point of interest is mapped and visible for the player.
	/// </summary>
	/// <param name="i"> Index of the point to check. </param>
	/// <returns> Whether the point of interest is visible. </returns>
	public bool GetIsMapPointVisible (int i)
	{ return (this.visiblePoints[i]); }

	/// <summary>
	/// Loads a new level for a destination point on the map.
	/// </summary>
	/// <param name="i"> Index of the destination point. </param>
	public void Travel (int i)
	{
		string area = this.mapPointDestinationAreas[i];
		string wp = this.mapPointDestinationWaypoints[i];
		if (area != Application.loadedLevelName)
		{
			this.saveLastTripData = false;
			this.lastTripDestinationArea = this.mapPointDestinationAreas[i];
			this.lastTripDestinationWaypoint = this.mapPointDestinationWaypoints[i];

			this.lastTripInterrupted = GetTravelDestination (ref area, ref wp);

			Player.HUD.BlankScreen(true);
			Party.ApplyRest();

			Level.Load (area, wp, this.lastTripInterrupted);
		}
		else
		{
			Level.CurrentLevel.MusicStart();
			Level.CurrentLevel.AudioStart(0.5f);
		}
	}
	private bool GetTravelDestination (ref string area, ref string wp)
	{
		bool result = false;
		PlayerMapEvent dest = this.gameObject.GetComponent (typeof (PlayerMapEvent)) as PlayerMapEvent;
		if (dest != null)
			result = dest.EventMapTravel (ref area, ref wp);
		return (result);
	}
	public void ContinueLastTrip ()
	{
		this.lastTripInterrupted = false;
		Player.HUD.BlankScreen(true);
		Level.Load (this.lastTripDestinationArea, this.lastTripDestinationWaypoint, false);
	}

	/// <summary>
	/// Returns whether the visibility of a sheet has changed since the player last viewed the map.
	/// </summary>
	/// <param name="sheetNumber"> Index of the sheet (0 or 1). </param>
	/// <returns> Whether the visibility has changed. </returns>
	public bool GetSheetUpdated (int sheetNumber)
	{ return (this.updatedFlag[sheetNumber]); }

	/// <summary>
	/// Sets whether the visibility of a sheet has changed since the player last viewed the map.
	/// </summary>
	/// <param name="sheetNumber"> Index of the sheet (0 or 1). </param>
	/// <param name="isUpdated"> Whether the visibility has changed. </param>
	public void SetSheetUpdated (int sheetNumber, bool isUpdated)
	{ this.updatedFlag[sheetNumber] = isUpdated; }

	public void OnAreaEnter()
	{
		if (this.lastTripInterrupted == true)
		{ this.saveLastTripData = true; }
	}

	public void OnSaveData()
	{
		ByteStream bytes = new ByteStream();
		bytes.WriteBoolArray(this.visiblePoints);

		if (this.saveLastTripData == true)
		{
			bytes.WriteBool(this.lastTripInterrupted);
			bytes.WriteString(this.lastTripDestinationArea);
			bytes.WriteString(this.lastTripDestinationWaypoint);
		}
		else
		{
			bytes.WriteBool(false);
			bytes.WriteString(string.Empty);
			bytes.WriteString(string.Empty);
		}

		bytes.WriteInt(NUM_MAP_SHEETS);
		for (int i = 0; i < NUM_MAP_SHEETS; i++)
		{ bytes.WriteBool(this.updatedFlag[i]); }

		Game.SetObjectData("_WorldMap", bytes.ToArray());
	}

	public void OnLoadData()
	{
		int version = 0;
		byte[] data = null;

		if (Game.GetObjectData(null, "_WorldMap", out version, out data))
		{
			ByteStream bytes = new ByteStream(data);
			this.visiblePoints = bytes.ReadBoolArray();
			this.lastTripInterrupted = bytes.ReadBool();
			this.lastTripDestinationArea = bytes.ReadString();
			this.lastTripDestinationWaypoint = bytes.ReadString();

			int count = bytes.ReadInt();
			for (int i = 0; i < count; i++)
			{ this.updatedFlag[i] = bytes.ReadBool(); }
		}
	}

}
