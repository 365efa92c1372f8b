using System;
using UnityEngine;

/// <summary>
/// Window that displays the level's map to the player.
/// </summary>
public class AreaMapWindow : Window
{
    /// <summary>
    /// The background to show if the level doesn't have a map.
    /// </summary>
    public Texture missingMapBackground;

    /// <summary>
    /// The active area map to display.
    /// </summary>
    private AreaMap areaMap;

    public AreaMapWindow()
    {
    }

    /// <summary>
    /// Shows the window.
    /// </summary>
    public void Show()
    {
        areaMap = (AreaMap)UnityEngine.Object.FindObjectOfType(typeof(AreaMap));

        Open();
    }

    /// <summary>
    /// Activates the map so it refreshes it's display.
    /// </summary>
    protected override void Open()
    {
        // tell the map to enable itself
        if (areaMap)
            areaMap.SetActive(true);

        // common initialization
        base.Open();
    }

    /// <summary>
    /// Deactivates the map to save precious cpu cycles.
    /// </summary>
    protected override void Close()
    {
        // tell the map to disable itself
        if (areaMap)
            areaMap.SetActive(false);

        // common finalization
        base.Close();
    }

    #region Update & Rendering
    /// <summary>
    /// Paints the GUI object.
    /// </summary>
    protected override void OnGUI()
    {
        base.OnGUI();

        if (!areaMap)
        {
            // paint a special background
            GUI.DrawTexture(WindowStyle.FullScreen, missingMapBackground);

            GUIStyle textSkin = GUI.skin.GetStyle("Menu_box");
            GUI.Box(WindowStyle.CenterText(0.5f), "No Map", textSkin);
        }
        else
        {
            // paint the map
            areaMap.Paint();
        }

        // draw screen title
        string s = "Map";
        if (Level.CurrentLevel != null)
        {
            s = Level.CurrentLevel.DisplayName;
        }
        PaintTitleCenter(WindowStyle.CenterText(0), 325, s);

        // draw navigation bar
        PaintNavigationBar(WindowType.AreaMap);
    }
    #endregion
}
