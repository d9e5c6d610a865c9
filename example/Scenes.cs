// The scenes the engine would load, built in code: the menu, and the level that every level name loads.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Dreamteck.Splines;
using Shapes;

public static class Scenes
{
    /// <summary>
    /// Only "Menu" has its own layout; any other name, such as Level1 or Level2, builds the same
    /// level.
    /// </summary>
    public static void Build(string name)
    {
        if (name == "Menu") Menu();
        else Level();
    }

    /// <summary>
    /// SetParent with false keeps local values, so x and y are offsets from the parent, or world
    /// positions when parent is null, and z is always 0. The object is deactivated only after it is
    /// placed.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Makes an object holding one component of type T and returns that component, not the object.
    /// </summary>
    static T Add<T>(string name, float x = 0, float y = 0, Transform parent = null) where T : Component, new() =>
        Make(name, x, y, parent).AddComponent<T>();

    /// <summary>
    /// Adds a box collider of width by height with depth 1.
    /// </summary>
    static Collider Box(GameObject go, float width, float height, bool trigger)
    {
        var box = go.AddComponent<Collider>();
        box.size = new Vector3(width, height, 1);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Menu, Credits and Console start inactive, and StartButton is a child of Menu, so it is
    /// hidden along with it. The side panel marks sit at x -12 and -6 and the title marks at y 8
    /// and 4.
    /// </summary>
    static void Menu()
    {
        Add<InputController>("Input");
        Add<EventSystem>("EventSystem");
        Add<GameLauncher>("GameLauncher");
        var menu = Add<MainMenu>("MainMenu");
        menu.mainMenu = Make("Menu", active: false);
        menu.firstMenuGO = Make("StartButton", 0, 0, menu.mainMenu.transform);
        menu.creditPanel = Make("Credits", active: false);
        menu.console = Make("Console", active: false);
        menu.anykeyFlicker = Add<Flicker>("AnyKey", 0, -3);
        menu.sidePanelTF = Make("SidePanel").transform;
        menu.sidePanelStart = Make("SidePanelStart", -12, 0).transform;
        menu.sidePanelEnd = Make("SidePanelEnd", -6, 0).transform;
        menu.titleTF = Make("Title", 0, 8).transform;
        menu.titleStart = Make("TitleStart", 0, 8).transform;
        menu.titleEnd = Make("TitleEnd", 0, 4).transform;
        menu.sideCycle1 = Make("SideCycle1", -8, 3).transform;
        menu.sideCycle2 = Make("SideCycle2", 8, 1).transform;
        menu.sideCycleRef = Make("SideCycleRef", 0, 2).transform;
    }

    /// <summary>
    /// Every level holds the cat with a toast child, two toasters, a sensor with two gates, a
    /// pressure platform, a tube with two entrances and a goal, laid out along x from 0 to 40.
    /// </summary>
    static void Level()
    {
        Add<InputController>("Input");
        Add<ScreenShake>("Camera", 0, 2);
        Add<ButterPower>("ButterPower");
        Add<ToastPower>("ToastPower");
        var panel = Add<ToastPanel>("ToastPanel");
        panel.toastAnchor = Make("ToastAnchor", -8, 5, panel.transform).transform;
        panel.toastList = new List<GameObject>();
        // A prefab: an asset, not an object of the scene.
        panel.toastPrefab = new GameObject("ToastIcon");
        // Once out of Engine.objects it is not part of the scene, and LeanTween.cancelDestroyed
        // treats tweens on objects outside that list as destroyed.
        Engine.objects.Remove(panel.toastPrefab);

        var cat = Make("Cat");
        // The Player tag lets CreatureSensor count the cat.
        cat.tag = "Player";
        Box(cat, 1, 1, false);
        var sfx = cat.AddComponent<CatoSFX>();
        var animation = cat.AddComponent<PlayerAnimation>();
        animation.visualTF = Make("CatVisual", 0, 0, cat.transform).transform;
        // The visual starts facing along +x.
        animation.visualTF.rotation = Quaternion.LookRotation(Vector3.right, Vector3.up);
        animation.visualRotationTF = Make("CatRotation", 0, 0, animation.visualTF).transform;
        // The Animator sits on the visual child, not on the cat.
        animation.animator = animation.visualTF.gameObject.AddComponent<Animator>();
        var kitty = cat.AddComponent<KittyPlayer>();
        var main = cat.AddComponent<MainPlayer>();
        // KittyPlayer and MainPlayer point at each other and share one PlayerAnimation and one
        // CatoSFX, so both drive the same visual.
        kitty.mainPlayer = main;
        kitty.animation = animation;
        main.kittyPlayer = kitty;
        main.animation = animation;
        main.sfx = sfx;
        main.rigidbody = cat.AddComponent<Rigidbody>();
        main.toastVisual = Make("ToastVisual", 0, 0.5f, animation.visualRotationTF);
        // The pick sensor starts inactive, and its 2 by 2 trigger reaches past the cat's 1 by 1
        // box.
        main.pickSensorGO = Make("PickSensor", 0, 0, cat.transform, false);
        Box(main.pickSensorGO, 2, 2, true);
        main.blip = Add<Blip>("Blip", 0, 1, cat.transform);

        // The toast is an inactive child half a unit above the cat. It is also tagged Player, so
        // creature sensors count it too, and it shares the cat's CatoSFX.
        var toast = Make("Toast", 0, 0.5f, cat.transform, false);
        toast.tag = "Player";
        Box(toast, 1, 1, false);
        var toastPlayer = toast.AddComponent<ToastPlayer>();
        toastPlayer.rigidbody = toast.AddComponent<Rigidbody>();
        toastPlayer.sfx = sfx;
        toastPlayer.launchVel = 6;
        toastPlayer.jumpVel = 6;
        toastPlayer.animation = toast.AddComponent<ToastPlayerAnimation>();
        toastPlayer.animation.visualTF = Make("ToastModel", 0, 0, toast.transform).transform;
        toastPlayer.jumpLine = Add<ToastJumpLine>("JumpLine", 0, 0, toast.transform);
        toastPlayer.jumpLine.jumpLine = toastPlayer.jumpLine.gameObject.AddComponent<Line>();
        toastPlayer.jumpLine.gameObject.SetActive(false);
        main.toastPlayer = toastPlayer;

        var positionGate = Add<SwitchPositionGate>("PositionGate", 8, 3);
        positionGate.offset = new Vector3(0, 2, 0);
        var rotationGate = Add<SwitchRotationGate>("RotationGate", 10, 3);
        rotationGate.axis = Vector3.forward;
        rotationGate.amount = 0.25f;
        var sensor = Add<ToastSensor>("ToastSensor", 14, 3);
        // Trigger activates the position gate, then the rotation gate. The gates hold an offset of
        // (0, 2, 0) and an amount of 0.25 around the forward axis.
        sensor.targets = new TriggerTarget[] { positionGate, rotationGate };
        // Toaster1 at x 6 aims right with no sensor; Toaster2 at x 14 aims up and holds the
        // sensor.
        Toaster("Toaster1", 6, Vector3.right, null);
        Toaster("Toaster2", 14, Vector3.up, sensor);
        // The wall spans x 12 to 16 at y 8, straight above Toaster2 along its upward aim.
        Box(Make("Wall", 14, 8), 4, 1, false);

        // A 3 by 1 trigger at (20, 2), with marks at y 1 and y 0 below it. The sensors sit at
        // local (-1, 0.5) and (1, 0.5), which is (19, 2.5) and (21, 2.5) in the world while the
        // platform is unscaled.
        var platform = Add<PressurePlatform>("Platform", 20, 2);
        Box(platform.gameObject, 3, 1, true);
        platform.midPos = Make("PlatformMid", 20, 1).transform;
        platform.lowPos = Make("PlatformLow", 20, 0).transform;
        platform.creatureSensors = new[]
        {
            Add<CreatureSensor>("Sensor1", -1, 0.5f, platform.transform),
            Add<CreatureSensor>("Sensor2", 1, 0.5f, platform.transform)
        };

        var tube = Add<SplineComputer>("Tube");
        // The path runs down from (30, 0) to (30, -2), across to (34, -2) and up to (34, 0). The
        // two entrances sit at its ends, x 30 and x 34.
        tube.points = new[] { new Vector3(30, 0, 0), new Vector3(30, -2, 0), new Vector3(34, -2, 0), new Vector3(34, 0, 0) };
        foreach (var (name, x) in new[] { ("TubeA", 30f), ("TubeB", 34f) })
        {
            var entrance = Add<TubeEntrance>(name, x, 0);
            entrance.spline = tube;
            Box(entrance.gameObject, 1, 1, true);
        }
        var rider = Make("TubeRider", 30, 0);
        // The rider's forward axis points down, along the path's first leg, and its MoveInTube
        // starts disabled.
        rider.transform.rotation = Quaternion.FromToRotation(Vector3.forward, Vector3.down);
        rider.AddComponent<SplinePositioner>().spline = tube;
        rider.AddComponent<MoveInTube>().enabled = false;

        // The goal is a 1 by 1 trigger at x 40.
        Box(Add<GoalSpot>("Goal", 40, 0).gameObject, 1, 1, true);
    }

    /// <summary>
    /// Each toaster gets a trigger box, launch speed 10, and visual and bread-anchor children at
    /// its centre. It also gets a RayCast child turned so that its forward axis points along aim.
    /// </summary>
    static void Toaster(string name, float x, Vector3 aim, ToastSensor sensor)
    {
        var toaster = Add<Toaster>(name, x, 0);
        Box(toaster.gameObject, 1, 1, true);
        toaster.launchSpeed = 10;
        toaster.toastSensor = sensor;
        toaster.toasterVisual = Make(name + "Visual", 0, 0, toaster.transform).transform;
        toaster.breadAnchor = Make(name + "Bread", 0, 0, toaster.transform).transform;
        toaster.rayCast = Add<RayCast>(name + "Ray", 0, 0, toaster.transform);
        toaster.rayCast.transform.rotation = Quaternion.FromToRotation(Vector3.forward, aim);
    }
}
