/*
 * Console driver for the headless game. Main reads its arguments, builds the scene and optionally
 * runs the launch while printing its progress. It then reads commands one per line from stdin or
 * from a file and prints what each one returns, saving PlayerPrefs at the end. Besides time,
 * pointer and click commands, a small reflection language (Type.member.method(args)) reads, calls
 * and assigns members of game and Unity types. Split cuts it into parts, Walk and Member evaluate
 * them in turn, and Holder supplies a singleton Instance where an instance member is read on a
 * bare type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Zenritix.Unity.UI;

/// <summary>
/// The host's part: builds the playing scene, runs the launch while the loading page shows its
/// progress, then runs frames and the commands read one a line (see README.md).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // Relative to the working directory; it is made absolute before Build, and --direct skips
        // both the Launcher and the launch.
        string data = "save";
        bool direct = false;
        TextReader input = Console.In;
        for (int i = 0; i < args.Length; i++)
        {
            // Any argument that is not an option is taken as a command file, and it replaces
            // stdin.
            if (args[i] == "--data") data = args[++i];
            else if (args[i] == "--direct") direct = true;
            else input = new StreamReader(args[i]);
        }
        PlayingScene.Build(Path.GetFullPath(data), !direct);
        if (!direct)
            Launch();
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped, and quit ends the loop before the
            // input does.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            try
            {
                Console.WriteLine(Run(line));
            }
            catch (Exception e)
            {
                // Invoke wraps an exception thrown inside a called member in
                // TargetInvocationException, so the inner message is printed. After an error the
                // loop goes on with the next line.
                Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
            }
        }
        // Reached after quit or at the end of input, so prefs changed by commands are written.
        PlayerPrefs.Save();
        return 0;
    }

    /// <summary>The launch, printing the loading page's progress as it grows.</summary>
    static void Launch()
    {
        // shown starts at -1, and -1 / 10 truncates to 0, so the first line comes at 10% or more.
        // Trace: 0.05 gives 5 (0 > 0, nothing printed), 0.12 prints 12%, 0.18 prints nothing, 1.0
        // prints 100%. Keeping the maximum means a dip in progress never prints again.
        int shown = -1;
        PlayingScene.Launch(value =>
        {
            int percent = (int)(value * 100);
            if (percent / 10 > shown / 10)
                Console.WriteLine("loading " + percent + "%");
            shown = Math.Max(shown, percent);
        });
        Console.WriteLine("loaded");
    }

    /// <summary>Runs one command; returns what it prints.</summary>
    public static string Run(string line)
    {
        // Splits only at the first space, so the command word is words[0] and everything after it
        // stays together in rest.
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                // The number is parsed with the invariant culture, so 0.5 reads the same on any
                // system locale.
                EngineHost.Run(Num(rest));
                return "ok";
            case "press":
            case "move":
                // The argument is a fraction of the screen width at mid-height: on a 1080-wide
                // screen, 0.25 puts the pointer at x = 270.
                Input.SetPointer(new Vector3(Num(rest) * Screen.width, Screen.height / 2f, 0), true);
                if (words[0] == "press")
                    EngineHost.Run(1f / 30); // a touch lasts a fixed step before it moves
                return "ok";
            case "release":
                // The pointer is released where it last was.
                Input.SetPointer(Input.mousePosition, false);
                return "ok";
            case "click":
                return NGUIHost.Click(rest) ? "ok" : "no active object " + rest;
            case "call":
                object value = Eval(rest, out bool isVoid);
                // A void method prints ok; any other method prints its result, even when that is
                // null.
                return isVoid ? "ok" : Show(value);
            case "set":
                // The value is the text after the last space, once a space is found outside
                // parentheses and quotes; for example, set GameContext.car_config car2 assigns
                // car2 to GameContext.car_config.
                int cut = Split(rest, ' ').Count > 1 ? rest.LastIndexOf(' ') : -1;
                Assign(rest.Substring(0, cut), rest.Substring(cut + 1));
                return "ok";
            case "screen":
                return ScreenText();
        }
        return "unknown command " + words[0];
    }

    static float Num(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static string Show(object value)
    {
        // A destroyed Unity object is tested false by its bool operator even though the reference
        // is not null, so it prints as null too.
        if (value is UnityEngine.Object o && !o) return "null";
        // The invariant culture makes 1.5 print as 1.5, never as 1,5.
        return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    /// <summary>The open forms and the text of their visible labels.</summary>
    static string ScreenText()
    {
        List<string> lines = new List<string>();
        foreach (UnityEngine.Object o in UnityEngine.Object.FindSceneObjectsOfType(typeof(BaseUIForm)))
        {
            BaseUIForm form = (BaseUIForm)o;
            if (!form.gameObject.activeInHierarchy) continue;
            // GetComponentsInChildren skips inactive labels by default, and empty texts are
            // dropped, so a form with no text prints as its name alone.
            string labels = string.Join(" | ", form.GetComponentsInChildren<UILabel>().Select(l => l.text).Where(t => !string.IsNullOrEmpty(t)));
            lines.Add("form " + form.name + (labels.Length > 0 ? ": " + labels : ""));
        }
        return lines.Count > 0 ? string.Join(Environment.NewLine, lines) : "no open form";
    }

    // ---- expressions: Type.member.member(args)... ----

    public static object Eval(string expr, out bool isVoid)
    {
        List<string> parts = Split(expr.Trim(), '.');
        return Walk(parts, parts.Count, out _, out isVoid);
    }

    static void Assign(string expr, string valueText)
    {
        List<string> parts = Split(expr.Trim(), '.');
        // Assign walks one part short, so the last part names the member to set on the object (or
        // type) reached.
        object target = Walk(parts, parts.Count - 1, out Type type, out _);
        string name = parts[parts.Count - 1];
        target = Holder(type, target, name);
        MemberInfo m = Lookup(type, name);
        if (m is FieldInfo f) f.SetValue(target, Arg(valueText, f.FieldType));
        else ((PropertyInfo)m).SetValue(target, Arg(valueText, ((PropertyInfo)m).PropertyType));
    }

    /// <summary>The value of parts[0].parts[1]...parts[end - 1], and its type (the named type for parts[0] alone).</summary>
    static object Walk(List<string> parts, int end, out Type type, out bool isVoid)
    {
        type = FindType(parts[0]);
        object target = null;
        isVoid = false;
        for (int i = 1; i < end; i++)
        {
            // At i == 1 a null target is expected, since the first member is read on the bare
            // type. After that a null stops the walk with the path so far: in A.b.c with b null,
            // the message is "A.b is null".
            if (i > 1 && target == null) throw new Exception(string.Join(".", parts.Take(i)) + " is null");
            target = Member(ref type, target, parts[i], out isVoid);
        }
        return target;
    }

    static MemberInfo Lookup(Type type, string name)
    {
        // The first match wins, and it may be a method; callers treat any member that is not a
        // field as a property.
        return type.GetMember(name, All).FirstOrDefault() ?? throw new Exception("no member " + name + " on " + type.Name);
    }

    static Type FindType(string name)
    {
        // The game assembly is searched first, top-level types only, then the assembly of
        // Application, nested types included. Only the short name is compared, so when two types
        // share a name the first one found wins.
        Type t = typeof(Control.GameManager).Assembly.GetTypes().FirstOrDefault(x => x.Name == name && !x.IsNested)
            ?? typeof(Application).Assembly.GetTypes().FirstOrDefault(x => x.Name == name);
        return t ?? throw new Exception("no type " + name);
    }

    /// <summary>
    /// Covers private and static members, and with FlattenHierarchy also the public and protected
    /// static members declared on base classes.
    /// </summary>
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

    /// <summary>
    /// The object a member is read on: the value itself, or for a type (no value yet) nothing for
    /// a static member and the type's singleton Instance for an instance member.
    /// </summary>
    static object Holder(Type type, object target, string name)
    {
        if (target != null) return target;
        MemberInfo m = type.GetMember(name, All).FirstOrDefault();
        bool isStatic = m is FieldInfo f ? f.IsStatic : m is PropertyInfo p ? p.GetMethod.IsStatic : m is MethodInfo mi && mi.IsStatic;
        if (isStatic) return null;
        // Instance is read as a static property; a type with no Instance, or one that is null,
        // ends with the "needs an instance" message.
        return type.GetProperty("Instance", All)?.GetValue(null) ?? throw new Exception(type.Name + "." + name + " needs an instance");
    }

    static object Member(ref Type type, object target, string part, out bool isVoid)
    {
        isVoid = false;
        int paren = part.IndexOf('(');
        string name = paren < 0 ? part : part.Substring(0, paren);
        target = Holder(type, target, name);
        object result;
        if (paren < 0)
        {
            MemberInfo m = Lookup(type, name);
            result = m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);
        }
        else
        {
            // Arguments are the text between the first '(' and the last ')', split at commas
            // outside nested parentheses and quotes, with empty pieces dropped, so Foo() passes
            // none. Among non-generic methods of that name, the one with the fewest parameters
            // that can take them wins. Only counts are compared: with M(int) and M(int, int = 0),
            // M(5) picks M(int).
            List<string> args = Split(part.Substring(paren + 1, part.LastIndexOf(')') - paren - 1), ',').Where(a => a.Trim().Length > 0).ToList();
            // Left-out trailing arguments take their defaults (optional, or an empty params array).
            MethodInfo method = type.GetMethods(All).Where(x => x.Name == name && !x.IsGenericMethod && x.GetParameters().Length >= args.Count
                    && x.GetParameters().Skip(args.Count).All(p => p.IsOptional || p.IsDefined(typeof(ParamArrayAttribute))))
                .OrderBy(x => x.GetParameters().Length).FirstOrDefault()
                ?? throw new Exception("no method " + name + "/" + args.Count + " on " + type.Name);
            ParameterInfo[] ps = method.GetParameters();
            object[] values = new object[ps.Length];
            // A parameter with no text takes its default if it is optional; otherwise it is the
            // params array, passed empty.
            for (int i = 0; i < values.Length; i++)
                values[i] = i < args.Count ? Arg(args[i].Trim(), ps[i].ParameterType)
                    : ps[i].IsOptional ? ps[i].DefaultValue : Array.CreateInstance(ps[i].ParameterType.GetElementType(), 0);
            result = method.Invoke(target, values);
            isVoid = method.ReturnType == typeof(void);
        }
        // The next part is looked up on the runtime type of the result, so members of a subclass
        // can be reached; a null result leaves object as the type.
        type = result?.GetType() ?? typeof(object);
        return result;
    }

    static object Arg(string text, Type type)
    {
        // Quoted text becomes a string without its quotes: "a b" gives a b.
        if (text.StartsWith("\"")) return text.Trim('"');
        // Text with a dot goes on to the later checks, so 1.5 for a string still becomes "1.5",
        // and A.b is evaluated.
        if (type == typeof(string) && !text.Contains('.')) return text; // a bare word, e.g. set GameContext.car_config car2
        // true and false become bool whatever the parameter type is.
        if (text == "true" || text == "false") return text == "true";
        if (type.IsEnum && !char.IsDigit(text[0])) return Enum.Parse(type, text);
        if (text.Length > 0 && (char.IsDigit(text[0]) || text[0] == '-'))
        {
            // Numbers are read as double and then converted, so an object parameter gets a double.
            // Convert rounds, so 2.7 for an int gives 3.
            double d = double.Parse(text, CultureInfo.InvariantCulture);
            if (type.IsEnum) return Enum.ToObject(type, (int)d);
            return Convert.ChangeType(d, type == typeof(object) ? typeof(double) : type, CultureInfo.InvariantCulture);
        }
        // Anything else is evaluated as an expression of its own, and its value is passed, for
        // example GameModel.Instance.
        return Eval(text, out _);
    }

    /// <summary>Splits at a separator that stands outside parentheses and quotes.</summary>
    static List<string> Split(string s, char sep)
    {
        List<string> parts = new List<string>();
        int depth = 0, start = 0;
        bool quoted = false;
        for (int i = 0; i < s.Length; i++)
        {
            char c = s[i];
            // A quote toggles quoting, so brackets and separators inside quotes are ignored.
            // Split("A.b(\"x.y\", C.d).e", '.') gives A, b("x.y", C.d) and e.
            if (c == '"') quoted = !quoted;
            else if (!quoted && c == '(') depth++;
            else if (!quoted && c == ')') depth--;
            else if (!quoted && depth == 0 && c == sep)
            {
                parts.Add(s.Substring(start, i - start));
                start = i + 1;
            }
        }
        // The last piece is always added, so text without a separator gives one element, and an
        // empty string gives one empty element.
        parts.Add(s.Substring(start));
        return parts;
    }
}
