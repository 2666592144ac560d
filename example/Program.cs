// The start: it does the engine's part for the game's scripts on the Unity stand-in in stubs/. It
// builds the two scenes, loads the first and runs frames, input, contacts and UI calls from the
// commands read on standard input, one a line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        // Number parsing and printing follow the invariant culture from here on, so "0.5" in a
        // command and the printed positions use a dot whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        // Only marks build index 0, the menu, as pending; the RunFrame below builds it at its
        // start and sends the Awakes and Starts, so the first command already finds its objects.
        SceneManager.LoadScene(0);
        Engine.RunFrame(Scenes.Frame);
        string line;
        // Stops at the end of input, or once a script's Application.Quit has set the flag.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // Methods reached by reflection throw a TargetInvocationException, so the inner
                // message is printed; a failing command leaves the loop running.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    public static void Run(string line)
    {
        // Runs of spaces count as one; a blank line gives no words, so FirstOrDefault yields null
        // and the command does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "wait":
                // Seconds become whole frames: "wait 0.1" gives 0.1 / 0.02 = 5 frames; a zero or
                // negative time runs none, and a quit requested during a frame stops the rest.
                for (int n = (int)Math.Round(float.Parse(words[1]) / Scenes.Frame); n > 0 && !Application.quitRequested; n--)
                    Engine.RunFrame(Scenes.Frame);
                break;
            case "hold":
                // The action counts as pressed in the next frame and stays held until a matching
                // release.
                Rewired.ReInput.players.GetPlayer(0).Press(words[1]);
                break;
            case "release":
                Rewired.ReInput.players.GetPlayer(0).Release(words[1]);
                break;
            case "key":
                // The name must match a KeyCode member exactly, or Enum.Parse throws.
                Input.Press(Enum.Parse<KeyCode>(words[1]));
                break;
            case "click":
                Click(Find(words[1]), words[2], words.Skip(3).ToArray());
                break;
            case "touch":
                // The words are the first object, the second object, then the normal's x and y as
                // seen from the first; the contact reports from the next fixed step.
                Engine.Touch(Find(words[1]), Find(words[2]), new Vector2(float.Parse(words[3]), float.Parse(words[4])));
                break;
            case "part":
                // Removes only contacts made with these two objects in this order.
                Engine.Part(Find(words[1]), Find(words[2]));
                break;
            case "show":
                Show(Find(words[1]));
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    // the first object of that name in the current scene, active or not
    public static GameObject Find(string name)
    {
        return SceneManager.objects.FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("no object " + name + " in this scene");
    }

    // calls a public method of a component on the object, as a UI event does
    static void Click(GameObject target, string methodName, string[] arguments)
    {
        foreach (Component c in target.GetComponents<Component>())
        {
            // Components are searched in the order they were added, Transform first, and the first
            // one with a public method of that name is called.
            MethodInfo method = c.GetType().GetMethod(methodName);
            if (method != null)
            {
                // Each word is converted to its parameter's type, so "2" becomes an int for an int
                // parameter; extra words are ignored and too few throw.
                method.Invoke(c, method.GetParameters().Select((p, i) => Convert.ChangeType(arguments[i], p.ParameterType)).ToArray());
                return;
            }
        }
        throw new ArgumentException("no method " + methodName + " on " + target.name);
    }

    // like the inspector's debug view
    static void Show(GameObject target)
    {
        Console.WriteLine(target.name + " active=" + target.activeSelf + " position=" + target.transform.position + " rotation=" + target.transform.localEulerAngles.z);
        foreach (Component c in target.GetComponents<Component>())
        {
            Console.WriteLine("  " + c.GetType().Name);
            // Climbs from the component's own type up to, but not including, Component, each level
            // listing only its own fields, so inherited fields such as enabled appear but
            // gameObject and name do not.
            for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    Console.WriteLine("    " + field.Name + " = " + Text(field.GetValue(c)));
        }
        // Only direct children are listed.
        foreach (Transform child in target.transform)
            Console.WriteLine("  child " + child.gameObject.name + " active=" + child.gameObject.activeSelf);
    }

    static string Text(object value)
    {
        // Components are tested before other engine objects because every Component is one too;
        // both print as a name rather than a type.
        if (value is Component component)
            return component.gameObject.name;
        if (value is UnityEngine.Object asset)
            return asset.name;
        // Strings are left out because they are enumerable themselves and would print as
        // characters.
        if (value is IEnumerable list && !(value is string))
            return "[" + string.Join(", ", list.Cast<object>().Select(Text)) + "]";
        return value?.ToString() ?? "null";
    }
}
