using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// The maps: the world map (PlayerMap, MapWindow) travelling through the loading screen, with the journey encounters
/// of WorldMapEvents, and the area map (AreaMapWindow, AreaMap) with its fog and pins.
/// </summary>
public class MapTests
{
    // A new game in an area of the city; the other area's scene (when given) holds what the test adds
    static void StartIn(string area, string other, System.Action content)
    {
        StartScene(other, content);
        Player.Character.Create(GenderType.Male);
        Enter(area);
    }

    // An area map: fog over the ground around the party's waypoint, a pin near it, one far off and one hidden
    static void MapWithFogAndPins()
    {
        GameObject fog = Scenes.Object("Fog", null, typeof(MeshFilter), typeof(BoxCollider), typeof(AreaMapFog));
        // The fog's object is on the map-fog layer, 90 units below the ground and 40 units square.
        fog.layer = Constants.LAYER_MAPFOG;
        fog.transform.position = new Vector3(0f, -90f, 0f);
        ((BoxCollider)fog.GetComponent(typeof(BoxCollider))).size = new Vector3(40f, 0.1f, 40f);
        List<Vector3> grid = new List<Vector3>();
        // 41 × 41 points one unit apart from -20 to 20, matching the map boundaries set below.
        for (int x = -20; x <= 20; x++)
        {
            for (int z = -20; z <= 20; z++)
            {
                grid.Add(new Vector3(x, 0f, z));
            }
        }
        ((MeshFilter)fog.GetComponent(typeof(MeshFilter))).mesh.vertices = grid.ToArray();
        Pin("PIN_WELL", new Vector3(0f, 0f, 1f), true);
        // About 14 units out from the origin (10 along x and 10 along z), which is still fogged.
        Pin("PIN_TOWER", new Vector3(10f, 0f, 10f), true);
        // The cellar pin is about one unit from the origin, like the well, but starts hidden.
        Pin("PIN_CELLAR", new Vector3(1f, 0f, 0f), false);
        GameObject map = Scenes.Object("Area Map", null, typeof(Camera), typeof(AreaMap));
        map.camera.orthographic = true;
        AreaMap areaMap = (AreaMap)map.GetComponent(typeof(AreaMap));
        areaMap.northBoundary = areaMap.eastBoundary = 20f;
        areaMap.southBoundary = areaMap.westBoundary = -20f;
        Scenes.Fill(fog);
        Scenes.Fill(map);
    }

    static void Pin(string guid, Vector3 position, bool visible)
    {
        GameObject go = Scenes.Object(guid, null, typeof(AreaMapPin));
        go.transform.position = position;
        AreaMapPin pin = (AreaMapPin)go.GetComponent(typeof(AreaMapPin));
        pin.guid = guid;
        pin.text = guid;
        pin.visible = visible;
        Scenes.Fill(go);
    }

    static int Count(string text, string part)
    {
        // Splitting on the part gives one more piece than it has matches: "a<x>b<x>" splits in 3,
        // so 2.
        return text.Split(part).Length - 1;
    }

    [Fact]
    public void WorldMapListsTheDiscoveredPlacesAndTravelsToOneThroughTheLoadingScreen()
    {
        StartIn("AR1200", null, null);
        Player.Map.ShowMapPoint("AR1100", true, true);
        Player.Map.ShowMapPoint("AR1900", true, true);
        EngineHost.Run(0.5f);
        Assert.Contains("Map Updated: The Oblong", EngineHost.PrintScreen());

        Player.GUI.ShowMapWindow(0, false);
        EngineHost.Run(0.2f);
        Assert.Contains("World Map\n<mapPointIcons0>\n[1: The Oblong]\n[2: Other Map]\n[3: Close]", EngineHost.PrintScreen());
        // The button switches between the two maps: a second tap brings back the first.
        Tap("Other Map");
        Assert.Contains("[1: Oasis of Long Knives]", EngineHost.PrintScreen());
        Tap("Other Map");
        Assert.True(EngineHost.TapButton("The Oblong"));
        // A frame shows the loading scene, then the 3 s run reaches the chosen area.
        EngineHost.Frame();
        Assert.Equal("loading", Application.loadedLevelName);
        EngineHost.Run(3f);
        Assert.Equal("AR1100", Application.loadedLevelName);
        // The party arrives at the area's from-map waypoint.
        Assert.Equal(GameObject.Find("/WP_1100_FROM_MAP").transform.position, Player.Character.transform.position);
        Assert.Contains("<Joystick>", EngineHost.PrintScreen());
    }

    [Fact]
    public void JourneyToTheDocksIsInterruptedOnceByTheFistsAndCanBeContinued()
    {
        StartIn("AR1100", null, null);
        Player.Map.ShowMapPoint("AR1400", true, false);
        Player.GUI.ShowMapWindow(0, false);
        EngineHost.Run(0.2f);
        Tap("Any Good Ship");
        Assert.Contains("Your journey is interrupted!", EngineHost.PrintScreen());
        EngineHost.Run(6f);
        Assert.Equal("AR2800", Application.loadedLevelName);
        // The flag holds 2 for the Fists once the encounter has played.
        Assert.Equal(2, PlotTable.GetPlotFlag("WORLDMAP_ENCOUNTERS", "Fists"));
        Assert.NotNull(GameObject.Find("/Fist 1"));   // the encounter's cutscene set its people out

        EngineHost.Run(10f);
        Player.GUI.ShowMapWindow(0, false);
        EngineHost.Run(0.2f);
        Tap("Continue Journey");
        EngineHost.Run(3f);
        Assert.Equal("AR1400", Application.loadedLevelName);
        // Arriving clears the interrupted trip.
        Assert.False(Player.Map.LastTripInterrupted);

        // the Fists wait only once
        string area = "AR1400", waypoint = "WP_1400_FROM_MAP";
        Assert.False(((PlayerMapEvent)Player.Object.GetComponent(typeof(PlayerMapEvent))).EventMapTravel(ref area, ref waypoint));
        // With no encounter the destination passed by ref is left as it was.
        Assert.Equal("AR1400", area);
    }

    [Fact]
    public void JourneyEncountersFollowThePlot()
    {
        StartIn("AR1100", null, null);
        WorldMapEvents events = (WorldMapEvents)Player.Object.GetComponent(typeof(WorldMapEvents));
        string area = "AR1600", waypoint = "WP_1600_FROM_MAP";
        PlotTable.SetPlotFlag("MQ102_UNIFORMS", "Bounty", 1);
        Assert.False(events.EventMapTravel(ref area, ref waypoint));   // not before the end of chapter 1

        PlotTable.SetPlotFlag("MQ000_CHAPTER1", "End", 1);
        // With the chapter over and the bounty flag set, the bounty hunters redirect the journey
        // to AR2800.
        Assert.True(events.EventMapTravel(ref area, ref waypoint));
        Assert.Equal("AR2800", area);
        Assert.Equal(1, PlotTable.GetPlotFlag("WORLDMAP_ENCOUNTERS", "BountyHunters"));

        // both sinkholes destroyed: any journey leads to Neyam, until its area has been entered
        PlotTable.SetPlotFlag("MQ203_HiveSinkhole", "Destroyed", 1);
        PlotTable.SetPlotFlag("MQ204_SwampSinkhole", "Destroyed", 1);
        area = "AR1200";
        Assert.True(events.EventMapTravel(ref area, ref waypoint));
        Assert.Equal("AR2300", area);
        Assert.Equal("WP_2300_FROM_MAP", waypoint);
        area = "AR1100";
        Assert.False(events.EventMapTravel(ref area, ref waypoint));   // a journey to where the party stands
    }

    [Fact]
    public void AreaMapShowsThePlayerAndThePinsOutOfTheFogUnderTheLevelsName()
    {
        StartIn("AR1100", "AR1200", MapWithFogAndPins);
        Player.Map.Travel(1);
        EngineHost.Run(3f);
        EngineHost.Tap(71.7f, 76.8f);   // the portrait, then the navigation bar's map
        EngineHost.Run(0.2f);
        Tap("Map");
        string map = EngineHost.PrintScreen();
        Assert.Contains("<playerIcon>\n<mapPinTexture>\nCutthroat Alley\n", map);
        Assert.Equal(1, Count(map, "<mapPinTexture>"));   // the far pin is under the fog, the cellar's not yet shown

        // a conversation shows the cellar's pin
        AreaMap.SetPinVisible("PIN_CELLAR", true);
        Tap("Close");
        // Reopened so the window shows the pin made visible since it was last drawn.
        Player.GUI.ShowWindow(WindowType.AreaMap);
        EngineHost.Run(0.2f);
        Assert.Equal(2, Count(EngineHost.PrintScreen(), "<mapPinTexture>"));
    }
}
