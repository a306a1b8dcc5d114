/*
 * Turns each typed command into a call on the engine and answers with text. Do splits the line on
 * spaces, picks the command by its first word and its word count, and reaches objects by name
 * through Find. Click calls a script method by reflection, and Show builds one line of state for
 * each active object. An exception inside a command is caught and answered as an "error:" line, so
 * a bad command does not end the input loop.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The host's commands, one a line: axis NAME VALUE, press NAME, click OBJECT METHOD [ARG], move OBJECT X Y Z,
// run SECONDS and show.
public static class Host
{
    /// <summary>
    /// Searches every registered object, hidden ones included, and takes the first with exactly
    /// that name; no match throws, which Do answers as an error line.
    /// </summary>
    public static GameObject Find(string name) =>
        Engine.Objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object " + name);

    /// <summary>
    /// Invariant culture, so "0.5" parses the same on any machine; text that is not a number throws
    /// FormatException, answered as an error line.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    // Answers with what show prints, a one-line complaint, or nothing.
    public static string Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null: return "";
                // The when guards send a known word with the wrong word count to default, so "run"
                // alone answers "unknown command: run".
                case "axis" when words.Length == 3: Input.SetAxis(words[1], Number(words[2])); return "";
                case "press" when words.Length == 2: Input.Press(words[1]); return "";
                case "click" when words.Length is 3 or 4: return Click(Find(words[1]), words[2], words.Skip(3).ToArray());
                case "move" when words.Length == 5:
                    Find(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
                    return "";
                case "run" when words.Length == 2: Engine.Run(Number(words[1])); return "";
                case "show" when words.Length == 1: return Show();
                default: return "unknown command: " + line;
            }
        }
        catch (Exception e)
        {
            // Invoke wraps a script's exception in TargetInvocationException, so the inner
            // exception's message is the one shown.
            return "error: " + (e.InnerException ?? e).Message;
        }
    }

    // What a UI button's click does: a public method of a script on that object. Answers with what it returns.
    static string Click(GameObject obj, string method, string[] args)
    {
        // Scripts are tried in the order they were added; the first with a public method of that
        // name and as many parameters as there are words is called, and no later script is tried.
        foreach (var script in obj.GetComponents<MonoBehaviour>())
        {
            var info = script.GetType().GetMethod(method);
            if (info == null || info.GetParameters().Length != args.Length) continue;
            var result = info.Invoke(script, info.GetParameters()
                .Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            return result?.ToString() ?? "";
        }
        return "no method " + method + " on " + obj.name;
    }

    static string Show() => string.Join("\n", Engine.Objects.Where(o => o.active).Select(o =>
    {
        var line = FormattableString.Invariant($"{o.name} at {o.transform.position} facing {o.transform.eulerAngles.y:0}");
        foreach (var script in o.GetComponents<MonoBehaviour>())
            foreach (var field in script.GetType().GetFields().Where(f => f.FieldType.IsPrimitive || f.FieldType == typeof(string)))
                line += FormattableString.Invariant($" {field.Name}={field.GetValue(script)}");
        var animator = o.GetComponent<Animator>();
        if (animator != null)
            foreach (var p in animator.parameters) line += $" {p.Key}={p.Value}";
        return line;
    }));
}
