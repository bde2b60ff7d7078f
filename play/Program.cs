// The start: does the host's part that Unity plays for this game. It loads scene 0, then runs frames
// of game time as typed commands ask and shows the screen in words. The game's log goes to standard error.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        bool quit = false;
        // Application.Quit only raises this event here, so a quit from a script takes effect in
        // this loop: no further command is read and a running wait stops early.
        Application.quitting += () => quit = true;
        Scenes.Register();
        // Register must run first, since Load looks up its builder in Engine.scenes.
        Engine.Load(Scenes.Menu);
        string line;
        // Reads one command per line until input ends or quit is set.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // Parses every word from index from onward with the invariant culture, so "0.5"
                // reads the same in any locale; a word that is not a number throws
                // FormatException, which the catch below turns into "Cannot do".
                float[] Numbers(int from) => words.Skip(from).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
                switch (words.FirstOrDefault())
                {
                    case null:
                        break;
                    case "quit":
                        quit = true;
                        break;
                    case "hold":
                        // An axis set this way stays held across frames until set again, and no
                        // frame runs here; "hold Horizontal 1" moves the player from the next step
                        // on.
                        Input.axes[words[1]] = Numbers(2)[0];
                        break;
                    case "press":
                        // The key counts as down only for the single Step that follows, because
                        // Step clears keysDown at its end.
                        Input.keysDown.Add(Enum.Parse<KeyCode>(words[1]));
                        Engine.Step();
                        break;
                    case "click":
                        var click = Numbers(1);
                        // "click 0 960 540" presses button 0 with the mouse at the screen's
                        // centre; with only the button number, the mouse keeps its last position.
                        Input.buttonsDown.Add((int)click[0]);
                        if (click.Length == 3)
                            Input.mousePosition = new Vector3(click[1], click[2]);
                        Engine.Step();
                        break;
                    case "call":
                        // Four numbers make the two points of DashTriggerMechanics.Dash.
                        var n = Numbers(3);
                        // "call DashTrigger Dash 0 0 3 4" sends the points (0, 0) and (3, 4); a
                        // single number is sent as a float, and any other count, none included,
                        // sends no argument.
                        object value = n.Length == 4 ? new object[] { new Vector2(n[0], n[1]), new Vector2(n[2], n[3]) } : n.Length == 1 ? n[0] : null;
                        // Find gives null when no active object has that name, and the
                        // NullReferenceException becomes "Cannot do".
                        GameObject.Find(words[1]).SendMessage(words[2], value);
                        Engine.Step();
                        break;
                    case "wait":
                        // Frames(1) is ceil(50 - 0.001) = 50, so "wait 1" runs 50 steps of 0.02 s.
                        for (int frames = Engine.Frames(Numbers(1)[0]); frames > 0 && !quit; frames--)
                            Engine.Step();
                        break;
                    case "show":
                        Console.Write(Show());
                        break;
                    default:
                        Console.WriteLine("Unknown command: " + line);
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is NullReferenceException)
            {
                Console.WriteLine("Cannot do: " + line);
            }
        }
    }

    // The screen in words: the scene, then each active object with its position and what it shows.
    public static string Show()
    {
        var screen = new StringBuilder($"scene {SceneManager.GetActiveScene().buildIndex}\n");
        foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            var t = o.transform;
            screen.Append($"{o.name} {(Vector2)t.position}");
            // Facing is printed only when the object is turned more than about 2.6 degrees away
            // from +x, where cos falls below .999.
            if (t.right.x < .999f)
                screen.Append($" facing {(Vector2)t.right}");
            if (t.localScale.x != 1 || t.localScale.y != 1)
                screen.Append($" scale {(Vector2)t.localScale}");
            if (o.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
                screen.Append(sprite.enabled ? $" sprite {sprite.color}{(sprite.flipY ? " flipY" : "")}" : " sprite off");
            if (o.GetComponent<Animator>() is Animator animator)
                screen.Append($" animator [{string.Join(" ", animator.bools.Where(b => b.Value).Select(b => b.Key).Concat(animator.triggers).Prepend(animator.state).Where(w => w != null))}]");
            if (o.GetComponent<Slider>() is Slider slider)
                screen.Append($" slider {slider.value}");
            if (o.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text)
                screen.Append($" text \"{text.text}\"");
            screen.AppendLine();
        }
        return screen.ToString();
    }
}
