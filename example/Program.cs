/*
 * Drives the game from a console. Main prints each scene load, registers the scenes with
 * preferences in PlayerPrefs.txt and loads scene 0. It then passes each non-blank input line that
 * does not start with # to Run. Run splits the line into a verb and the rest, acts through Engine
 * or through a scene's hold buttons, and returns a one-line report. Hold serves the hold, release
 * and press verbs, so a press is a hold, one 0.02 s step and a release. Show walks an object's
 * hierarchy depth first to print its state.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: a console host that does the engine's part. It registers the scenes, loads scene 0
/// and then steps frames while it reads typed commands, one a line, until input ends.
/// </summary>
public static class Program
{
    /// <summary>
    /// Returned for any verb Run does not know, including a misspelt one, so every verb listed here
    /// needs its own case in Run.
    /// </summary>
    private const string Help = "commands: wait SECONDS | hold KEY | release KEY | press KEY | click NAME | touch ID X Y | lift ID | show NAME";

    public static void Main()
    {
        // UTF-8 output keeps non-ASCII object names and labels, such as the store's item names,
        // readable in the console.
        Console.OutputEncoding = Encoding.UTF8;
        // Subscribed before LoadScene below, so a load that LoadScene reports is printed too.
        Engine.SceneLoaded += name => Console.WriteLine("scene: " + name);
        Scenes.Register("PlayerPrefs.txt");
        Engine.LoadScene(0);
        string line;
        // ReadLine returns null at end of input, which ends the loop. Blank lines and lines
        // starting with # are skipped and not echoed.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length > 0 && !line.StartsWith("#"))
            {
                // The command is echoed before its result, so a piped transcript pairs each input
                // with its reply.
                Console.WriteLine("> " + line);
                Console.WriteLine(Run(line));
            }
        }
    }

    /// <summary>
    /// Carries out one command and says what came of it.
    /// </summary>
    public static string Run(string line)
    {
        // RemoveEmptyEntries lets words be split by several spaces. An empty line gives no words
        // and words[0] throws, but Main only passes trimmed, non-empty lines.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // rest is everything after the verb with its inner spaces kept, so names with spaces
        // survive: "click Tutorial Ok" gives rest "Tutorial Ok".
        string rest = line.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "wait":
                // Invariant culture makes '.' the decimal point on any locale, so "wait 0.5" is
                // half a second. A malformed number throws out of Run.
                Engine.Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                return "waited " + rest + " s";
            case "hold":
            case "release":
                return Hold(rest, words[0] == "hold");
            case "press":
                // A press holds, steps one 0.02 s frame and then releases. The release's message
                // is dropped, and the hold's message has "held" turned into "pressed", so "press
                // Space" reports "pressed Space". An unknown name keeps its error text.
                string down = Hold(rest, true);
                Engine.Step(0.02f);
                Hold(rest, false);
                return down.Replace("held", "pressed");
            case "click":
                // GameObject.Find looks the object up by name. The click counts only when
                // Engine.Click returns true; otherwise one message covers both a missing object
                // and one that is not a clickable active button.
                GameObject target = GameObject.Find(rest);
                return target != null && Engine.Click(target) ? "clicked " + rest : rest + ": no active button to click";
            case "touch":
                // touch reads words 1 to 3 directly, so it needs an ID and both coordinates, or it
                // throws IndexOutOfRangeException. X and Y are parsed in invariant culture.
                Engine.SetTouch(int.Parse(words[1]), new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)));
                return "finger " + words[1] + " at " + words[2] + " " + words[3];
            case "lift":
                Engine.LiftTouch(int.Parse(rest));
                return "finger " + rest + " lifted";
            case "show":
                // Unlike click, show searches Engine.Objects with an exact, case-sensitive name
                // match and takes the first match.
                GameObject shown = Engine.Objects.Find(go => go.name == rest);
                // TrimEnd drops the newline that Show puts after its last line.
                return shown == null ? rest + ": no such object" : Show(shown, "").TrimEnd();
            default:
                return Help;
        }
    }

    /// <summary>
    /// A key by its KeyCode name, or an on-screen hold button (Dig, Left, Right) by its name.
    /// </summary>
    private static string Hold(string name, bool down)
    {
        KeyCode key;
        // Enum.TryParse with no ignore-case flag is case-sensitive, so "Space" is a key while
        // "space" falls through to the hold-button search. Numeric text also parses as a KeyCode.
        if (Enum.TryParse(name, out key))
        {
            if (down)
            {
                Engine.HoldKey(key);
            }
            else
            {
                Engine.ReleaseKey(key);
            }
            return (down ? "held " : "released ") + key;
        }
        // Hold buttons match their name ignoring case, but only while active in the hierarchy, so
        // "dig" finds Dig only while its HUD is showing.
        GameObject button = Engine.Objects.Find(go => go.activeInHierarchy && go.GetComponent<HoldButton>() != null && string.Equals(go.name, name, StringComparison.OrdinalIgnoreCase));
        if (button == null)
        {
            return name + ": no such key or hold button";
        }
        // The delegate is called directly, true for down and false for up, as a pointer trigger
        // would. In the Play scene it is the PlayerController method wired by Scenes.Hold.
        button.GetComponent<HoldButton>().onHold(down);
        return (down ? "held " : "released ") + button.name;
    }

    /// <summary>
    /// The object and its children, one line each: active, position and what its components show.
    /// </summary>
    public static string Show(GameObject go, string indent)
    {
        // Each line reads: indent, name, active state, then world x and y with at most two
        // decimals (3.4 prints "3.4", 2 prints "2"). Parts for each component follow.
        Vector3 p = go.transform.position;
        StringBuilder text = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "{0}{1} [{2}] ({3:0.##}, {4:0.##})", indent, go.name, go.activeInHierarchy ? "active" : "inactive", p.x, p.y));
        // Only a non-zero local z rotation is printed, rounded to whole degrees; the Player starts
        // at "turned 270".
        if (go.transform.localEulerAngles.z != 0)
        {
            text.AppendFormat(CultureInfo.InvariantCulture, " turned {0:0}", go.transform.localEulerAngles.z);
        }
        RectTransform rect = go.GetComponent<RectTransform>();
        if (rect != null)
        {
            text.AppendFormat(CultureInfo.InvariantCulture, " anchored ({0:0.##}, {1:0.##})", rect.anchoredPosition.x, rect.anchoredPosition.y);
        }
        Text label = go.GetComponent<Text>();
        Image image = go.GetComponent<Image>();
        Button button = go.GetComponent<Button>();
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        AudioSource source = go.GetComponent<AudioSource>();
        if (label != null)
        {
            text.AppendFormat(CultureInfo.InvariantCulture, " text \"{0}\" alpha {1:0.##}", label.text, label.color.a);
        }
        if (image != null)
        {
            text.AppendFormat(CultureInfo.InvariantCulture, " fill {0:0.##} alpha {1:0.##}", image.fillAmount, image.color.a);
            text.Append(image.sprite != null ? " sprite " + image.sprite.name : "");
        }
        if (button != null)
        {
            text.Append(button.interactable ? " interactable" : " not interactable");
        }
        if (sprite != null)
        {
            text.AppendFormat(CultureInfo.InvariantCulture, " sprite {0} alpha {1:0.##}", sprite.sprite == null ? "none" : sprite.sprite.name, sprite.color.a);
        }
        if (source != null)
        {
            text.AppendFormat(CultureInfo.InvariantCulture, " clip {0} {1} volume {2:0.##}", source.clip == null ? "none" : source.clip.name, source.isPlaying ? "playing" : "stopped", source.volume);
        }
        // The object's line ends before its children are appended in child order with two more
        // spaces of indent, which gives a depth-first tree.
        text.AppendLine();
        for (int i = 0; i < go.transform.childCount; i++)
        {
            text.Append(Show(go.transform.GetChild(i).gameObject, indent + "  "));
        }
        return text.ToString();
    }
}
