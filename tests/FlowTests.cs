/*
 * Drives the menu and play scenes through the stub engine: it steps frames, waits, holds keys,
 * sets and lifts touches, and clicks named objects, then checks preferences, visibility and time
 * scale. The tests cover first-launch defaults, the sound and music toggles, the real-time loading
 * bar, the tutorial paths, the swipe gate that opens on S, and the joystick and touchpads. Helpers
 * read the gate's instruction text to find which swipe it wants. Most tests start from a scene
 * load or from StartPlay and only use what that frame sequence produced.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlowTests : GameTest
{
    /// <summary>
    /// The first child of a button's object is the marker the tests expect to see while that
    /// setting is off.
    /// </summary>
    private static GameObject Off(string button)
    {
        return Find(button).transform.GetChild(0).gameObject;
    }

    [Fact]
    public void MenuWritesDefaultsOnFirstLaunchOnly()
    {
        // Registering the same file again simulates a second launch, so the checks after it show
        // that the stored values came back instead of the defaults being written again.
        string prefs = Path.GetTempFileName();
        Scenes.Register(prefs);
        Engine.LoadScene(Menu);
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(1, PlayerPrefs.GetInt("First"));
        Assert.Equal(1, PlayerPrefs.GetInt("Boyo"));
        Assert.Equal("Boyo", PlayerPrefs.GetString("Unit"));
        Engine.Step(0.02f);
        Assert.True(Click("Music"));
        Assert.True(Click("Sound"));
        // This is written straight to the preferences, so the second launch must keep a unit it
        // did not choose itself.
        PlayerPrefs.SetString("Unit", "Pamuk");

        Scenes.Register(prefs);
        Engine.LoadScene(Menu);
        Engine.Wait(0.1f);
        File.Delete(prefs);

        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal("Pamuk", PlayerPrefs.GetString("Unit"));
        // After the relaunch, the off markers must show from the stored zeros alone, without any
        // click in that launch.
        Assert.True(Off("Music").activeSelf);
        Assert.True(Off("Sound").activeSelf);
    }

    [Fact]
    public void MenuTogglesSoundAndMusic()
    {
        Engine.LoadScene(Menu);
        Engine.Wait(0.1f);
        AudioSource music = Find("MusicSource").GetComponent<AudioSource>();
        Assert.False(Off("Sound").activeSelf);
        Assert.True(music.isPlaying);

        Assert.True(Click("Sound"));
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.True(Off("Sound").activeSelf);
        Assert.True(Click("Music"));
        Engine.Wait(0.1f);

        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.True(Off("Music").activeSelf);
        Assert.False(music.isPlaying);

        Assert.True(Click("Sound"));
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.False(Off("Sound").activeSelf);
    }

    [Fact]
    public void LoadingBarFillsInRealTimeThenOpensPlay()
    {
        Engine.LoadScene(Menu);
        Engine.Step(0.02f);
        // Real time is used because Play sets timeScale to 0, and scaled time would then stop.
        float start = Time.realtimeSinceStartup;

        Assert.True(Click("Play"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find("LoadingCanvas").transform.GetChild(0).gameObject.activeSelf);
        Image fill = Get<Image>("Fill");
        Engine.Wait(1);
        // A half-full bar after one second means the bar fills over two seconds.
        Assert.Equal(0.5f, fill.fillAmount, 2);
        Assert.Equal(0, Time.timeScale);

        // The three-second limit ends the loop even if Play never loads. The result is then caught
        // by the asserts below.
        while (Application.loadedLevelName == "Menu" && Time.realtimeSinceStartup < start + 3)
        {
            Engine.Step(0.02f);
        }

        Assert.Equal("Play", Application.loadedLevelName);
        // The precision argument rounds to one decimal, so 2.04 passes and 2.06 fails.
        Assert.Equal(2, Time.realtimeSinceStartup - start, 1);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void FirstRunTutorialLeadsIntoTheGame()
    {
        Engine.LoadScene(Menu);
        // Loading Play straight after Menu on a fresh run should show the FirstRun screen with the
        // game paused.
        Engine.LoadScene(Play);
        Engine.Step(0.02f);
        Assert.True(Find("FirstRun").activeSelf);
        Assert.False(Find("Panel1").activeSelf);
        Assert.Equal(0, Time.timeScale);

        // The first button only moves to the controls panel. The game stays paused until "Tutorial
        // Done" is clicked.
        Assert.True(Click("Tutorial Ok"));
        Assert.False(Find("FirstRun").activeSelf);
        Assert.True(Find("Panel1").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));

        Assert.True(Click("Tutorial Done"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(Find("Panel1").activeSelf);
        Assert.True(Find("Ground").activeSelf);
        Assert.True(Find("CNControlCamera").activeSelf);
        Assert.True(Get<Camera>("CNControlCamera").enabled);
        Assert.False(Find("FakeBackground").activeSelf);
    }

    [Fact]
    public void InfoOpensPlayAtTheControlsPanel()
    {
        Engine.LoadScene(Menu);
        Engine.Step(0.02f);
        // Clicking Info before Play makes Play open at Panel1 and skip the FirstRun screen.
        Assert.True(Click("Info"));
        Engine.LoadScene(Play);
        Engine.Step(0.02f);

        Assert.False(Find("FirstRun").activeSelf);
        Assert.True(Find("Panel1").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Click("Tutorial Done"));
        Assert.True(Find("Ground").activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    private static parentConfirmation Gate
    {
        get { return Get<parentConfirmation>("Gate"); }
    }

    /// <summary>
    /// Maps the instruction by whole words with spaces around them: " sağa " gives (1,0), " sola "
    /// gives (-1,0) and " yukarı " gives (0,1). Any other text counts as down.
    /// </summary>
    private static Vector2 AskedDirection()
    {
        string text = Get<Text>("Instruction").text;
        return text.Contains(" sağa ") ? new Vector2(1, 0) : text.Contains(" sola ") ? new Vector2(-1, 0) : text.Contains(" yukarı ") ? new Vector2(0, 1) : new Vector2(0, -1);
    }

    /// <summary>
    /// Only two or three fingers are expected: " iki " means 2 and anything else means 3.
    /// </summary>
    private static int AskedFingers()
    {
        return Get<Text>("Instruction").text.Contains(" iki ") ? 2 : 3;
    }

    /// <summary>
    /// The key is held for exactly one stepped frame, so GetKeyDown sees it once and the release
    /// comes after that frame.
    /// </summary>
    private static void Press(KeyCode key)
    {
        Engine.HoldKey(key);
        Engine.Step(0.02f);
        Engine.ReleaseKey(key);
    }

    /// <summary>
    /// The 1.5 seconds give the fade-out time to finish. The gate and its Exit must then stop
    /// catching input as well as become invisible.
    /// </summary>
    private static void AssertClosed()
    {
        Engine.Wait(1.5f);
        Assert.Equal(0, Get<Image>("Gate").color.a);
        Assert.Equal(0, Get<Text>("Instruction").color.a);
        Assert.False(Get<Image>("Gate").raycastTarget);
        Assert.False(Get<Image>("Exit").raycastTarget);
    }

    [Fact]
    public void GateOpensOnSAndPassesTheAskedSwipe()
    {
        StartPlay();
        Press(KeyCode.S);
        Assert.StartsWith("Bu özelliğe erişebilmek için ", Get<Text>("Instruction").text);
        // Two reads 0.2 seconds apart check that the gate is still fading in and that its alpha
        // keeps rising.
        Engine.Wait(0.2f);
        float alpha = Get<Image>("Gate").color.a;
        Assert.InRange(alpha, 0.1f, 0.99f);
        Engine.Wait(0.2f);
        Assert.True(Get<Image>("Gate").color.a > alpha);

        int fingers = AskedFingers();
        Vector2 direction = AskedDirection();
        // Fingers start 60 px apart, for example (500,300) and (560,300), and after a frame each
        // moves 80 px along the asked direction.
        for (int i = 0; i < fingers; i++)
        {
            Engine.SetTouch(i, new Vector2(500 + 60 * i, 300));
        }
        Engine.Step(0.02f);
        // Touching down alone must not open the gate. Only the frame with the move should open it.
        Assert.True(Get<Image>("Gate").raycastTarget);
        for (int i = 0; i < fingers; i++)
        {
            Engine.SetTouch(i, new Vector2(500 + 60 * i, 300) + direction * 80);
        }
        Engine.Step(0.02f);
        Assert.False(Get<Image>("Gate").raycastTarget);
        for (int i = 0; i < fingers; i++)
        {
            Engine.LiftTouch(i);
        }
        AssertClosed();
    }

    [Theory]
    [InlineData(-1)]
    [InlineData(1)]
    public void GateIgnoresSwipesWithAnotherFingerCount(int extra)
    {
        StartPlay();
        Press(KeyCode.S);
        // Using one finger fewer or one more than asked must leave the gate up. For a two-finger
        // request this means one or three fingers.
        int fingers = AskedFingers() + extra;
        Vector2 direction = AskedDirection();
        for (int i = 0; i < fingers; i++)
        {
            Engine.SetTouch(i, new Vector2(500 + 60 * i, 300));
        }
        Engine.Step(0.02f);
        for (int i = 0; i < fingers; i++)
        {
            Engine.SetTouch(i, new Vector2(500 + 60 * i, 300) + direction * 80);
        }
        // Half a second lets the fade-in carry on. The gate must still block input and be mostly
        // opaque.
        Engine.Wait(0.5f);
        Assert.True(Get<Image>("Gate").raycastTarget);
        Assert.True(Get<Image>("Gate").color.a > 0.5f);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void GateClosesOnWOrExit(bool byKey)
    {
        StartPlay();
        Press(KeyCode.S);
        Engine.Wait(0.5f);
        if (byKey)
        {
            Press(KeyCode.W);
        }
        else
        {
            Assert.True(Click("Exit"));
        }
        AssertClosed();
    }

    /// <summary>
    /// Each case gives a move and the direction it should count as, where (0,0) means no swipe. The
    /// larger axis decides, so (30,50) is up. A move of 10, whether (10,0) or (-6,8), counts as no
    /// swipe, while (11,0) counts as right.
    /// </summary>
    [Theory]
    [InlineData(50, 0, 1, 0)]
    [InlineData(-50, 0, -1, 0)]
    [InlineData(0, 50, 0, 1)]
    [InlineData(0, -50, 0, -1)]
    [InlineData(30, 50, 0, 1)]
    [InlineData(50, -30, 1, 0)]
    [InlineData(-50, 30, -1, 0)]
    [InlineData(30, -50, 0, -1)]
    [InlineData(11, 0, 1, 0)]
    [InlineData(10, 0, 0, 0)]
    [InlineData(0, -10, 0, 0)]
    [InlineData(-6, 8, 0, 0)]
    public void GateClassifiesSwipes(float dx, float dy, float expectedX, float expectedY)
    {
        StartPlay();
        Vector2 first = new Vector2(500, 300);
        Vector2[] directions = { new Vector2(1, 0), new Vector2(-1, 0), new Vector2(0, 1), new Vector2(0, -1) };
        foreach (Vector2 asked in directions)
        {
            // Calls init at least once and then up to 100 times until the instruction asks for the
            // wanted direction. The assert below fails if that never happens.
            for (int n = 0; n < 100 && (n == 0 || AskedDirection() != asked); n++)
            {
                Gate.init();
            }
            Assert.Equal(asked, AskedDirection());
            for (int i = 0; i < AskedFingers(); i++)
            {
                // Calls Swipe directly for each finger index, without going through touches, so
                // only the classification is tested.
                Gate.Swipe(first, first + new Vector2(dx, dy), i);
            }
            Engine.Step(0.02f);
            // The gate should open only when the classified direction equals the asked one. So a
            // case with expected (0,0) keeps it up for all four directions.
            Assert.Equal(asked == new Vector2(expectedX, expectedY), !Get<Image>("Gate").raycastTarget);
        }
    }

    [Fact]
    public void JoystickDragTakesTheMinerIntoTheGround()
    {
        StartPlay();
        CNJoystick joystick = Get<CNJoystick>("Joystick");
        Assert.True(Player.transform.position.y > 3.25f);

        // A drag from (150,150) to (150,20) is straight down and far enough to read as a full -1
        // on the vertical axis.
        Engine.SetTouch(0, new Vector2(150, 150));
        Engine.Step(0.02f);
        Engine.SetTouch(0, new Vector2(150, 20));
        Engine.Step(0.02f);
        Assert.Equal(-1, joystick.GetAxis("Vertical"), 4);
        Assert.Equal(0, joystick.GetAxis("Horizontal"), 4);
        Engine.Wait(0.5f);
        Assert.True(Player.transform.position.y < 3.25f);
        Assert.True(Player.isActive);

        Engine.LiftTouch(0);
        Engine.Step(0.02f);
        Assert.Equal(Vector2.zero, joystick.CurrentAxisValues);
        Assert.False(joystick.IsCurrentlyTweaking);
    }

    /// <summary>
    /// The object is parented before the component is added, because AddComponent wakes the pad
    /// straight away when its object is active in the hierarchy.
    /// </summary>
    private static T Touchpad<T>() where T : CNTouchpad, new()
    {
        GameObject pad = new GameObject { name = "Pad" };
        pad.transform.SetParent(Find("CNControlCamera").transform);
        pad.transform.localPosition = Vector3.zero;
        return pad.AddComponent<T>();
    }

    /// <summary>
    /// Finger 1 moves by (30,40), length 50, so the normalized drag direction is (0.6,0.8).
    /// </summary>
    private static void Drag()
    {
        Engine.SetTouch(1, new Vector2(400, 300));
        Engine.Step(0.02f);
        Engine.SetTouch(1, new Vector2(430, 340));
        Engine.Step(0.02f);
    }

    [Fact]
    public void TouchpadGivesTheDragDirectionUntilLifted()
    {
        StartPlay();
        CNTouchpad pad = Touchpad<CNTouchpad>();
        Drag();
        Assert.Equal(0.6f, pad.GetAxis("Horizontal"), 4);
        Assert.Equal(0.8f, pad.GetAxis("Vertical"), 4);

        Engine.LiftTouch(1);
        Engine.Step(0.02f);
        Assert.Equal(Vector2.zero, pad.CurrentAxisValues);
        Assert.False(pad.IsCurrentlyTweaking);
    }

    [Fact]
    public void ThrowableTouchpadDriftsAndDecaysAfterLift()
    {
        StartPlay();
        CNThrowableTouchpad pad = Touchpad<CNThrowableTouchpad>();
        Drag();
        Vector2 moved = pad.CurrentAxisValues;
        // The length is checked for range separately from the direction. The direction is then
        // compared after dividing by that length.
        float length = (float)System.Math.Sqrt(moved.sqrMagnitude);
        Assert.InRange(length, 0.5f, 1);
        Assert.Equal(0.6f, moved.x / length, 4);
        Assert.Equal(0.8f, moved.y / length, 4);

        Engine.LiftTouch(1);
        Engine.Step(0.02f);
        Assert.False(pad.IsCurrentlyTweaking);
        // After the lift, each frame multiplies the values by SpeedDecay: one step gives moved ×
        // decay and two steps give moved × decay².
        Assert.Equal(moved.x * pad.SpeedDecay, pad.CurrentAxisValues.x, 4);
        Assert.Equal(moved.y * pad.SpeedDecay, pad.CurrentAxisValues.y, 4);
        Engine.Step(0.02f);
        Assert.Equal(moved.y * pad.SpeedDecay * pad.SpeedDecay, pad.CurrentAxisValues.y, 4);

        // After a further second of decay the drift must have reached exactly zero.
        Engine.Wait(1);
        Assert.Equal(Vector2.zero, pad.CurrentAxisValues);
    }
}
