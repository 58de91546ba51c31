/*
 * Parses one typed line into an action on the running scenes, then advances the engine by one
 * frame of Frame seconds. Run dispatches on the first word. click and set find active objects by
 * name with Active and reach their members by reflection, where Value turns each word into the
 * parameter's or member's type. Bad input of the kinds Run filters is printed and the line is
 * skipped without a frame passing, so a typo does not stop the loop in Program. show prints the
 * active hierarchy through Show.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start's typed commands: what a person clicks, what the inspector or physics sets, what the
/// messaging server delivers, and the frames that pass. One frame runs after each command.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Thirty frames make one simulated second; wait turns its seconds into a count of steps of
    /// this length.
    /// </summary>
    public const float Frame = 1f / 30f;

    /// <summary>
    /// DeclaredOnly limits each lookup to one class, so Click and Set climb BaseType themselves.
    /// That way private members declared in base classes are found too, which NonPublic alone does
    /// not return for inherited types.
    /// </summary>
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>False once the game should end.</summary>
    public static bool Run(string line)
    {
        // Runs of spaces collapse, so "click  A  B" splits into three words. A blank or all-space
        // line returns true with no frame stepped.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        try
        {
            switch (words[0])
            {
                case "click":
                    // The form is click OBJECT METHOD ARGS..., where the remaining words become
                    // the method's arguments.
                    Click(Active(words[1]), words[2], words.Skip(3).ToArray());
                    break;
                case "set":
                    // The form is set OBJECT COMPONENT.MEMBER VALUE; joining the rest keeps any
                    // spaces inside the value.
                    Set(Active(words[1]), words[2], string.Join(" ", words.Skip(3)));
                    break;
                case "collide":
                    EngineHost.Collide(Active(words[1]), Active(words[2]));
                    break;
                case "token":
                    // token takes the whole rest of the line as one text.
                    FirebaseMessaging.DeliverToken(string.Join(" ", words.Skip(1)));
                    break;
                case "push":
                    // push passes the second word, then the rest of the line as a second text.
                    FirebaseMessaging.DeliverMessage(words[1], string.Join(" ", words.Skip(2)));
                    break;
                case "pause":
                case "resume":
                    // pause and resume both broadcast OnApplicationPause, with true only for
                    // pause.
                    EngineHost.Broadcast("OnApplicationPause", words[0] == "pause");
                    break;
                case "wait":
                    // The seconds become a rounded count of frames: "wait 1" steps 30 times, "wait
                    // 0.1" 3 times and "wait 0" not at all. This case returns early, so no extra
                    // frame follows.
                    for (int i = 0; i < Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Frame); i++)
                        EngineHost.Step(Frame);
                    return !EngineHost.QuitRequested;
                case "show":
                    // Starts from active root objects only; Show then walks down through children
                    // that are themselves active.
                    foreach (GameObject go in EngineHost.Objects.Where(go => go.transform.parent == null && go.activeInHierarchy))
                        Show(go.transform, "");
                    break;
                case "quit":
                    // quit ends the loop without stepping a frame; Program then saves PlayerPrefs.
                    return false;
                default:
                    throw new ArgumentException("unknown command: " + words[0]);
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            // IndexOutOfRangeException comes from a command with too few words, as "click Button"
            // reading words[2]. Exception types outside this filter are not caught here and leave
            // Run.
            Console.WriteLine(e is IndexOutOfRangeException ? "missing words in: " + line : e.Message);
            return true;
        }
        // Each command that gets through the switch costs exactly one frame, and a quit request
        // raised during that frame ends the loop.
        EngineHost.Step(Frame);
        return !EngineHost.QuitRequested;
    }

    static GameObject Active(string name)
    {
        // GameObject.Find only sees active objects, so a hidden panel's button can't be clicked or
        // set until the panel shows.
        return GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);
    }

    /// <summary>A button's call: the method on a component of the object, with its words as arguments.</summary>
    static void Click(GameObject go, string methodName, string[] words)
    {
        // Components are tried in their order on the object, each from its own class up to
        // MonoBehaviour. The first method whose name matches wins, and overloads are not told
        // apart.
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            for (Type type = mb.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(Members).FirstOrDefault(m => m.Name == methodName);
                if (method == null)
                    continue;
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    // A last text parameter takes the rest of the words.
                    string word = i == parameters.Length - 1 ? string.Join(" ", words.Skip(i)) : words.ElementAtOrDefault(i);
                    // A missing or empty word takes the parameter's default value, or null when it
                    // has none. With words ["3","big","red"] and two parameters, the first gets
                    // Value("3") and the second "big red".
                    args[i] = word == "" || word == null ? parameters[i].DefaultValue is DBNull ? null : parameters[i].DefaultValue : Value(word, parameters[i].ParameterType);
                }
                try
                {
                    // An exception thrown inside the called method is logged and the command still
                    // counts as done, so a frame still passes. Conversion errors raised earlier
                    // reach Run's filter instead.
                    method.Invoke(mb, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                }
                return;
            }
        }
        throw new ArgumentException(go.name + " has no method " + methodName);
    }

    /// <summary>What the inspector or physics sets: COMPONENT.MEMBER to a value.</summary>
    static void Set(GameObject go, string target, string word)
    {
        // "TCS_PlayerHandler.speed" splits into a component name and a member name. Without a dot,
        // parts[1] is out of range and Run reports missing words.
        string[] parts = target.Split('.');
        // Matches the component's exact class name, not a base class name, and takes the first
        // such component.
        Component component = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == parts[0])
            ?? throw new ArgumentException(go.name + " has no " + parts[0]);
        // At each level, from the component's class up to object, a field of that name is
        // preferred over a property.
        for (Type type = component.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(parts[1], Members);
            PropertyInfo property = type.GetProperty(parts[1], Members);
            if (field != null)
            {
                field.SetValue(component, Value(word, field.FieldType));
                return;
            }
            if (property != null)
            {
                property.SetValue(component, Value(word, property.PropertyType));
                return;
            }
        }
        throw new ArgumentException(parts[0] + " has no member " + parts[1]);
    }

    static object Value(string word, Type type)
    {
        if (type == typeof(string))
            return word;
        if (type == typeof(int))
            return int.Parse(word, CultureInfo.InvariantCulture);
        if (type == typeof(float))
            return float.Parse(word, CultureInfo.InvariantCulture);
        // bool.Parse accepts true or false in any letter case, while enum names must match exactly
        // because Enum.Parse is called case-sensitively.
        if (type == typeof(bool))
            return bool.Parse(word);
        if (type.IsEnum)
            return Enum.Parse(type, word);
        if (type == typeof(Vector3))
        {
            // Expects three comma-separated numbers, such as "1,0.5,-2"; fewer than three throws
            // IndexOutOfRangeException, which Run reports as missing words.
            float[] xyz = word.Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(xyz[0], xyz[1], xyz[2]);
        }
        if (type == typeof(GameObject))
            return EngineHost.Objects.FirstOrDefault(go => go.name == word) ?? throw new ArgumentException("no object " + word);
        throw new ArgumentException("can't give a " + type.Name);
    }

    static void Show(Transform t, string indent)
    {
        StringBuilder line = new StringBuilder(indent + t.name);
        foreach (Component component in t.gameObject.GetComponents<Component>())
        {
            if (component is Text text)
                line.Append(" \"" + text.text + "\"");
            if (component is Slider slider)
                line.Append(" slider=" + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            if (component is Image image)
                line.Append(" sprite=" + (image.sprite ? image.sprite.name : "none"));
            // A disabled behaviour is named after the line, as in "(TCS_Error off)".
            if (component is Behaviour behaviour && !behaviour.enabled)
                line.Append(" (" + component.GetType().Name + " off)");
        }
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            // Every parent reached here is already active in the hierarchy, so activeSelf is
            // enough to decide for its children.
            if (t.GetChild(i).gameObject.activeSelf)
                Show(t.GetChild(i), indent + "  ");
        }
    }
}
