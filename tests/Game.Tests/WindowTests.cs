/*
 * Tests the behaviour shared by windows: handing over between windows through PlayerGUI, a modal
 * window keeping taps from the others, and the maths of list scrolling. ListWindow subclasses
 * Window and exposes its protected helpers, so a test can set up a list, read its scroll limits
 * and see where a tap lands. Each test resets the engine and then steps frames by hand with
 * EngineHost.Frame.
 */
using UnityEngine;
using Xunit;

public class WindowTests
{
    // Opens the scroll helpers to the test, as a list window of the game uses them.
    public class ListWindow : Window
    {
        public Vector2 Tapped { get { return GetTouchLocation(); } }
        public bool Flicking { get { return IsFlickInProgress(); } }

        /// <summary>
        /// Returns the height, scrollMinimum and scrollMaximum, so that CalculateListHeight and
        /// SetScrollLimits are checked together. Starting at scrollMinimum puts the first row at
        /// the top.
        /// </summary>
        public int[] SetUpList(int rows, int rowHeight, int windowHeight)
        {
            int height = CalculateListHeight(rowHeight, windowHeight, rows);
            SetScrollLimits(height, rowHeight, windowHeight);
            scrollPosition.y = scrollMinimum;
            return new int[] { height, scrollMinimum, scrollMaximum };
        }

        private void Update()
        {
            // Each frame the list at 100,100 is handed the limits SetUpList computed, maximum
            // before minimum, so SetUpList must run before the first Update.
            ProcessFlickEvents(100, 100, 400, 400, scrollMaximum, scrollMinimum, 50);
        }

        public void Show()
        {
            Open();
        }
    }

    private static GameObject MakePlayer()
    {
        // The windows are added to this PlayerGUI object, through which the navigation tabs switch
        // from one window to another.
        GameObject player = new GameObject("Player");
        player.AddComponent(typeof(PlayerGUI));
        return player;
    }

    [Fact]
    public void NavigationTabOpensItsWindowThroughPlayerGUI()
    {
        TestEngine.Reset();
        GameObject player = MakePlayer();
        AreaMapWindow map = (AreaMapWindow)player.AddComponent(typeof(AreaMapWindow));
        OptionsWindow options = (OptionsWindow)player.AddComponent(typeof(OptionsWindow));

        map.Show();
        EngineHost.Frame();
        Assert.Contains("No Map", EngineHost.PrintScreen());
        // After the Options tap, two frames run before the check: by then the map is disabled and
        // the options window is active.
        Assert.True(EngineHost.TapButton("Options"));
        EngineHost.Frame();
        EngineHost.Frame();

        Assert.False(map.enabled);
        Assert.True(options.Active);
        Assert.Contains("Save Game", EngineHost.PrintScreen());
        Assert.DoesNotContain("No Map", EngineHost.PrintScreen());
    }

    [Fact]
    public void ModalWindowMakesTheOthersIgnoreTaps()
    {
        TestEngine.Reset();
        GameObject player = MakePlayer();
        AreaMapWindow map = (AreaMapWindow)player.AddComponent(typeof(AreaMapWindow));
        OptionsWindow options = (OptionsWindow)player.AddComponent(typeof(OptionsWindow));
        map.Show();
        options.Show();
        // Modal is set after Show. While it is set the map is not Active, and the Close tap leaves
        // the map enabled.
        options.Modal = true;
        EngineHost.Frame();

        Assert.False(map.Active);
        EngineHost.TapButton("Close");
        EngineHost.Frame();
        Assert.True(map.enabled);

        // With modal off, the same Close tap ends with the map disabled.
        options.Modal = false;
        EngineHost.TapButton("Close");
        EngineHost.Frame();
        Assert.False(map.enabled);
    }

    [Fact]
    public void LongListsScrollBetweenTheirFirstAndLastRows()
    {
        TestEngine.Reset();
        ListWindow window = (ListWindow)new GameObject("List").AddComponent(typeof(ListWindow));

        // Three 50-high rows fit in 400, so the list is 150 high and both limits are 0. Ten rows
        // give 10 × 50 plus one row above and one below, which is 600; the top stops at 50 and at
        // 600 − 400 − 50 = 150.
        Assert.Equal(new int[] { 150, 0, 0 }, window.SetUpList(3, 50, 400));
        // ten rows get a blank row above and below; the list scrolls from the first row to the last
        Assert.Equal(new int[] { 600, 50, 150 }, window.SetUpList(10, 50, 400));
    }

    [Fact]
    public void TapInAListCountsInListCoordinatesOnceTheFingerLifts()
    {
        TestEngine.Reset();
        ListWindow window = (ListWindow)new GameObject("List").AddComponent(typeof(ListWindow));
        window.SetUpList(10, 50, 400);
        window.Show();
        EngineHost.Frame();

        // The tap starts a flick in the first frame and is settled in the next one; only then does
        // Tapped hold its list position.
        EngineHost.Tap(150, 130);
        EngineHost.Frame();
        Assert.True(window.Flicking);
        EngineHost.Frame();
        Assert.False(window.Flicking);
        // 50 right of the list's left, 30 below its top, scrolled down to the first row (50)
        Assert.Equal(new Vector2(50, 80), window.Tapped);
    }
}
