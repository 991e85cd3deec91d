// The typed commands: what the player's taps and eyes do.
//   call Type[#n].Method [args]   calls a method on the n-th active object having that component
//   set Type[#n].field value      sets a field (a Slider's value, an InputField's text)
//   show Type[#n].path            prints a field or property, dotted paths and static ones too
//   key KeyCode down|up, axis Name value, wait seconds, look
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Commands
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

    /// <summary>
    /// True only for exactly two words, wait followed by a number in invariant form, so "wait 0.5"
    /// gives 0.5, while "wait 0,5" or "wait" alone give false with seconds left at 0.
    /// </summary>
    public static bool IsWait(string line, out float seconds)
    {
        string[] words = Words(line);
        seconds = 0;
        return words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
    }

    /// <summary>Runs frames of a fixed length for the given seconds of game time (the tests' wait).</summary>
    public static void Wait(float seconds, float deltaTime = 1f / 30)
    {
        // Each pass advances game time by deltaTime, so with the default of a thirtieth of a
        // second Wait(1) runs about thirty frames; zero or negative seconds run none.
        for (float t = 0; t < seconds; t += deltaTime) Engine.Frame(deltaTime);
    }

    public static string Run(string line)
    {
        string[] words = Words(line);
        if (words.Length == 0) return "";
        try
        {
            switch (words[0])
            {
                case "call": return Call(words);
                // Splitting the trimmed line into at most three parts keeps the value whole, so
                // "set InputField.text two words" sets the text to "two words".
                case "set": return Set(line.Trim().Split(' ', 3));
                case "show": return Format(Show(words[1]));
                case "key":
                    // Any third word other than down releases the key; a missing word throws and
                    // is reported by the general catch.
                    Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]), words[2] == "down");
                    return "ok";
                case "axis":
                    // Every word between the command and the last forms the axis name, so "axis
                    // Mouse X 0.5" sets the axis "Mouse X" to 0.5.
                    Input.SetAxis(string.Join(" ", words[1..^1]), float.Parse(words[^1], CultureInfo.InvariantCulture));
                    return "ok";
                case "look": return Look();
                default: return "unknown command: " + words[0];
            }
        }
        catch (TargetInvocationException e) { return "error: " + e.InnerException; }
        catch (Exception e) { return "error: " + e.Message; }
    }

    static string[] Words(string line) { return line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries); }

    static string Call(string[] words)
    {
        Target target = Parse(words[1]);
        string[] args = words.Skip(2).ToArray();
        // Among methods of that name taking at least as many parameters as were typed, the one
        // with the fewest wins; Missing fills the rest, so typing no arguments can still reach a
        // one-parameter handler.
        MethodInfo method = target.Type.GetMethods(Any)
            .Where(m => m.Name == target.Member && m.GetParameters().Length >= args.Length)
            .OrderBy(m => m.GetParameters().Length).FirstOrDefault()
            ?? throw new ArgumentException("no method " + target.Member + " with " + args.Length + " arguments on " + target.Type.Name);
        object[] values = method.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : Missing(p)).ToArray();
        // The instance is looked up only for instance methods, so a static method runs even when
        // no object with that component is active.
        object result = method.Invoke(method.IsStatic ? null : target.Instance(), values);
        return method.ReturnType == typeof(void) ? "ok" : Format(result);
    }

    static string Set(string[] parts)
    {
        Target target = Parse(parts[1]);
        string value = parts.Length > 2 ? parts[2] : "";
        MemberInfo member = Member(target.Type, target.Member);
        object owner = IsStatic(member) ? null : target.Instance();
        object current = Get(member, owner);
        // When the member holds a Slider or an InputField, the widget's value or text changes
        // rather than the reference, so setting a Slider field to 0.5 moves that slider and leaves
        // the field pointing at it.
        if (current is Slider slider) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        else if (current is InputField field) field.text = value;
        else if (member is FieldInfo f) f.SetValue(owner, Convert(value, f.FieldType));
        else ((PropertyInfo)member).SetValue(owner, Convert(value, ((PropertyInfo)member).PropertyType));
        return "ok";
    }

    /// <summary>The value at Type[#n].a.b.c; the first member may be static.</summary>
    public static object Show(string path)
    {
        Target target = Parse(path);
        string[] names = target.Member.Split('.');
        MemberInfo first = Member(target.Type, names[0]);
        object value = Get(first, IsStatic(first) ? null : target.Instance());
        // Each later name is looked up on the runtime type of the value before it, so a path can
        // reach members of the actual object behind a field declared as a base type.
        foreach (string name in names.Skip(1))
        {
            if (value == null) throw new ArgumentException(name + " of null");
            value = Get(Member(value.GetType(), name), value);
        }
        return value;
    }

    static string Look()
    {
        var screen = new StringBuilder("-- " + SceneManager.GetActiveScene().name + " --");
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            // A text counts only when it is enabled, non-empty and not under a faded group; a
            // slider needs only to be outside a faded group.
            if (text.enabled && text.text != "" && Showing(text.transform)) screen.Append("\n  " + text.name + ": " + text.text);
        }
        foreach (Slider slider in Object.FindObjectsOfType<Slider>())
        {
            if (Showing(slider.transform)) screen.Append("\n  " + slider.name + ": " + Format(slider.value));
        }
        return screen.ToString();
    }

    /// <summary>Hidden when a CanvasGroup above it (its popup) is faded out.</summary>
    static bool Showing(Transform t)
    {
        // The walk starts at the object itself, so a faded CanvasGroup on the object hides it just
        // as one on any ancestor does.
        for (; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && group.alpha <= 0) return false;
        }
        return true;
    }

    class Target
    {
        public Type Type;
        public int Index;
        public string Member;

        public object Instance()
        {
            // IsInstanceOfType lets components of derived types match too; Index counts from zero
            // within this list.
            Component[] found = Object.FindObjectsOfType<Component>().Where(c => Type.IsInstanceOfType(c)).ToArray();
            if (Index >= found.Length) throw new ArgumentException("no active " + Type.Name + "#" + Index);
            return found[Index];
        }
    }

    static Target Parse(string text)
    {
        // For "Slider#2.value" the groups give Slider, 2 and value; without #n the index is 0, and
        // everything after the first dot, dots included, becomes the member.
        Match m = Regex.Match(text, @"^(\w+)(?:#(\d+))?\.(.+)$");
        if (!m.Success) throw new ArgumentException("expected Type[#n].member, got " + text);
        // The first type whose simple name matches is taken, searching the assembly holding Main3D
        // before the one holding GameObject.
        Type type = new[] { typeof(Main3D).Assembly, typeof(GameObject).Assembly }.SelectMany(a => a.GetTypes())
            .FirstOrDefault(t => t.Name == m.Groups[1].Value) ?? throw new ArgumentException("no type " + m.Groups[1].Value);
        return new Target { Type = type, Index = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0, Member = m.Groups[3].Value };
    }

    static MemberInfo Member(Type type, string name)
    {
        // A field wins over a property of the same name; Any lets private and static members be
        // found as well.
        return (MemberInfo)type.GetField(name, Any) ?? type.GetProperty(name, Any) ?? throw new ArgumentException("no member " + name + " on " + type.Name);
    }

    static bool IsStatic(MemberInfo m) { return m is FieldInfo f ? f.IsStatic : ((PropertyInfo)m).GetMethod.IsStatic; }

    static object Get(MemberInfo m, object owner) { return m is FieldInfo f ? f.GetValue(owner) : ((PropertyInfo)m).GetValue(owner); }

    static object Convert(string text, Type type)
    {
        if (type == typeof(string)) return text;
        if (type.IsEnum) return Enum.Parse(type, text, true);
        if (type == typeof(bool)) return bool.Parse(text);
        if (type.IsPrimitive) return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        if (type == typeof(GameObject)) return GameObject.Find(text);
        // Objects are found by name; a missing object gives null, and so does an object lacking
        // the component.
        if (typeof(Component).IsAssignableFrom(type)) return GameObject.Find(text)?.GetComponent(type);
        throw new ArgumentException("can't make a " + type.Name + " of " + text);
    }

    /// <summary>An argument not typed: its default, or a blank event object such as PointerEventData.</summary>
    static object Missing(ParameterInfo p)
    {
        if (p.HasDefaultValue) return p.DefaultValue;
        Type t = p.ParameterType;
        // Value types get their zero value; reference types get a new instance when a
        // parameterless constructor exists, and null otherwise.
        return t.IsValueType ? Activator.CreateInstance(t) : t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : null;
    }

    static string Format(object value)
    {
        switch (value)
        {
            case null: return "null";
            // A destroyed Unity object compares equal to null even though the reference is set,
            // and this case tells it apart from a plain null.
            case Object o when o == null: return "null (destroyed)";
            // Up to three decimals, with trailing zeros dropped: 0.33333 prints as 0.333 and 2
            // prints as 2.
            case float f: return f.ToString("0.###", CultureInfo.InvariantCulture);
            case string s: return s;
            // Strings are matched first so they aren't printed as lists of characters; other
            // sequences print their formatted items, as in [1, 2].
            case IEnumerable list: return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
            default: return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
