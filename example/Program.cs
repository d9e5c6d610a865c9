// The start: does the engine's part for the game's scripts. It builds the menu scene, builds the
// scene that LoadScene asks for, and runs frames with the keys and contacts read from standard input.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

// LoadScene hands the scene name to this hook, which prints the name before building, so the
// output marks where each scene starts.
SceneManager.sceneBuilder = name =>
{
    Console.WriteLine($"-- scene {name}");
    Scenes.Build(name);
};
// The menu is built by calling the hook directly, and one frame runs before any command is read.
SceneManager.sceneBuilder("Menu");
Engine.Frame();

string line;
// Reading stops at the end of input or once the game has quit; empty lines and lines starting with
// # are skipped.
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
{
    var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 0 || w[0].StartsWith("#")) continue;
    try
    {
        Run(w);
    }
    catch (Exception e)
    {
        // A failing command only prints its line and message, and the loop goes on.
        // UEvent.Dispatch calls listeners through reflection, which wraps their exceptions in
        // TargetInvocationException, so the inner message is shown when there is one.
        Console.WriteLine($"! {line}: {(e as TargetInvocationException)?.InnerException?.Message ?? e.Message}");
    }
}

static void Run(string[] w)
{
    // Invariant culture, so "0.5" parses the same under any locale.
    float F(int i) => float.Parse(w[i], System.Globalization.CultureInfo.InvariantCulture);
    GameObject Find(int i) => Engine.Find(w[i]) ?? throw new ArgumentException($"no object {w[i]}");
    switch (w[0])
    {
        case "wait":
            Engine.Run(int.Parse(w[1]));
            break;
        case "click":
            Engine.Send(UnityEngine.Object.FindObjectOfType<MainMenu>().gameObject, w[1]);
            break;
        case "hit":
            Engine.Collide(Find(1), new Vector3(F(2), F(3), 0), w.Length > 4 ? w[4] : "Untagged");
            break;
        case "enter":
        case "exit":
            Engine.Trigger(Find(1), Find(2), w[0] == "enter");
            break;
        case "move":
            Find(1).transform.position = new Vector3(F(2), F(3), Find(1).transform.position.z);
            break;
        case "show":
            Show(Find(1));
            break;
        default:
            Engine.Hold(Enum.Parse<KeyCode>(w[0]), w.Length > 1 ? int.Parse(w[1]) : 1);
            break;
    }
}

// Prints the transform, the active flag and any Rigidbody's velocity and constraints, then each
// MonoBehaviour with its public instance fields.
static void Show(GameObject go)
{
    var t = go.transform;
    var body = go.GetComponent<Rigidbody>();
    Console.WriteLine($"{go.name}: position {t.position} rotation {t.rotation.eulerAngles} scale {t.localScale} " +
        $"active {go.activeSelf}" + (body == null ? "" : $" velocity {body.velocity} constraints {body.constraints}"));
    foreach (var c in go.GetComponents<MonoBehaviour>())
    {
        var fields = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
            .Select(f => $"{f.Name}={Text(f.GetValue(c))}");
        Console.WriteLine($"  {c.GetType().Name}: {string.Join(" ", fields)}");
    }
}

// Components and objects print by name, and collections as bracketed lists, recursively. Strings
// are kept out of the list case because a string is itself enumerable.
static string Text(object v) => v switch
{
    Component c => c.gameObject.name,
    GameObject g => g.name,
    System.Collections.IEnumerable e and not string => $"[{string.Join(", ", e.Cast<object>().Select(Text))}]",
    _ => v?.ToString()
};
