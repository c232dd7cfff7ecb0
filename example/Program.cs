/*
 * Drives a scene from typed commands and prints the result as text. Start fixes the culture,
 * registers the scene builders and loads the first scene. Run then hands each input line to Do
 * until input ends or a script sets Engine.quit. Do turns a command into engine calls, and Print
 * walks the active objects, writing one indented line per object with values formatted by Number
 * and Name.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: loads the first scene, then turns typed lines into input and prints the screen.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // With no argument the session starts in the Logo scene.
        Run(args.Length > 0 ? args[0] : "Logo", Console.In, Console.Out);
    }

    public static void Run(string scene, TextReader input, TextWriter output)
    {
        Start(scene);
        string line;
        // Engine.quit is tested before each read, so once a command makes a script quit, no
        // further line is consumed.
        while (!Engine.quit && (line = input.ReadLine()) != null)
        {
            Do(line, output);
        }
        if (Engine.quit)
        {
            output.WriteLine("The game quit.");
        }
    }

    public static void Start(string scene)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.Load(scene);
    }

    /// <summary>One typed line: click NAME, drag NAME DY, key escape or wait S.</summary>
    public static void Do(string line, TextWriter output)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // Find sees only active, undestroyed objects, so target is null both for one-word lines
        // and for names that are hidden or gone.
        GameObject target = words.Length > 1 ? Engine.Find(words[1]) : null;
        if (words[0] == "wait" && words.Length == 2)
        {
            // Engine.Run rounds the seconds to whole 60ths: wait 0.5 runs 30 frames, and wait
            // 0.001 runs none.
            Engine.Run(double.Parse(words[1], CultureInfo.InvariantCulture));
            Print(output, "");
        }
        else if (words[0] == "key" && words.Length == 2 && words[1] == "escape")
        {
            Engine.PressKey(KeyCode.Escape);
        }
        else if ((words[0] == "click" || words[0] == "drag") && target == null)
        {
            output.WriteLine("No active object is named " + (words.Length > 1 ? words[1] : "") + ".");
        }
        else if (words[0] == "click" && words.Length == 2)
        {
            Engine.Click(target);
        }
        else if (words[0] == "drag" && words.Length == 3)
        {
            float dy = float.Parse(words[2], CultureInfo.InvariantCulture);
            // The drag starts at the origin, and Press holds the object only if it has an enabled
            // Collider2D. Each frame then raises the mouse by a fifth of DY, so drag X 100 gives
            // 20, 40, 60, 80 and 100, and Frame sends OnMouseDrag to the held object each time.
            Input.mousePosition = new Vector3(0, 0);
            Engine.Press(target);
            for (int i = 1; i <= 5; i++)
            {
                Input.mousePosition = new Vector3(0, dy * i / 5);
                Engine.Frame();
            }
            // The screen is printed before Release, so it shows the state while the object is
            // still held.
            Print(output, " (while dragging)");
            Engine.Release();
        }
        else
        {
            output.WriteLine("Type: click NAME, drag NAME DY, key escape or wait S.");
        }
    }

    /// <summary>The stand-in renderer: the active objects as an indented tree.</summary>
    public static void Print(TextWriter output, string note)
    {
        output.WriteLine("=== " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " at " + Number(Engine.time) + " s" + note);
        foreach (GameObject root in Engine.Roots())
        {
            Print(output, root, "");
        }
    }

    static void Print(TextWriter output, GameObject gameObject, string indent)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        RectTransform rect = (RectTransform)gameObject.transform;
        StringBuilder line = new StringBuilder(indent + gameObject.name);
        if (rect.localPosition.x != 0 || rect.localPosition.y != 0)
        {
            line.Append(" at (" + Number(rect.localPosition.x) + ", " + Number(rect.localPosition.y) + ")");
        }
        // Scale is compared after formatting, so 0.999 prints as 1 and is left out; only the x
        // scale is shown.
        if (Number(rect.localScale.x) != "1")
        {
            line.Append(" scale " + Number(rect.localScale.x));
        }
        if (rect.sizeDelta.x != 0 || rect.sizeDelta.y != 0)
        {
            line.Append(" size (" + Number(rect.sizeDelta.x) + ", " + Number(rect.sizeDelta.y) + ")");
        }
        Text text = gameObject.GetComponent<Text>();
        if (text != null)
        {
            line.Append(" \"" + text.text.Replace("\n", " ") + "\" " + Name(text.color));
        }
        Image image = gameObject.GetComponent<Image>();
        if (image != null)
        {
            line.Append(" [fill " + Number(image.fillAmount) + ", " + Name(image.color) + "]");
        }
        Button button = gameObject.GetComponent<Button>();
        if (button != null && !button.interactable)
        {
            line.Append(" (not interactable)");
        }
        output.WriteLine(line);
        foreach (Transform child in gameObject.transform)
        {
            Print(output, child.gameObject, indent + "  ");
        }
    }

    /// <summary>
    /// Rounds to two places and drops trailing zeros: 2.50 gives 2.5, and 1.004 gives 1.
    /// </summary>
    static string Number(double value)
    {
        // Adding 0.0 turns a rounded -0 into 0.
        return (Math.Round(value, 2) + 0.0).ToString("0.##", CultureInfo.InvariantCulture);
    }

    static string Name(Color color)
    {
        string name = "rgb(" + Number(color.r) + ", " + Number(color.g) + ", " + Number(color.b) + ")";
        foreach ((string known, Color value) in new[] { ("white", Color.white), ("black", Color.black), ("red", Color.red), ("green", Color.green) })
        {
            // Colours match only on exact r, g and b values, and alpha is left out of the match.
            // Alpha is then appended unless it is exactly 1, so new Color(0, 0, 0, 0.5f) gives
            // black alpha 0.5.
            if (color.r == value.r && color.g == value.g && color.b == value.b)
            {
                name = known;
            }
        }
        return color.a == 1 ? name : name + " alpha " + Number(color.a);
    }
}
