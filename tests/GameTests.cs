/*
 * Drives the game's scenes in xUnit tests through the static helpers of UnityEngine.Engine,
 * checking menus, player movement, the toast split and level objects. Each test starts from Menu,
 * Level or Split, which chain into one another so that every later stage adds steps to the stage
 * before. The private one-line helpers wrap Find by object name, so every lookup depends on the
 * names that the built scenes give their objects. Tests read only the instance field loaded and
 * static game state such as PlayerPrefs and ToastPower.currentPower, which is why the assembly
 * turns off parallel runs.
 */
using Aya.Events;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static UnityEngine.Engine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays through the scenes that the start builds.
public class GameTests
{
    /// <summary>
    /// Name of the last scene requested through SceneManager.sceneBuilder. xUnit makes a new
    /// instance for each test, so it stays null until something in that test loads a scene.
    /// </summary>
    string loaded;

    static T Get<T>(string name) => Find(name).GetComponent<T>();
    static bool Active(string name) => Find(name).activeSelf;
    static Vector3 Pos(string name) => Find(name).transform.position;
    /// <summary>
    /// Turns a duration into a frame count, and the cast truncates: with a delta time of 0.02,
    /// Seconds(0.6f) runs 30 frames and Seconds(0.05f) runs 2 frames, not 2.5.
    /// </summary>
    static void Seconds(float s) => Run((int)(s / Time.deltaTime));
    static void Click(string button) => Send(Find("MainMenu"), button);
    static void Land(string name) => Collide(Find(name), Vector3.up, "Untagged");

    void Menu()
    {
        Reset();
        // The assignment inside the call stores the name and then passes it to Scenes.Build, so
        // every load made through SceneManager updates loaded.
        SceneManager.sceneBuilder = name => Scenes.Build(loaded = name);
        // The menu is built directly rather than through sceneBuilder, so loaded does not record
        // it.
        Scenes.Build("Menu");
        Frame();
    }

    void Level()
    {
        Menu();
        Click("StartGame");
        // Two frames pass after the click before the cat is landed.
        Run(2);
        Land("Cat");
    }

    void Split()
    {
        Level();
        Hold(KeyCode.X, 1);
    }

    [Fact]
    public void TitleBlinksThenAKeyOpensTheMenu()
    {
        Menu();
        var y = Pos("SideCycle1").y;
        Seconds(0.6f);
        Assert.False(Active("AnyKey"));
        Assert.NotEqual(y, Pos("SideCycle1").y);
        // Fifteen frames of Space show the menu, and the side panel ends at its end marker.
        Hold(KeyCode.Space, 15);
        Assert.True(Active("Menu"));
        Assert.False(Active("AnyKey"));
        Assert.Equal(Find("StartButton"), Get<UnityEngine.EventSystems.EventSystem>("EventSystem").currentSelectedGameObject);
        Assert.Equal(Pos("SidePanelEnd"), Pos("SidePanel"));
    }

    [Fact]
    public void CreditsCloseOnAKeyAfterHalfASecond()
    {
        Menu();
        // A one-frame key press comes before the click, as in the test above, where Space brings
        // up Menu.
        Hold(KeyCode.Space, 1);
        Click("OpenCredit");
        Hold(KeyCode.Space, 15);
        Assert.True(Active("Credits"));
        Assert.False(Active("Menu"));
        // The credits stay open through the key presses at 65 and close on a press made after this
        // wait.
        Seconds(0.3f);
        Hold(KeyCode.Space, 1);
        Assert.False(Active("Credits"));
        Assert.True(Active("Menu"));
    }

    [Fact]
    public void StartLoadsTheSavedLevel()
    {
        Menu();
        // The saved value 1 leads to the scene named Level2, as the check after the next frame
        // shows.
        PlayerPrefs.SetInt("level", 1);
        Click("StartGame");
        // Console is active right after the click, while loaded is only checked after Frame.
        Assert.True(Active("Console"));
        Frame();
        Assert.Equal("Level2", loaded);
        Assert.NotNull(Find("Cat"));
        Assert.NotNull(Find("GameLauncher"));
    }

    [Fact]
    public void QuitQuits()
    {
        Menu();
        Click("QuitGame");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void CatWalksJumpsAndFloatsOncePerLanding()
    {
        Level();
        var body = Get<Rigidbody>("Cat");
        var animator = Get<Animator>("CatVisual");
        Hold(KeyCode.LeftArrow, 5);
        Assert.InRange(body.velocity.x, -1.9f, -0.1f);
        // A z scale of -1 on CatRotation mirrors the cat while it moves left.
        Assert.Equal(-1, Find("CatRotation").transform.localScale.z);
        Assert.Equal("Run", animator.state);
        Hold(KeyCode.Space, 1);
        Assert.Equal(2, body.velocity.y);
        Assert.Equal("Jump", animator.state);
        Collide(Find("Cat"), Vector3.left, "Untagged");
        // Velocity is zeroed before each press, so each checked y value comes from that press
        // alone.
        body.velocity = Vector3.zero;
        Hold(KeyCode.Space, 1);
        Assert.Equal(2, body.velocity.y);
        body.velocity = Vector3.zero;
        Hold(KeyCode.Space, 1);
        // The third press adds nothing until the cat lands again, and the landing restores
        // ButterPower.
        Assert.Equal(0, body.velocity.y);
        Land("Cat");
        Assert.True(Get<ButterPower>("ButterPower").hasPower);
        Assert.Equal("Idle", animator.state);
    }

    [Fact]
    public void SplitLaunchesTheToastTheWayTheCatFaces()
    {
        Level();
        Hold(KeyCode.LeftArrow, 1);
        Hold(KeyCode.X, 1);
        var toast = Get<ToastPlayer>("Toast");
        Assert.True(toast.gameObject.activeSelf);
        Assert.Null(toast.transform.parent);
        Assert.Equal(6, toast.rigidbody.velocity.y);
        Assert.Equal(ToastPlayer.Direction.LEFT, toast.moveDirection);
        Assert.True(Get<KittyPlayer>("Cat").enabled);
        Assert.False(Get<MainPlayer>("Cat").enabled);
        Assert.True(Active("PickSensor"));
        // The power is static, so it carries across tests in the same run.
        Assert.Equal(2, ToastPower.currentPower);
    }

    [Fact]
    public void ToastLandsOnWallsFloorCeilingAndGlass()
    {
        Split();
        var toast = Get<ToastPlayer>("Toast");
        Assert.Equal(ToastPlayer.Direction.RIGHT, toast.moveDirection);
        Collide(toast.gameObject, Vector3.left, "Untagged");
        Assert.Equal(ToastPlayer.Direction.LEFT, toast.moveDirection);
        // (-1,1,0) normalized is about (-0.707,0.707,0), and twice that is about (-1.414,1.414,0).
        Assert.Equal(new Vector3(-1, 1, 0).normalized * 2, Get<Shapes.Line>("JumpLine").End);
        Land("Toast");
        Assert.Equal(ToastPlayer.Direction.LEFT, toast.moveDirection);
        Hold(KeyCode.D, 1);
        Assert.Equal(ToastPlayer.Direction.RIGHT, toast.moveDirection);
        Hold(KeyCode.C, 1);
        Assert.Equal(ToastPlayer.Direction.LEFT, toast.moveDirection);
        Collide(toast.gameObject, Vector3.down, "Untagged");
        Assert.False(Active("JumpLine"));
        // Landing with the downward normal freezes the toast, and the constraints clear after the
        // 1.1 s wait.
        Assert.Equal(RigidbodyConstraints.FreezeAll, toast.rigidbody.constraints);
        Seconds(1.1f);
        Assert.Equal(RigidbodyConstraints.None, toast.rigidbody.constraints);
        // A Glass hit turns the toast but leaves JumpLine hidden.
        Collide(toast.gameObject, Vector3.right, "Glass");
        Assert.Equal(ToastPlayer.Direction.RIGHT, toast.moveDirection);
        Assert.False(Active("JumpLine"));
        Land("Toast");
        Hold(KeyCode.Space, 1);
        // (1,1,0) normalized times 6 gives about (4.24,4.24,0).
        Assert.Equal(new Vector3(1, 1, 0).normalized * 6, toast.rigidbody.velocity);
        Assert.False(Active("JumpLine"));
    }

    [Fact]
    public void PickSensorPutsTheToastBackUnlessForbidden()
    {
        Split();
        Trigger(Find("Toast"), Find("PickSensor"), true);
        Assert.False(Active("Toast"));
        Assert.True(Active("ToastVisual"));
        Assert.False(Active("PickSensor"));
        // A frame passes before X is held for a second split.
        Frame();
        Hold(KeyCode.X, 1);
        // After this event, the same trigger no longer takes the toast back.
        UEvent.Dispatch(GameEvent.禁止使用吐司);
        Trigger(Find("Toast"), Find("PickSensor"), true);
        Assert.True(Active("Toast"));
    }

    [Fact]
    public void ToastPanelHidesSpentToasts()
    {
        Split();
        var icons = Get<ToastPanel>("ToastPanel").toastList;
        // Three icons show the count after one split: two active, one hidden.
        Assert.Equal(new[] { true, true, false }, icons.ConvertAll(i => i.activeSelf));
    }

    [Fact]
    public void ToastersPassTheToastOnAndLightTheSensor()
    {
        Split();
        var toast = Get<ToastPlayer>("Toast");
        Trigger(toast.gameObject, Find("Toaster1"), true);
        Assert.Equal(Find("Toaster1Bread").transform, toast.transform.parent);
        // After two seconds the toast sits frozen at x 13.5 while still parented to Toaster1Bread.
        Seconds(2);
        Assert.Equal(new Vector3(13.5f, 0, 0), toast.transform.position);
        Assert.Equal(RigidbodyConstraints.FreezeAll, toast.rigidbody.constraints);
        Trigger(toast.gameObject, Find("Toaster2"), true);
        Seconds(1.5f);
        // The sensor lights after the second toaster and moves PositionGate to (8,5,0).
        Assert.True(Get<ToastSensor>("ToastSensor").isOn);
        Seconds(1);
        Assert.Equal(new Vector3(14, 7.5f, 0), toast.transform.position);
        Assert.Equal(RigidbodyConstraints.None, toast.rigidbody.constraints);
        Assert.Equal(new Vector3(8, 5, 0), Pos("PositionGate"));
    }

    [Fact]
    public void GatesToggleAndIgnoreTriggersWhileMoving()
    {
        Level();
        var sensor = Get<ToastSensor>("ToastSensor");
        sensor.Trigger();
        // The second call comes while the gate is moving, so the two calls give one toggle: up at
        // (8,5,0), then back to (8,3,0) after the third call.
        sensor.Trigger();
        Seconds(1.1f);
        Assert.Equal(new Vector3(8, 5, 0), Pos("PositionGate"));
        Assert.Equal(Vector3.left, Find("RotationGate").transform.up);
        sensor.Trigger();
        Seconds(1.1f);
        Assert.Equal(new Vector3(8, 3, 0), Pos("PositionGate"));
        Assert.Equal(Vector3.up, Find("RotationGate").transform.up);
    }

    [Fact]
    public void PlatformSinksUnderEachCreature()
    {
        Split();
        Find("Cat").transform.position = Pos("Sensor1");
        Trigger(Find("Cat"), Find("Platform"), true);
        Seconds(1.5f);
        // Each creature lowers the platform one unit: 2 with none, 1 with the cat, 0 with both.
        // After 2.5 s without either it is back at 2.
        Assert.Equal(new Vector3(20, 1, 0), Pos("Platform"));
        Assert.Equal(Pos("Sensor1"), Pos("Cat"));
        Find("Toast").transform.position = Pos("Sensor2");
        Trigger(Find("Toast"), Find("Platform"), true);
        Seconds(1.5f);
        Assert.Equal(new Vector3(20, 0, 0), Pos("Platform"));
        Find("Toast").transform.position = Vector3.zero;
        Find("Cat").transform.position = Vector3.zero;
        Seconds(2.5f);
        Assert.Equal(new Vector3(20, 2, 0), Pos("Platform"));
    }

    [Fact]
    public void TubeTakesTheCatToTheOtherEntrance()
    {
        Level();
        Find("Cat").transform.position = Pos("TubeA");
        // Holding Down at TubeA puts the cat in the tube, where right input gives no x velocity
        // until Up brings it out at TubeB.
        Hold(KeyCode.DownArrow, 80);
        Assert.True(Active("Toast"));
        Assert.True(Get<MoveInTube>("TubeRider").enabled);
        Hold(KeyCode.RightArrow, 100);
        Assert.Equal(0, Get<Rigidbody>("Cat").velocity.x);
        Hold(KeyCode.UpArrow, 80);
        Assert.Equal(Pos("TubeB"), Pos("Cat"));
        Assert.False(Get<MoveInTube>("TubeRider").enabled);
        Hold(KeyCode.RightArrow, 5);
        Assert.True(Get<Rigidbody>("Cat").velocity.x > 0);
    }

    [Fact]
    public void GoalFinishesTheLevel()
    {
        Level();
        var cat = Find("Cat");
        Trigger(cat, Find("Goal"), true);
        // MainPlayer is turned off at once. After 1.5 s Level2 is loaded, the saved level is 1,
        // and a new Cat object exists.
        Assert.False(cat.GetComponent<MainPlayer>().enabled);
        Seconds(1.5f);
        Assert.Equal("Level2", loaded);
        Assert.Equal(1, PlayerPrefs.GetInt("level", 0));
        Assert.NotEqual(cat, Find("Cat"));
    }
}
