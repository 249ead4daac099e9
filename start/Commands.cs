// The start's typed commands, in place of a screen and a finger: each line names an action and the
// objects it acts on. Objects are named by name or by the end of their path (Parent/child).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Commands
{
    /// <summary>
    /// Printed by help; angle brackets mark objects, square brackets mark optional words.
    /// </summary>
    public const string Help =
        "call <object> <method> [args...]   call a public method of a script on the object (what a button does)\n" +
        "type <object> <text...>            type text into an input field or text\n" +
        "tap <object>                       press and release a finger on the object\n" +
        "drag <from> <to> [via...]          press on one object, pass over the others, release on the last\n" +
        "key <KeyCode>                      press a key for one frame\n" +
        "open <object> | close <object>     show or hide an object, as a button wired to it does\n" +
        "wait <frames> | wait <seconds>s    let the game run\n" +
        "show                               print the texts on screen\n" +
        "board                              print the board: each row of fields, with who stands where\n" +
        "pause | resume                     the application goes to the background and back\n" +
        "quit";

    private readonly TextWriter output;

    public Commands(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>Carries out one line; false when it asks to quit.</summary>
    public bool Run(string line)
    {
        var words = Split(line);
        // A blank line, or one holding only an empty pair of quotes, does nothing and keeps the
        // session running.
        if (words.Count == 0) return true;
        try
        {
            switch (words[0])
            {
                // Object(words, 1) runs first, so a missing object is reported before a missing
                // method name; a missing method name makes words[2] throw
                // ArgumentOutOfRangeException, which the ArgumentException filter below prints.
                case "call": Call(Object(words, 1), words[2], words.Skip(3).ToArray()); break;
                // Split drops empty words, so runs of spaces come back as one space; quoting the
                // text keeps them.
                case "type": Type(Object(words, 1), string.Join(" ", words.Skip(2))); break;
                // A tap is a one-object drag: the object is pressed and released on itself, so it
                // also gets a click.
                case "tap": Drag(new[] { Object(words, 1) }); break;
                case "drag": Drag(Enumerable.Range(1, words.Count - 1).Select(i => Object(words, i)).ToArray()); break;
                case "open": SetActive(words, true); break;
                case "close": SetActive(words, false); break;
                // Key names match ignoring case; one frame runs after the press so scripts can see
                // it.
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); Engine.Frame(); break;
                case "wait": Wait(words.Count > 1 ? words[1] : "1"); break;
                case "show": Show(); break;
                case "board": Board(); break;
                case "pause": Engine.Broadcast("OnApplicationPause", true); break;
                case "resume": Engine.Broadcast("OnApplicationPause", false); break;
                case "help": output.WriteLine(Help); break;
                case "quit": return false;
                default: output.WriteLine("error: unknown command '" + words[0] + "' (help lists them)"); break;
            }
        }
        catch (CommandException e)
        {
            output.WriteLine("error: " + e.Message);
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException)
        {
            // Parsing failures: unknown enum or key names, numbers that do not parse or do not
            // fit, and indexes past the last word.
            output.WriteLine("error: " + e.Message);
        }
        catch (TargetInvocationException e)
        {
            // Reflection wraps whatever the called method threw; the inner exception is what the
            // user needs to see.
            output.WriteLine("error: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
        }
        // Errors leave the session open; only quit returns false.
        return true;
    }

    private class CommandException : Exception
    {
        public CommandException(string message) : base(message) { }
    }

    /// <summary>
    /// Splits on spaces outside double quotes; each quote toggles quoting and is dropped, and the
    /// appended space flushes the last word. Example: call Box Say "hello there" gives call, Box,
    /// Say and hello there.
    /// </summary>
    private static List<string> Split(string line)
    {
        var words = new List<string>();
        var quoted = false;
        var word = "";
        foreach (var c in line.Trim() + " ")
        {
            if (c == '"') quoted = !quoted;
            else if (c == ' ' && !quoted)
            {
                if (word.Length > 0) words.Add(word);
                word = "";
            }
            else word += c;
        }
        return words;
    }

    private static GameObject Object(List<string> words, int index)
    {
        if (words.Count <= index) throw new CommandException("an object name is missing");
        var found = Wiring.Find(words[index]);
        if (found == null) throw new CommandException("no active object named '" + words[index] + "'");
        return found;
    }

    private static void SetActive(List<string> words, bool active)
    {
        // Passes false to Wiring.Find, unlike Object, and keeps its own message; a missing word
        // reports an empty name.
        var target = words.Count > 1 ? Wiring.Find(words[1], false) : null;
        if (target == null) throw new CommandException("no object named '" + (words.Count > 1 ? words[1] : "") + "'");
        target.SetActive(active);
        Engine.Frame();
    }

    private void Call(GameObject target, string method, string[] args)
    {
        // Takes the first public instance method, on any MonoBehaviour of the object, whose name
        // and argument count match; between same-named overloads with that count, reflection's
        // order decides.
        foreach (var component in target.GetComponents<MonoBehaviour>())
            foreach (var m in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                var parameters = m.GetParameters();
                if (m.Name != method || parameters.Length != args.Length) continue;
                // For example, call Shop Buy 3 against Buy(int) converts the word 3 to the integer
                // 3.
                var values = parameters.Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                var result = m.Invoke(component, values);
                // Void methods print nothing; a null result prints an empty line.
                if (m.ReturnType != typeof(void)) output.WriteLine(result);
                Engine.Frame();
                return;
            }
        throw new CommandException("'" + target.name + "' has no public method " + method + " taking " + args.Length + " arguments");
    }

    private static object Convert(string text, System.Type type)
    {
        // Enums take member names ignoring case; the invariant culture makes 1.5 read as one and a
        // half whatever the machine's locale.
        if (type.IsEnum) return Enum.Parse(type, text, true);
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    private static void Type(GameObject target, string text)
    {
        // An InputField wins over a Text on the same object; the text is set directly, with no
        // keystroke events.
        var input = target.GetComponent<InputField>();
        if (input != null) input.text = text;
        else if (target.GetComponent<Text>() != null) target.GetComponent<Text>().text = text;
        else throw new CommandException("'" + target.name + "' takes no text");
        Engine.Frame();
    }

    /// <summary>A finger put down on the first object, moved over the others in turn and lifted over
    /// the last: enter and exit as it passes, up to the object pressed, a click when lifted where it
    /// was put down. A character stands for its avatar, which is what the finger touches.</summary>
    private static void Drag(GameObject[] path)
    {
        // Characters are swapped for their avatars before any event is sent.
        path = path.Select(Touched).ToArray();
        // pointerPress stays on the first object for the whole gesture, while pointerEnter follows
        // the finger.
        var data = new PointerEventData(EventSystem.current) { pointerPress = path[0], pointerEnter = path[0] };
        EventSystem.Execute<IPointerEnterHandler>(path[0], data, (h, d) => h.OnPointerEnter(d));
        EventSystem.Execute<IPointerDownHandler>(path[0], data, (h, d) => h.OnPointerDown(d));
        Engine.Frame();
        for (int i = 1; i < path.Length; i++)
        {
            EventSystem.Execute<IPointerExitHandler>(path[i - 1], data, (h, d) => h.OnPointerExit(d));
            data.pointerEnter = path[i];
            EventSystem.Execute<IPointerEnterHandler>(path[i], data, (h, d) => h.OnPointerEnter(d));
            Engine.Frame();
        }
        var last = path[path.Length - 1];
        // The release is recorded as a raycast hit on the last object, so the up handler on the
        // pressed object can see where the finger was lifted.
        data.pointerCurrentRaycast = new UnityEngine.EventSystems.RaycastResult { gameObject = last };
        EventSystem.Execute<IPointerUpHandler>(path[0], data, (h, d) => h.OnPointerUp(d));
        // Clicks only when released where pressed: a tap clicks, and a drag that ends elsewhere
        // does not.
        if (last == path[0]) EventSystem.Execute<IPointerClickHandler>(last, data, (h, d) => h.OnPointerClick(d));
        Engine.Frame();
    }

    private static GameObject Touched(GameObject target)
    {
        var character = target.GetComponent<CharacterData>();
        return character == null ? target : character.Avatar.gameObject;
    }

    /// <summary>The fields row by row from the top, each with its name and who stands on it.</summary>
    private void Board()
    {
        var fields = Engine.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Field>()).Where(f => f != null).ToList();
        if (fields.Count == 0) throw new CommandException("there is no board");
        // Rows are keyed by y in tenths, so y values of 0.48 and 0.52 both give key 5 and share a
        // row; rows print from the highest y down, and fields within a row print left to right.
        foreach (var row in fields.GroupBy(f => Mathf.RoundToInt(f.transform.position.y * 10)).OrderByDescending(r => r.Key))
            output.WriteLine(string.Join(" ", row.OrderBy(f => f.transform.position.x).Select(Describe)));
    }

    private static string Describe(Field field)
    {
        var character = field.Character;
        if (character == null) return field.name + (field.IsBlocked ? "[#]" : "[ ]");
        var side = character.OwnerPlayer == PlayerOnline.Instance ? "" : "enemy ";
        // The int cast drops the fraction, so health 12.7 prints as 12hp.
        return field.name + "[" + side + character.name + " " + (int)character.Health.CurrentValue + "hp]";
    }

    private static void Wait(string amount)
    {
        // A trailing s means seconds of game time on Time.time, so wait 2.5s runs until Time.time
        // reaches now plus 2.5; otherwise the amount counts frames.
        if (amount.EndsWith("s"))
        {
            var until = Time.time + float.Parse(amount.TrimEnd('s'), CultureInfo.InvariantCulture);
            Engine.RunUntil(() => Time.time >= until, 600);
        }
        else
        {
            var frames = int.Parse(amount);
            var end = Engine.FrameCount + frames;
            Engine.RunUntil(() => Engine.FrameCount >= end, 600);
        }
    }

    /// <summary>The texts on screen, each with its object's path, in the scene's order: active, not
    /// scaled to nothing (a closed dialog) and not faded out.</summary>
    private void Show()
    {
        foreach (var go in Engine.Objects().Where(g => g.activeInHierarchy && Visible(g.transform)))
        {
            // Alpha at or below 0.01 counts as faded out; newlines print as | so each text stays
            // on one line.
            foreach (var text in go.GetComponents<Text>().Where(t => t.enabled && t.text.Length > 0 && t.color.a > 0.01f))
                output.WriteLine(Wiring.PathOf(go.transform) + ": " + text.text.Replace("\n", " | "));
            foreach (var image in go.GetComponents<Image>().Where(i => i.enabled && i.sprite != null && i.color.a > 0.01f))
                output.WriteLine(Wiring.PathOf(go.transform) + " [image]: " + image.sprite.name);
            // Input fields print even when empty, so a blank field still shows.
            foreach (var input in go.GetComponents<InputField>())
                output.WriteLine(Wiring.PathOf(go.transform) + " [input]: " + input.text);
        }
    }

    private static bool Visible(Transform t)
    {
        // Any transform from the object up to the root with an x scale near zero hides it; Abs
        // keeps a mirrored negative scale visible, and only x is checked.
        for (; t != null; t = t.parent)
            if (Mathf.Abs(t.localScale.x) < 0.05f) return false;
        return true;
    }
}
