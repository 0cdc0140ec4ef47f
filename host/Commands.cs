// The host's typed commands (one a line): wait, click, open, close, type, show, quit. A target is a
// component type name (the first of its kind in the scene, active objects first) or Name/Type (the
// component on the GameObject of that name).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns one typed line into an action on a scene component. Run splits off the command word. Parse
/// and Resolve then find the target component, and reflection reads or calls its fields, properties
/// and methods. Bad targets raise CommandError and bad numbers raise FormatException; Run prints
/// both as "error:" lines. Every command other than wait, quit, blank or unknown lines is followed
/// by Player.Frame, including those that only print "ignored:".
/// </summary>
public static class Commands
{
    // Set by `quit`; the program stops reading then.
    public static bool QuitRequested;

    /// <summary>
    /// Non-public members are included so private fields and properties can be reached. FindField
    /// and GetMember add DeclaredOnly and walk the base types themselves.
    /// </summary>
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// Keyed by the bare type name. A miss is stored as null, so TryGetValue succeeds for it and an
    /// unknown name is not scanned again.
    /// </summary>
    static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

    public static void Run(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with '#' return before the try block, so no frame runs
        // for them.
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return;
        }
        int space = line.IndexOf(' ');
        // The command word ends at the first space; with no space the whole line is the command
        // and rest is empty.
        string command = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        try
        {
            if (command == "wait")
            {
                // Parsed with the invariant culture. An empty or non-numeric rest throws
                // FormatException, which is printed below, and wait returns before Player.Frame.
                Player.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                return;
            }
            if (command == "quit")
            {
                // The flag is set after Player.Quit; Program checks it after Run returns and stops
                // reading input.
                Player.Quit();
                QuitRequested = true;
                return;
            }
            if (command == "click")
            {
                Click(rest);
            }
            else if (command == "open" || command == "close")
            {
                Open(rest, command == "open");
            }
            else if (command == "type")
            {
                TypeText(rest);
            }
            else if (command == "show")
            {
                Show(rest);
            }
            else
            {
                // An unknown command returns here, so no frame runs for it.
                Console.WriteLine("error: unknown command '" + command + "' (wait, click, open, close, type, show, quit)");
                return;
            }
        }
        catch (CommandError e)
        {
            // Only the two exception types caught here become printed errors; the command's frame
            // is then skipped.
            Console.WriteLine("error: " + e.Message);
            return;
        }
        catch (FormatException e)
        {
            Console.WriteLine("error: " + e.Message);
            return;
        }
        // Pending lifecycle calls and destroys settle, as after a click in the engine.
        Player.Frame();
    }

    /// <summary>
    /// Carries a message about bad input (unknown type, missing object or member, bad index). It is
    /// private and caught only in Run.
    /// </summary>
    class CommandError : Exception
    {
        public CommandError(string message) : base(message) { }
    }

    // ---- commands ----

    static void Click(string rest)
    {
        // Click needs a member, so "click SettingsPanel" without ".member" fails in Parse.
        Target t = Parse(rest, true);
        // Arguments are the words after the member, with repeated spaces dropped: "T.m  1  2"
        // gives ["1", "2"]. A single argument therefore cannot hold a space.
        string[] args = t.rest.Length == 0 ? new string[0] : t.rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The field is looked up before the method, so a Button field wins over a method of the
        // same name.
        FieldInfo field = FindField(t.component.GetType(), t.member);
        if (field != null && typeof(Button).IsAssignableFrom(field.FieldType))
        {
            Button button = (Button)field.GetValue(t.component);
            if (button == null)
            {
                throw new CommandError(t.text + " holds no button");
            }
            // A disabled, non-interactable or inactive button is not an error. The message says
            // "hidden" only when the button's object is inactive in the hierarchy, and "disabled"
            // otherwise.
            if (!button.enabled || !button.interactable || !button.gameObject.activeInHierarchy)
            {
                Console.WriteLine("ignored: " + t.text + " is " + (button.gameObject.activeInHierarchy ? "disabled" : "hidden"));
                return;
            }
            // Covers is filled by Scenes.Cover; while any cover object of this button is active,
            // the click is refused.
            if (Scenes.Covers.TryGetValue(button, out List<GameObject> covers) && covers.Exists(c => c.activeInHierarchy))
            {
                Console.WriteLine("ignored: " + t.text + " is covered");
                return;
            }
            Player.Guard(() => button.onClick.Invoke());
            return;
        }
        // The method is looked up by name together with the argument count, so overloads with
        // other counts are not taken.
        MethodInfo method = Player.FindMethod(t.component.GetType(), t.member, args.Length);
        if (method == null)
        {
            throw new CommandError(t.component.GetType().Name + " has no button field or method '" + t.member + "' taking " + args.Length + " argument(s)");
        }
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            // Each word is converted to its parameter's type. Only string and int are accepted:
            // "clickedPack 3" passes the int 3, and a word like "x" for an int throws
            // FormatException.
            values[i] = Convert(args[i], parameters[i].ParameterType);
        }
        Player.Guard(() => method.Invoke(t.component, values));
    }

    static void Open(string rest, bool active)
    {
        // With no member, the target component's own GameObject is toggled.
        Target t = Parse(rest, false);
        GameObject go = t.component.gameObject;
        if (t.member != null)
        {
            object value = GetMember(t.component, t.member);
            // A field holding plain null fails both type tests and is reported as not a GameObject
            // or component.
            if (value is GameObject g)
            {
                go = g;
            }
            else if (value is Component c)
            {
                go = c.gameObject;
            }
            else
            {
                throw new CommandError(t.text + " is not a GameObject or component");
            }
            // This catches an object the engine has destroyed, because UnityEngine.Object compares
            // equal to null once destroyed.
            if (go == null)
            {
                throw new CommandError(t.text + " is empty");
            }
        }
        Player.Guard(() => go.SetActive(active));
    }

    static void TypeText(string rest)
    {
        // Everything after the member becomes the text, spaces included: "type
        // SettingsPanel.playerNameField New Name" sets "New Name".
        Target t = Parse(rest, true);
        // The pattern fails on null. The added null test catches a destroyed InputField, which
        // still matches the pattern but equals null under Unity's comparison.
        if (!(GetMember(t.component, t.member) is InputField field) || field == null)
        {
            throw new CommandError(t.text + " is not an InputField");
        }
        if (!field.interactable || !field.gameObject.activeInHierarchy)
        {
            Console.WriteLine("ignored: " + t.text + " is " + (field.gameObject.activeInHierarchy ? "not interactable" : "hidden"));
            return;
        }
        // The text is set directly on the field; no other handler is called by this code.
        field.text = t.rest;
    }

    static void Show(string rest)
    {
        Target t = Parse(rest, false);
        object value = t.component;
        if (t.member != null)
        {
            // The member may be a dotted path walked one step at a time, with numbers indexing
            // lists. For example, "show UIManager.listMaps.0" reads the first map and prints
            // "True" right after the build. Words after the path are not used.
            foreach (string name in t.member.Split('.'))
            {
                value = GetMember(value, name);
            }
        }
        Console.WriteLine(Format(value));
    }

    // ---- targets ----

    class Target
    {
        /// <summary>
        /// The component the target resolved to; with a Name/ prefix it sits on an object of that
        /// name.
        /// </summary>
        public Component component;
        public string member;   // null when the target names only a component
        public string rest;     // what follows the target
        public string text;     // the target as typed
    }

    // Splits "T.m rest" or "Name/T.m rest" (names may hold spaces): the target ends at the first '.'
    // whose left side names a component, the member at the next space.
    static Target Parse(string rest, bool needMember)
    {
        // Each dot is tried from the left. In "UIManager.listMaps.0", the first head "UIManager"
        // names a component, so the member becomes "listMaps.0" and keeps its later dots.
        for (int dot = rest.IndexOf('.'); dot >= 0; dot = rest.IndexOf('.', dot + 1))
        {
            string head = rest.Substring(0, dot);
            // A bare type name cannot hold a space, so once the head holds one without a slash, no
            // later dot can end the target. With a slash, the object name before it may hold
            // spaces, as in "Tower Upgrade Menu/TowerUpgradeMenu.upgradeButton".
            if (head.IndexOf('/') < 0 && head.Contains(' '))
            {
                break;
            }
            // Only the text after the last slash is taken as the type, so an object name may
            // itself contain slashes.
            string typeName = head.Substring(head.LastIndexOf('/') + 1);
            if (FindType(typeName) == null)
            {
                // A dot whose left side is not a component type, such as one inside an object
                // name, is passed over and the next dot is tried.
                continue;
            }
            // The member stops at the first space after the dot. What follows is the command's
            // remaining text, for example click arguments or typed text.
            int end = rest.IndexOf(' ', dot);
            string member = end < 0 ? rest.Substring(dot + 1) : rest.Substring(dot + 1, end - dot - 1);
            return new Target
            {
                component = Resolve(head),
                member = member,
                rest = end < 0 ? "" : rest.Substring(end + 1),
                text = head + "." + member,
            };
        }
        // No dot named a type. The error quotes the text before the first dot, after any slash.
        int firstDot = rest.IndexOf('.');
        if (firstDot >= 0)
        {
            string head = rest.Substring(0, firstDot);
            throw new CommandError("no component type '" + head.Substring(head.LastIndexOf('/') + 1) + "'");
        }
        if (needMember)
        {
            throw new CommandError("expected Type.member or Name/Type.member, got '" + rest + "'");
        }
        // The whole rest is the spec here, so an object name with spaces works: "open Loading
        // Panel/Transform". Any trailing words become part of that name.
        return new Target { component = Resolve(rest), member = null, rest = "", text = rest };
    }

    /// <summary>
    /// Scans Player.Objects in order. It returns the first match whose object is active in the
    /// hierarchy; otherwise it returns the first inactive match, or throws when there is none.
    /// Object names must match exactly, so among objects sharing a name the order decides.
    /// </summary>
    static Component Resolve(string spec)
    {
        int slash = spec.LastIndexOf('/');
        string objectName = slash < 0 ? null : spec.Substring(0, slash);
        string typeName = spec.Substring(slash + 1);
        Type type = FindType(typeName);
        if (type == null)
        {
            throw new CommandError("no component type '" + typeName + "'");
        }
        Component found = null;
        foreach (GameObject go in Player.Objects)
        {
            if (objectName != null && go.name != objectName)
            {
                continue;
            }
            // This is the object's first component of that type.
            Component c = go.GetComponent(type);
            if (c == null)
            {
                continue;
            }
            if (go.activeInHierarchy)
            {
                return c;
            }
            if (found == null)
            {
                found = c;
            }
        }
        if (found == null)
        {
            throw new CommandError(objectName == null ? "no " + typeName + " in the scene" : "no " + typeName + " on an object named '" + objectName + "'");
        }
        return found;
    }

    /// <summary>
    /// Only Component subclasses qualify. Within one scan a later type with the same simple name
    /// overwrites an earlier one, and the assembly holding GameObject is searched after the one
    /// holding GameManager.
    /// </summary>
    static Type FindType(string name)
    {
        if (types.TryGetValue(name, out Type found))
        {
            return found;
        }
        foreach (Assembly assembly in new[] { typeof(GameManager).Assembly, typeof(GameObject).Assembly })
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (type.Name == name && typeof(Component).IsAssignableFrom(type))
                {
                    found = type;
                }
            }
        }
        // Both hits and misses are stored, so the assemblies are scanned once per name.
        return types[name] = found;
    }

    // ---- members and values ----

    static FieldInfo FindField(Type type, string name)
    {
        // Each class in the base chain is asked separately with DeclaredOnly, because reflection
        // does not return a base class's private fields from a derived type. A field in a derived
        // class hides a base field of the same name because it is checked first.
        for (; type != null; type = type.BaseType)
        {
            FieldInfo f = type.GetField(name, Members | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                return f;
            }
        }
        return null;
    }

    // A field or property of the value, or an element of a list by its index.
    static object GetMember(object value, string name)
    {
        // Null and destroyed objects stop a path walk with the member's name. For example, a null
        // field in "a.b" gives "'b' of null".
        if (value == null || (value is UnityEngine.Object o && o == null))
        {
            throw new CommandError("'" + name + "' of null");
        }
        // Lists are indexed only when the step parses as an integer. "listMaps.Count" falls
        // through to the property and gives the count.
        if (value is IList list && int.TryParse(name, out int index))
        {
            if (index < 0 || index >= list.Count)
            {
                // With five maps, "listMaps.5" fails with "index 5 out of range (count 5)".
                throw new CommandError("index " + index + " out of range (count " + list.Count + ")");
            }
            return list[index];
        }
        // Fields are tried before properties, so a field hides a property of the same name.
        FieldInfo field = FindField(value.GetType(), name);
        if (field != null)
        {
            return field.GetValue(value);
        }
        for (Type type = value.GetType(); type != null; type = type.BaseType)
        {
            PropertyInfo property = type.GetProperty(name, Members | BindingFlags.DeclaredOnly);
            // Indexers are skipped because they cannot be read without arguments.
            if (property != null && property.GetIndexParameters().Length == 0)
            {
                return property.GetValue(value);
            }
        }
        throw new CommandError(value.GetType().Name + " has no member '" + name + "'");
    }

    /// <summary>
    /// The order of the tests matters. Text, InputField and Slider print their value, while a
    /// GameObject prints its own active flag, not its name. So listMaps right after the build
    /// prints "[True, False, False, False, False]", since only the Dungeon map starts active.
    /// </summary>
    static string Format(object value)
    {
        if (value == null || (value is UnityEngine.Object o && o == null))
        {
            return "null";
        }
        if (value is Text text)
        {
            return text.text;
        }
        if (value is InputField input)
        {
            return input.text;
        }
        if (value is Slider slider)
        {
            // The float goes back through Format and ends in the invariant IFormattable branch.
            return Format(slider.value);
        }
        if (value is GameObject go)
        {
            return go.activeSelf.ToString();
        }
        if (value is UnityEngine.Object unityObject)
        {
            return unityObject.name;
        }
        if (value is string s)
        {
            return s;
        }
        if (value is IList list)
        {
            List<string> items = new List<string>();
            foreach (object item in list)
            {
                items.Add(Format(item));
            }
            return "[" + string.Join(", ", items) + "]";
        }
        if (value is IFormattable formattable)
        {
            // Invariant formatting prints 0.5 as "0.5" on any machine culture.
            return formattable.ToString(null, CultureInfo.InvariantCulture);
        }
        return value.ToString();
    }

    /// <summary>
    /// Only string and int parameters can be filled from words; any other type is a CommandError. A
    /// failing int.Parse throws FormatException, which Run prints.
    /// </summary>
    static object Convert(string arg, Type type)
    {
        if (type == typeof(string))
        {
            return arg;
        }
        if (type == typeof(int))
        {
            return int.Parse(arg, CultureInfo.InvariantCulture);
        }
        throw new CommandError("cannot pass '" + arg + "' as " + type.Name);
    }
}
