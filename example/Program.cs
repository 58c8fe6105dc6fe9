// The example host: does the engine's part for a player in a terminal. It builds the scenes
// (Scenes.cs), runs the frame loop and turns typed lines into input; after each line it shows
// the board and what changed on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Each command is followed by frames until the engine is idle, then by the board and by the screen
/// entries that differ from the snapshot kept in shown.
/// </summary>
public static class Host
{
    /// <summary>
    /// Per-command frame limit: at 1/60 second a frame, 1800 frames is 30 seconds of engine clock,
    /// after which Settle stops waiting on anything still busy.
    /// </summary>
    const int FrameCap = 1800;
    /// <summary>
    /// Last screen printed, keyed by object path; Show compares the next Screen against it so that
    /// only changes are printed.
    /// </summary>
    static Dictionary<string, string> shown = new Dictionary<string, string>();

    public static void Main()
    {
        Start();
        Console.WriteLine("commands: up, down, left, right, swipe DX DY, esc, click NAME, ok, cancel, wait SECONDS, pause, quit");
        while (!Engine.quit)
        {
            DateTime asked = DateTime.UtcNow;
            string line = Console.ReadLine();
            // The engine's clock runs on while the player types.
            Engine.clock += (float)(DateTime.UtcNow - asked).TotalSeconds;
            // End of input makes ReadLine return null, which is handled as quit.
            Command(line ?? "quit");
        }
    }

    /// <summary>
    /// Scenes must be registered before LoadScene(0), which calls scenes[0]; with shown cleared,
    /// the first Show prints every entry as new.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        shown.Clear();
        AndroidJavaObject.alertCallback = null;
        Scenes.Register();
        Engine.LoadScene(0);
        Settle();
    }

    public static void Command(string line)
    {
        // The split keeps at most two parts: "swipe 10 -3" gives the command "swipe" and the
        // argument "10 -3", which Swipe splits again.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words.Length > 0 ? words[0] : "")
        {
            case "up":
                Input.Press(KeyCode.UpArrow);
                break;
            case "down":
                Input.Press(KeyCode.DownArrow);
                break;
            case "left":
                Input.Press(KeyCode.LeftArrow);
                break;
            case "right":
                Input.Press(KeyCode.RightArrow);
                break;
            case "esc":
                Input.Press(KeyCode.Escape);
                break;
            case "swipe":
                Swipe(arg);
                break;
            case "click":
                Click(arg);
                break;
            case "ok":
            case "cancel":
                Answer(words[0] == "ok" ? "AlertViewClickOk" : "AlertViewClickCancel");
                break;
            case "wait":
                // Each Frame adds 1/60 second to the clock, so "wait 0.5" runs about 30 frames
                // before Settle runs its own.
                float until = Engine.clock + float.Parse(arg, CultureInfo.InvariantCulture);
                while (Engine.clock < until)
                {
                    Engine.Frame();
                }
                break;
            case "pause":
                Engine.SendToAll("OnApplicationPause", true);
                Engine.SendToAll("OnApplicationPause", false);
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        Settle();
    }

    // FingerGestures' drag on the board, then its swipe to the game's control.
    static void Swipe(string arg)
    {
        string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        GameObject board = GameObject.Find("Board");
        GameObject game = GameObject.Find("Game");
        // Find sees only active objects, so the swipe is refused while the board is hidden as well
        // as when the argument is not two numbers.
        if (xy.Length != 2 || board == null)
        {
            Console.WriteLine("no swipe: swipe DX DY on the board");
            return;
        }
        board.SendMessage("OnDrag");
        // Parsed with the invariant culture, so "swipe 120.5 0" gives (120.5, 0) under any locale.
        var move = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
        game.SendMessage("OnSwipe", new SwipeGesture { Move = move });
    }

    // NGUI's OnClick to a shown object by name, or to a shown level cell by its number.
    static void Click(string name)
    {
        // An active object of that exact name wins; only when there is none is the first active
        // level cell, in All order, whose label text equals the name taken, so "click 7" reaches
        // the cell labelled 7.
        GameObject target = GameObject.Find(name);
        foreach (GameObject o in Engine.All())
        {
            ChallengeCell cell = o.GetComponent<ChallengeCell>();
            if (target == null && cell != null && o.activeInHierarchy && cell.objLabel.GetComponent<UILabel>().text == name)
            {
                target = o;
            }
        }
        if (target == null)
        {
            Console.WriteLine("nothing to click: " + name);
            return;
        }
        target.SendMessage("OnClick");
    }

    // The player answers the last Android alert, which calls back its object with its tag.
    static void Answer(string method)
    {
        GameObject callback = AndroidJavaObject.alertCallback == null ? null : GameObject.Find(AndroidJavaObject.alertCallback);
        if (callback == null)
        {
            Console.WriteLine("no alert to answer");
            return;
        }
        // Cleared before the callback runs, so a second answer finds no alert, while an alert that
        // the callback itself shows is kept for the next answer.
        AndroidJavaObject.alertCallback = null;
        callback.SendMessage(method, AndroidJavaObject.alertTag);
    }

    // Runs frames until no tween, coroutine or delayed Destroy is left, then shows the screen.
    static void Settle()
    {
        // The i == 0 term forces one frame even when nothing is busy; after that, frames run while
        // Engine.Busy, up to FrameCap or quit.
        for (int i = 0; i < FrameCap && (i == 0 || Engine.Busy) && !Engine.quit; i++)
        {
            Engine.Frame();
        }
        if (!Engine.quit)
        {
            Show();
        }
    }

    public static string Board()
    {
        GameObject board = GameObject.Find("Board");
        if (board == null)
        {
            return "";
        }
        var cells = new string[4, 4];
        foreach (Transform t in board.transform)
        {
            TileSprite tile = t.gameObject.GetComponent<TileSprite>();
            if (tile == null)
            {
                continue;
            }
            // Positions are mapped by rounding: x = -243, -81, 81, 243 gives columns 0 to 3, and y
            // = 243, 81, -81, -243 gives rows 0 to 3, so the top row is printed first.
            int x = (int)Math.Round((t.localPosition.x + 243) / 162);
            int y = (int)Math.Round((243 - t.localPosition.y) / 162);
            string text = tile.objLabel.GetComponent<UILabel>().text;
            if (text == "")
            {
                // A tile with no label text prints as "##" when its sprite colour is
                // TileSprite.color_2 and as "-1" otherwise; a later tile at the same cell
                // overwrites an earlier one.
                text = t.gameObject.GetComponent<UISprite>().color == TileSprite.color_2 ? "##" : "-1";
            }
            cells[x, y] = text;
        }
        var rows = new List<string>();
        for (int y = 0; y < 4; y++)
        {
            var row = new List<string>();
            for (int x = 0; x < 4; x++)
            {
                row.Add((cells[x, y] ?? ".").PadLeft(5));
            }
            rows.Add(string.Join("", row));
        }
        return string.Join(Environment.NewLine, rows);
    }

    // What the player sees besides the board: shown panels, labels, sprites and the level grid.
    static Dictionary<string, string> Screen()
    {
        var screen = new Dictionary<string, string>();
        // The level grid is summarized instead of listed: its active cells are counted, and
        // passing keeps the label of the last Passing cell found.
        int passed = 0, cells = 0;
        string passing = "none";
        foreach (GameObject o in Engine.All())
        {
            ChallengeCell cell = o.GetComponent<ChallengeCell>();
            if (cell != null && o.activeInHierarchy)
            {
                cells++;
                passed += cell.status == ChallengeCell.Status.Passed ? 1 : 0;
                passing = cell.status == ChallengeCell.Status.Passing ? cell.objLabel.GetComponent<UILabel>().text : passing;
            }
            // Since && binds tighter than ||, roots are skipped unless named Game; cells, inactive
            // objects, the Board and everything under Board or a cloned level cell are also left
            // out, because Board() and the levels line show them.
            if (cell != null || !o.activeInHierarchy || o.transform.parent == null && o.name != "Game" || o.name == "Board" || Parent(o, "Board") || Parent(o, "Cell(Clone)"))
            {
                continue;
            }
            UILabel label = o.GetComponent<UILabel>();
            UISprite sprite = o.GetComponent<UISprite>();
            // A label's text wins over a sprite, and a sprite's name over its colour; an object
            // with neither shows "button" or "shown".
            string value = o.GetComponent<UIButton>() != null ? "button" : "shown";
            if (label != null)
            {
                value = label.text;
            }
            else if (sprite != null)
            {
                value = sprite.spriteName != "" ? sprite.spriteName : "colour " + sprite.color;
            }
            screen[Path(o)] = o.name + ": " + value;
        }
        if (cells > 0)
        {
            // Added only while some level cell is shown, so when the grid goes away, "levels
            // hidden" is printed.
            screen["levels"] = "levels: " + cells + " cells, " + passed + " passed, passing " + passing;
        }
        return screen;
    }

    static bool Parent(GameObject o, string name)
    {
        for (Transform t = o.transform.parent; t != null; t = t.parent)
        {
            if (t.gameObject.name == name)
            {
                return true;
            }
        }
        return false;
    }

    static string Path(GameObject o)
    {
        return o.transform.parent == null ? o.name : Path(o.transform.parent.gameObject) + "/" + o.name;
    }

    static void Show()
    {
        string board = Board();
        if (board != "")
        {
            Console.WriteLine(board);
        }
        Dictionary<string, string> screen = Screen();
        foreach (var pair in screen)
        {
            if (!shown.TryGetValue(pair.Key, out string old) || old != pair.Value)
            {
                Console.WriteLine("  " + pair.Value);
            }
        }
        foreach (var pair in shown)
        {
            int cut = pair.Key.LastIndexOf('/');
            // A vanished entry is reported only if it is a root, its parent is still shown, or it
            // sits right under a root other than Game, so hiding a panel prints one line:
            // UIManager/Menu is reported, but UIManager/Menu/Continue is not.
            if (!screen.ContainsKey(pair.Key) && (cut < 0 || screen.ContainsKey(pair.Key.Substring(0, cut)) || pair.Key.IndexOf('/') == cut && !pair.Key.StartsWith("Game/")))
            {
                Console.WriteLine("  " + pair.Value.Split(':')[0] + " hidden");
            }
        }
        shown = screen;
    }
}
