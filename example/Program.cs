/*
 * Drives the game from a console. Main picks the promo bundle address, and Start registers
 * MainScene with EngineHost, requests it and runs a second of frames. Each input line then goes to
 * Run until input ends or quit is typed. Run turns a command into a Button onClick, a Slider value
 * or a sequence of pointer calls through Point, and each command but wait, show and help is
 * followed by Wait(1), so the scripts' frame work finishes before the next line. Target numbers
 * pieces by their place under PuzzleGrid, the same numbers Show prints.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does the engine host's part. It builds the scene, runs the frames (a second of them
/// after every command) and hands the player's typed commands to the scripts as clicks, slider
/// moves and pointer events.
/// </summary>
public static class Program
{
    const int FramesPerSecond = 60;

    public static void Main(string[] args)
    {
        // --bundle takes effect only as the sole pair of arguments; otherwise PROMO_BUNDLE_URL is
        // read, and if that is unset or empty, a file URL to promo.bundle beside the program is
        // used.
        string bundle = args.Length == 2 && args[0] == "--bundle" ? args[1] : Environment.GetEnvironmentVariable("PROMO_BUNDLE_URL");
        Start(string.IsNullOrEmpty(bundle) ? "file://" + Path.Combine(AppContext.BaseDirectory, "promo.bundle") : bundle);
        Console.WriteLine("Ready: type a command, or help.");
        // Ends on end of input or on a line that is quit apart from surrounding spaces; quit
        // followed by more words falls to the help text like any unknown command.
        for (string line = Console.ReadLine(); line != null && line.Trim() != "quit"; line = Console.ReadLine())
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // A failing command, such as click with no name (an IndexOutOfRangeException) or a
                // number that will not parse, prints its message and the loop goes on.
                Console.WriteLine("error: " + e.Message);
            }
        }
        PlayerPrefs.Save();
    }

    /// <summary>Loads the scene and runs its first second.</summary>
    public static void Start(string bundleAddress)
    {
        MainScene.bundleAddress = bundleAddress;
        EngineHost.RegisterScene(MainScene.Name, MainScene.Build);
        Application.LoadLevel(MainScene.Name);
        Wait(1);
    }

    public static void Run(string line)
    {
        // Runs of spaces give no empty words, and a blank line gives an empty first word that
        // falls to the help text.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length == 0 ? "" : words[0])
        {
            case "click":
                // Find sees only active objects with exactly that name; onClick runs its listeners
                // in the order they were added, so the click sound plays before the button's own
                // calls.
                Button button = GameObject.Find(words[1])?.GetComponent<Button>();
                if (button == null)
                    Console.WriteLine("no button " + words[1] + " on screen");
                else
                    button.onClick.Invoke();
                break;
            case "slide":
                Object.FindObjectOfType<Slider>().value = Number(words[1]);
                break;
            case "drag":
                Point(Target(words[1]), new Vector2(Number(words[2]), Number(words[3])), true);
                break;
            case "tap":
                Point(Target(words[1]), Vector2.zero, false);
                break;
            case "wait":
                // wait runs only the frames asked for, and show and help run none, because all
                // three return before the closing Wait(1).
                Wait(Number(words[1]));
                return;
            case "show":
                Show();
                return;
            default:
                Console.WriteLine("commands: click NAME, slide VALUE, drag TARGET X Y, tap PIECE, wait SECONDS, show, quit");
                return;
        }
        Wait(1);
    }

    public static void Wait(float seconds)
    {
        // The count is rounded: wait 0.5 runs 30 frames, while wait 0.008 gives Math.Round(0.48),
        // so no frame runs.
        for (int frame = 0; frame < Math.Round(seconds * FramesPerSecond); frame++)
            EngineHost.RunFrame(1f / FramesPerSecond);
    }

    /// <summary>
    /// Invariant culture, so decimals are written with a point whatever the machine's locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>A piece by its number in show, or an object on screen by its name.</summary>
    static GameObject Target(string word) =>
        int.TryParse(word, out int piece) ? GameObject.Find("PuzzleGrid").transform.GetChild(piece).gameObject
        : GameObject.Find(word) ?? throw new ArgumentException("nothing named " + word + " on screen");

    /// <summary>
    /// Presses on the target, drags it to the place (world units for a piece, the parent's units
    /// for a UI object) or not, and lets go, in the order the engine's event system sends them.
    /// A hidden object, or one whose collider is off, gets nothing.
    /// </summary>
    static void Point(GameObject target, Vector2 place, bool drag)
    {
        BoxCollider2D collider = target.GetComponent<BoxCollider2D>();
        if (!target.activeInHierarchy || (collider != null && !collider.enabled))
            return;
        bool ui = target.transform is RectTransform;
        Vector2 from = ui ? target.transform.position : Camera.main.WorldToScreenPoint(target.transform.position);
        // For a tap the end point is the start. A UI drag reads place in the parent's local space
        // and a piece drag reads it as a world point; both are turned into the screen coordinates
        // the handlers receive.
        Vector2 to = !drag ? from : ui ? target.transform.parent.TransformPoint(place) : Camera.main.WorldToScreenPoint(place);
        // Each event goes to the first component implementing its interface, if there is one; a
        // drag is a single OnDrag at the end point, with no steps in between.
        target.GetComponent<IPointerDownHandler>()?.OnPointerDown(new PointerEventData { position = from });
        if (drag)
            target.GetComponent<IDragHandler>()?.OnDrag(new PointerEventData { position = to });
        target.GetComponent<IPointerUpHandler>()?.OnPointerUp(new PointerEventData { position = to });
        if (drag)
            target.GetComponent<IEndDragHandler>()?.OnEndDrag(new PointerEventData { position = to });
    }

    /// <summary>Prints what is on screen.</summary>
    static void Show()
    {
        foreach (Button button in Object.FindObjectsOfType<Button>())
        {
            string parts = "";
            for (int i = 0; i < button.transform.childCount; i++)
            {
                GameObject child = button.transform.GetChild(i).gameObject;
                Image icon = child.GetComponent<Image>();
                if (child.activeSelf)
                    parts += " " + child.name + (string.IsNullOrEmpty(icon?.sprite?.name) ? "" : "=" + icon.sprite.name);
            }
            Console.WriteLine("button " + button.name + parts);
        }
        foreach (Text text in Object.FindObjectsOfType<Text>())
            Console.WriteLine("text " + text.name + ": " + text.text);
        foreach (Image image in Object.FindObjectsOfType<Image>())
            if (image.transform.parent.GetComponent<Button>() == null)
                Console.WriteLine("image " + image.name + ": " + image.sprite?.name + " at " + ((RectTransform)image.transform).anchoredPosition);
        GameObject list = GameObject.Find("ButtonParent");
        if (list != null)
            Console.WriteLine("ButtonParent bottom: " + ((RectTransform)list.transform).offsetMin.y);
        Transform grid = GameObject.Find("PuzzleGrid").transform;
        if (grid.childCount > 0)
            Console.WriteLine("picture " + GameObject.Find("Background").GetComponent<SpriteRenderer>().sprite.name + ", camera size " + Camera.main.orthographicSize);
        for (int i = 0; i < grid.childCount; i++)
        {
            DragScript piece = grid.GetChild(i).GetComponent<DragScript>();
            if (piece.gameObject.activeSelf)
                Console.WriteLine("piece " + i + " " + piece.name + " at " + (Vector2)piece.transform.position + " turn " + Math.Round(piece.transform.eulerAngles.z) % 360
                    + " solved " + piece.targetPos + (piece.tag == "Edge" ? " edge" : "") + (piece.GetComponent<BoxCollider2D>().enabled ? "" : " placed"));
        }
    }
}
