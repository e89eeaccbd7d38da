/*
 * Drives a text console over the scene model: it registers the scenes, loads the main menu and
 * runs one frame, then turns each typed line into a wait, a SetActive switch or a reflective
 * method call on a named object. After each accepted line at least one more frame has run, and the
 * screen prints: the active object tree, then any log lines added since the last print. A line
 * that names nothing known prints a message instead, and nothing runs. Objects are looked up by
 * name, depth first over the active scene, so the first match wins.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: loads the main menu, then reads typed lines, "object method [argument]",
/// "object SetActive true|false" or "wait seconds", and prints the screen after each.
/// </summary>
public static class Program
{
    /// <summary>
    /// Count of Engine.Log entries already shown; print_screen prints only the entries past it and
    /// then moves it to the end.
    /// </summary>
    static int printed_log;

    public static void Main()
    {
        scenes.register();
        SceneManager.LoadScene("main_menu");
        // One frame runs before the first print, so Start has been called on the menu's behaviours
        // and their log lines appear.
        Engine.Step();
        print_screen();
        string line;
        // Stops at end of input, or once Engine.Quitting is set by something the last line ran.
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string said = run(words);
            // Every message is returned before anything runs, so no frame has passed and the
            // screen is not reprinted.
            if (said != null)
            {
                Console.WriteLine(said);
                continue;
            }
            print_screen();
        }
    }

    /// <summary>
    /// Walks every root depth first, parents before children, and returns the first name match.
    /// With active_only false an inactive object can be found, which SetActive needs in order to
    /// switch one on.
    /// </summary>
    static GameObject find(string name, bool active_only) =>
        SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(all_below)
            .FirstOrDefault(obj => obj.name == name && (obj.activeInHierarchy || !active_only));

    public static System.Collections.Generic.IEnumerable<GameObject> all_below(GameObject obj) =>
        new[] { obj }.Concat(Enumerable.Range(0, obj.transform.childCount).SelectMany(i => all_below(obj.transform.GetChild(i).gameObject)));

    /// <summary>Runs one typed line; returns what to say instead when it names nothing known.</summary>
    static string run(string[] words)
    {
        // The number is read in invariant culture, with a dot as the decimal point. A line such as
        // "wait abc" falls through and is treated as an object named wait.
        if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // Rounds up to whole frames, with a minimum of one. With FrameTime 0.02, "wait 0.03"
            // gives 1.5 and so 2 frames, and "wait 0" still runs 1.
            Engine.Step(Math.Max(1, (int)Math.Ceiling(seconds / Engine.FrameTime)));
            return null;
        }
        if (words.Length < 2) return "type: <object> <method> [argument], <object> SetActive true|false, or wait <seconds>";
        if (words[1] == "SetActive")
        {
            var target = find(words[0], false);
            if (target == null) return "no object named " + words[0];
            // Any third word other than exactly true, or no third word at all, switches the object
            // off.
            target.SetActive(words.Length > 2 && words[2] == "true");
            Engine.Step();
            return null;
        }
        // Unlike SetActive, a method call needs the object to be active in the hierarchy.
        var active = find(words[0], true);
        if (active == null) return "no active object named " + words[0];
        // Every MonoBehaviour on the object that has a public instance method of that name is
        // collected. The method must be declared in a subclass, so MonoBehaviour's own members,
        // such as StartCoroutine, are excluded. It must take one parameter if an argument was
        // typed, and none otherwise.
        var calls = active.GetComponents<MonoBehaviour>()
            .Select(component => (component, method: component.GetType().GetMethod(words[1], BindingFlags.Public | BindingFlags.Instance)))
            .Where(c => c.method != null && c.method.DeclaringType.IsSubclassOf(typeof(MonoBehaviour)) && c.method.GetParameters().Length == (words.Length > 2 ? 1 : 0))
            .ToList();
        if (calls.Count == 0) return words[0] + " has no method " + words[1] + (words.Length > 2 ? " taking an argument" : "");
        foreach (var (component, method) in calls)
        {
            try
            {
                // The word is converted to each method's own parameter type, so two components can
                // receive it as different types.
                method.Invoke(component, words.Length > 2 ? new[] { argument(method.GetParameters()[0].ParameterType, words[2]) } : null);
            }
            catch (Exception e)
            {
                // Invoke wraps the method's exception in TargetInvocationException, so the inner
                // one is logged. A conversion failure from argument arrives unwrapped, and the
                // loop goes on to the next component.
                var error = e is TargetInvocationException ? e.InnerException : e;
                Debug.LogError(error.GetType().Name + ": " + error.Message);
            }
        }
        Engine.Step();
        return null;
    }

    static object argument(Type type, string word)
    {
        // Looks the name up with inactive objects included; an unknown name throws, and run logs
        // it.
        if (type == typeof(GameObject)) return find(word, false) ?? throw new ArgumentException("no object named " + word);
        if (type == typeof(string)) return word;
        // Converts with invariant culture, so "3" becomes int 3 and "true" a bool. A word that
        // does not parse throws, and run logs the error.
        return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }

    /// <summary>The plain stand-in for the renderer: the active objects as a tree, then the new log lines.</summary>
    static void print_screen()
    {
        Console.WriteLine("---- screen: " + SceneManager.GetActiveScene().name);
        foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects())
            print_object(root, 0);
        foreach (var logged in Engine.Log.Skip(printed_log))
            Console.WriteLine("* " + logged);
        printed_log = Engine.Log.Count;
    }

    static void print_object(GameObject obj, int depth)
    {
        // Returning here hides the whole subtree, since the children are never visited.
        if (!obj.activeInHierarchy) return;
        string line = new string(' ', depth * 2) + obj.name;
        var label = obj.GetComponent<Text>();
        if (label != null) line += " \"" + label.text + "\"";
        var picture = obj.GetComponent<Image>();
        if (picture != null)
            line += string.Format(CultureInfo.InvariantCulture, " [{0} fill {1:0.##} alpha {2:0.##}]", picture.sprite?.name, picture.fillAmount, picture.color.a);
        var scale = obj.transform.localScale;
        // Any axis other than 1 adds the scale, but only x is printed.
        if (scale.x != 1f || scale.y != 1f || scale.z != 1f)
            line += string.Format(CultureInfo.InvariantCulture, " scale {0:0.##}", scale.x);
        Console.WriteLine(line);
        for (int i = 0; i < obj.transform.childCount; i++)
            print_object(obj.transform.GetChild(i).gameObject, depth + 1);
    }
}
