// Does Unity's part for the scripts in src/: builds the three scenes as their scene files would hold
// them, wires the NGUI buttons as the scenes do, starts at the loading scene and takes typed commands
// (README.md), printing the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Position here is the build index: Loading is 0, MainMenu 1 and Game 2, so LoadLevel(0) in
    /// Main and LoadLevel(2) from PlayEnvironment find their scenes by place. Each action runs when
    /// Engine loads that scene.
    /// </summary>
    static readonly (string name, Action build)[] scenes =
    {
        ("Loading", () =>
        {
            var loading = new GameObject("AdInitialization").AddComponent<AdInitializationNew>();
            // These fields are non-public, so Set writes them by reflection, as the scene file's
            // serialized values would.
            Set(loading, "BannerId", "ca-app-pub-3940256099942544/6300978111");
            Set(loading, "InterstitialId", "ca-app-pub-3940256099942544/1033173712");
            Set(loading, "unityid", "test-unity-game");
            Set(loading, "heyzappid", "test-heyzap-publisher");
        }),
        ("MainMenu", () =>
        {
            var menuObject = new GameObject("MainMenu");
            menuObject.AddComponent<AudioSource>();
            // Fill must run before More is added, since MoreButton only becomes a GameObject once
            // Fill has made it.
            var menu = Fill(menuObject.AddComponent<MainMenu>());
            menu.MoreButton.AddComponent<More>();
            // The scene shows the first car and area; Left, Right and Update switch the others.
            foreach (var item in menu.Car.Skip(1).Concat(menu.Environment.Skip(1))) item.SetActive(false);
        }),
        ("Game", () => Fill(new GameObject("GameGUI").AddComponent<GameGUI>())),
    };

    // The NGUI buttons of the menu and what each one calls when tapped.
    static readonly Dictionary<string, Action<MainMenu, GameObject>> buttons = new Dictionary<string, Action<MainMenu, GameObject>>
    {
        ["LeftButton"] = (menu, _) => menu.Left(),
        ["RightButton"] = (menu, _) => menu.Right(),
        ["LeftButtonEnv"] = (menu, _) => menu.EnvLeft(),
        ["RightButtonEnv"] = (menu, _) => menu.EnvRight(),
        ["MoreButton"] = (_, button) => button.SendMessage("OnClick"),
        ["ShareButton"] = (_, _) => MainMenu.Share(),
        ["SoundOnButton"] = (_, _) => MainMenu.Sound(),
        ["SoundOffButton"] = (_, _) => MainMenu.Sound(),
        ["playButton"] = (_, _) => MainMenu.Status = "levelSelection",
        ["BackButton"] = (_, _) => MainMenu.Status = "mainmenu",
        ["PlayEnvironment"] = (_, _) => Application.LoadLevel(2),
        ["UIButton"] = (_, _) => RCC_MobileButtons.index = 0,
        ["Tilt"] = (_, _) => RCC_MobileButtons.index = 1,
        ["Steering"] = (_, _) => RCC_MobileButtons.index = 2,
    };

    static Program()
    {
        foreach (var scene in scenes) Engine.AddScene(scene.name, scene.build);
    }

    public static void Main()
    {
        // Outside a frame the load happens at once and Awake is called, so lines that Awake prints
        // come before the first screen.
        Application.LoadLevel(0);
        Show();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // At most two parts: the command and the rest, which is trimmed on the next line. A
            // blank line gives no parts and is skipped with no screen.
            var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var argument = words.Length > 1 ? words[1].Trim() : "";
            // number stays 0 when the argument isn't a number, so a bare wait runs no frame and
            // drift adds nothing.
            float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var number);
            switch (words.FirstOrDefault())
            {
                case null:
                    continue;
                case "wait":
                    // Fifty 0.02 s frames a second, rounded: wait 1.98 runs 99 frames and wait 301
                    // runs 15050. Quit stops the loop early.
                    for (int frames = (int)Math.Round(number * 50); frames > 0 && !Engine.quit; frames--) Engine.Frame(0.02f);
                    break;
                // A name that isn't a KeyCode falls through to the usage line.
                case "key" when Enum.TryParse<KeyCode>(argument, out var key):
                    Engine.Press(key);
                    Engine.Frame(0.02f);
                    break;
                case "tap":
                    Tap(argument);
                    Engine.Frame(0.02f);
                    break;
                case "drift":
                    GameGUI.Score += number;
                    GameGUI.ScoreInt += number;
                    Engine.Frame(0.02f);
                    break;
                default:
                    Console.WriteLine("commands: wait SECONDS, key Escape, tap NAME, drift POINTS");
                    continue;
            }
            if (!Engine.quit) Show();
        }
    }

    // An NGUI button by its GameObject's name, if active; else an OnGUI button by its style's name,
    // touched at the centre of the rect it had in the last frame, if that lies on the screen.
    static void Tap(string name)
    {
        // A name counts as an NGUI tap only when its GameObject is active and buttons has a
        // handler for it; otherwise the OnGUI buttons are searched.
        var button = Engine.objects.FirstOrDefault(gameObject => gameObject.name == name && gameObject.activeSelf);
        if (button != null && buttons.TryGetValue(name, out var tap))
        {
            // Each handler gets the first MainMenu component among the scene's objects and the
            // tapped object, which is where MoreButton's message goes.
            tap(Engine.objects.Select(gameObject => gameObject.GetComponent<MainMenu>()).First(menu => menu != null), button);
            return;
        }
        // Engine.drawn holds only the last frame's items, so only a button drawn then can be
        // tapped; of two with one style, the last one drawn wins.
        var drawn = Engine.drawn.LastOrDefault(item => item.kind == "button" && item.style.name == name);
        // A button found on screen is clicked at its centre, and the frame that Main runs next
        // lets GUI.Button see that touch.
        if (drawn == null)
            Console.WriteLine("nothing to tap called " + name);
        else if (OnScreen(drawn.rect))
            Engine.Click(new Vector2(drawn.rect.x + drawn.rect.width / 2, drawn.rect.y + drawn.rect.height / 2));
        else
            Console.WriteLine(name + " is off screen");
    }

    /// <summary>
    /// Only the centre is tested against the screen: a rect at x -150 that is 200 wide has its
    /// centre at -50 and counts as off screen.
    /// </summary>
    static bool OnScreen(Rect rect)
    {
        float x = rect.x + rect.width / 2, y = rect.y + rect.height / 2;
        return x >= 0 && x < Screen.width && y >= 0 && y < Screen.height;
    }

    static void Show()
    {
        Console.WriteLine("scene: " + scenes[Application.loadedLevel].name);
        Console.WriteLine("shown: " + string.Join(", ", Engine.objects.Where(gameObject => gameObject.activeSelf).Select(gameObject => gameObject.name)));
        foreach (var label in Engine.objects.Select(gameObject => gameObject.GetComponent<UILabel>()).Where(label => label != null))
            Console.WriteLine("label " + label.gameObject.name + ": " + label.text);
        foreach (var drawn in Engine.drawn)
            Console.WriteLine("gui " + drawn.kind + " " + drawn.style.name + ": " + drawn.text.Trim() + (OnScreen(drawn.rect) ? "" : " (off screen)"));
        Console.WriteLine("audio " + (AudioListener.pause ? "off" : "on") + ", time scale " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// GetField gives null for a name with no such non-public instance field, and SetValue then
    /// throws, so the names must match AdInitializationNew's fields.
    /// </summary>
    static void Set(AdInitializationNew loading, string field, string id) =>
        typeof(AdInitializationNew).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(loading, id);

    // Gives each public field a fresh object named after it, as the scene would; the arrays Car and
    // Environment get six each.
    static T Fill<T>(T component) where T : Component
    {
        // Only public instance fields are set; every other field keeps its value.
        foreach (var field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // The switch goes by the type's short name, so other types keep their current value.
            // Any GameObject[] field gets six objects: Car1 to Car6 for Car, and Area1 to Area6
            // for any other name.
            object value = field.FieldType.Name switch
            {
                nameof(GameObject) => new GameObject(field.Name),
                nameof(Transform) => new GameObject(field.Name).transform,
                nameof(UILabel) => new GameObject(field.Name).AddComponent<UILabel>(),
                nameof(GUIStyle) => new GUIStyle { name = field.Name },
                "GameObject[]" => Enumerable.Range(1, 6).Select(number => new GameObject((field.Name == "Car" ? "Car" : "Area") + number)).ToArray(),
                _ => field.GetValue(component)
            };
            field.SetValue(component, value);
        }
        return component;
    }
}
