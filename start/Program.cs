using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The program's start: applies the config preset, builds the first scene from the scene table, runs
/// frames, and reads the player's commands from standard input (see Help). With no input it runs
/// until the start-up chain completes, or until a dialog waits for the player, prints the screen and
/// exits.
/// </summary>
public static class Program
{
    private const string Help = "commands: screen | click NAME [PLACE] | hold NAME | drag FROM TO | type TEXT | back | wait SECONDS | pause | resume | quit";

    public static int Main(string[] args)
    {
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--config" && i + 1 < args.Length)
            {
                Type preset = typeof(IConfigFile).Assembly.GetType(args[++i]);
                if (preset == null || !typeof(IConfigFile).IsAssignableFrom(preset) || preset.IsAbstract)
                {
                    Console.Error.WriteLine("No config preset " + args[i]);
                    return 2;
                }
                GameManager.ConfigPreset = (IConfigFile)Activator.CreateInstance(preset);
            }
            else if (args[i] == "--set" && i + 1 < args.Length && args[i + 1].Contains('='))
            {
                string[] setting = args[++i].Split('=', 2);
                Settings.Values[setting[0]] = Settings.Parse(setting[1]);
            }
            else if (args[i] == "--log" && i + 1 < args.Length)
            {
                Settings.Tags.Add(args[++i]);
            }
            else if (args[i] == "--server" && i + 1 < args.Length)
            {
                // The networked presets' server, and their connection test, pointed at the given one.
                Settings.Values[ConfigConstants.SERVER_ADDRESS] = Settings.Values[ConfigConstants.CONNECTION_TEST_ADDRESS] = args[++i];
            }
        }
        if (Settings.Values.Count > 0 || Settings.Tags.Count > 0)
        {
            GameManager.ConfigPreset = new Settings(GameManager.ConfigPreset);
        }

        EngineLoop.PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
            Environment.SpecialFolderOption.Create), "cytera-start");
        SceneTable.Register();
        EngineLoop.LoadScene(GameConstants.SCENE_SPLASH);
        Settle(true);
        Console.WriteLine(Show());

        string line;
        bool quit = false;
        while (!quit && !EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "screen":
                    Console.WriteLine(Show());
                    continue;
                case "click":
                    // A number after the name is the place along the widget where the tap lands.
                    int space = arg.LastIndexOf(' ');
                    float? place = space > 0 && Number(arg.Substring(space + 1), out float at) ? at : null;
                    string name = place.HasValue ? arg.Substring(0, space).TrimEnd() : arg;
                    GameObject target = ScreenText.Find(name);
                    if (target == null || !ScreenText.Tap(target, place))
                    {
                        Console.WriteLine("nothing to click named " + name);
                        continue;
                    }
                    break;
                case "hold":
                    if (!UICamera.Hold(ScreenText.Find(arg), () => EngineLoop.RunSeconds(1f)))
                    {
                        Console.WriteLine("nothing to hold named " + arg);
                        continue;
                    }
                    break;
                case "drag":
                    string[] ends = arg.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                    if (ends.Length < 2 || !UICamera.Drag(ScreenText.Find(ends[0]), ScreenText.Find(ends[1].Trim())))
                    {
                        Console.WriteLine("nothing to drag from " + arg);
                        continue;
                    }
                    break;
                case "type":
                    UIInput input = EngineLoop.AllObjects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<UIInput>())
                        .FirstOrDefault(field => field != null && field.isSelected);
                    if (input == null)
                    {
                        Console.WriteLine("no text field is selected");
                        continue;
                    }
                    input.value = arg;
                    break;
                case "back":
                    Input.SetKeyDown(KeyCode.Escape);
                    break;
                case "wait":
                    float seconds;
                    if (!Number(arg, out seconds))
                    {
                        Console.WriteLine("wait SECONDS");
                        continue;
                    }
                    EngineLoop.RunSeconds(seconds);
                    break;
                case "pause":
                    EngineLoop.Pause(true);
                    break;
                case "resume":
                    EngineLoop.Pause(false);
                    break;
                case "quit":
                    quit = true;
                    continue;
                default:
                    Console.WriteLine(Help);
                    continue;
            }
            Settle(false);
            Console.WriteLine(Show());
        }
        EngineLoop.Quit();
        return 0;
    }

    private static bool Number(string text, out float number)
    {
        return float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number);
    }

    /// <summary>The loaded scene's name, then the screen.</summary>
    private static string Show()
    {
        return "[" + Application.loadedLevelName + "]\n" + ScreenText.Read();
    }

    /// <summary>
    /// Runs frames until the screen has stayed the same for a second of game time (at most 10 seconds).
    /// While the start-up chain runs, until it has completed, or until the screen has stayed the same
    /// for 10 seconds: a dialog that waits for the player.
    /// </summary>
    private static void Settle(bool starting)
    {
        string last = null;
        float sameSince = Time.time;
        float end = Time.time + (starting ? 300f : 10f);
        while (Time.time < end && !EngineLoop.QuitRequested)
        {
            EngineLoop.Frame();
            string now = ScreenText.Read();
            if (now != last)
            {
                last = now;
                sameSince = Time.time;
            }
            float quiet = starting && !GameManager.IsInitialized ? 10f : 1f;
            if (Time.time - sameSince >= quiet)
            {
                return;
            }
        }
    }
}
