// The host's part of the program: it loads the first scene, runs frames and carries out typed lines as
// the user's hands would (a button calling a public method, a value typed into an input or a toggle,
// a message sent to a named object, waiting, quitting).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Start
{
    public class Host
    {
        /// <summary>
        /// Printed for any first word that is not a command.
        /// </summary>
        const string Help = "commands: call <Type> <Method> [args] | set <Type>.<field> <value> | send <Object> <Message> [arg] | gui <index> <text> | press <button> | point <x> <y> | wait <frames> | wait <seconds>s | quit";

        /// <summary>
        /// Once this is true, RunUntil and frame-count waits stop early.
        /// </summary>
        public bool Quit => quitTyped || EngineLoop.QuitRequested;
        bool quitTyped;

        /// <summary>
        /// Scenes are registered before the first load, which picks its scene by name; the default
        /// name is Scenes.Boot.
        /// </summary>
        public Host(string firstScene = Scenes.Boot)
        {
            Scenes.Register();
            SceneManager.LoadScene(firstScene);
        }

        /// <summary>Runs one frame, about 60 a second.</summary>
        public void Frame()
        {
            // Sleeps only for what is left of 1/60 s since the last frame, and a late frame is not
            // made up. On the first call lastFrame is still the default date, so there is no
            // sleep.
            var wait = lastFrame.AddSeconds(1.0 / 60) - DateTime.UtcNow;
            if (wait > TimeSpan.Zero)
            {
                System.Threading.Thread.Sleep(wait);
            }
            // Taken after the sleep, so the next wait counts from here.
            lastFrame = DateTime.UtcNow;
            EngineLoop.Frame();
        }
        DateTime lastFrame;

        /// <summary>Runs frames until the condition holds or the time is up; tells whether it held.</summary>
        public bool RunUntil(Func<bool> condition, double seconds = 10)
        {
            // The limit is wall-clock time, not frames. The condition is checked before each
            // frame, so a condition that already holds runs no frame and gives true.
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end || Quit)
                {
                    return false;
                }
                Frame();
            }
            return true;
        }

        /// <summary>Carries out one typed line.</summary>
        public void Do(string line)
        {
            var words = Split(line);
            if (words.Count == 0)
            {
                return;
            }
            // A failing line is printed, not thrown, so the session goes on; exception kinds
            // outside the two catches still propagate.
            try
            {
                switch (words[0])
                {
                    case "call":
                        Call(words[1], words[2], words.Skip(3).ToArray());
                        break;
                    case "set":
                        Set(words[1], words[2]);
                        break;
                    case "send":
                        var target = FindObject(words[1]);
                        // A fourth word is passed as a string argument, and any further words are
                        // ignored.
                        if (words.Count > 3)
                        {
                            target.SendMessage(words[2], words[3]);
                        }
                        else
                        {
                            target.SendMessage(words[2]);
                        }
                        break;
                    case "gui":
                        // A missing text sets the field to empty.
                        GUILayout.SetField(int.Parse(words[1]), words.Count > 2 ? words[2] : "");
                        break;
                    case "press":
                        GUILayout.Press(words[1]);
                        break;
                    case "wait":
                        Wait(words[1]);
                        break;
                    case "point":
                        // Parsed in the invariant culture, so "12.5" reads the same on any locale;
                        // z is always 0.
                        Input.mousePosition = new Vector3(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture), 0);
                        break;
                    case "quit":
                        quitTyped = true;
                        break;
                    default:
                        EngineLoop.Out.WriteLine(Help);
                        break;
                }
            }
            catch (TargetInvocationException e)
            {
                // A method run through reflection has its own exception wrapped, so the inner one
                // is printed.
                EngineLoop.Out.WriteLine(e.InnerException);
            }
            catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is FormatException || e is MissingMemberException)
            {
                // A short line lands here too: "call UIBank" with no method name indexes past the
                // word list, and ArgumentOutOfRangeException is an ArgumentException.
                EngineLoop.Out.WriteLine("? " + e.Message);
            }
        }

        void Wait(string amount)
        {
            // "wait 2s" runs frames for two seconds of wall time, with a limit one second beyond
            // that; a word without "s", such as "wait 30", counts frames instead.
            if (amount.EndsWith("s"))
            {
                var end = DateTime.UtcNow.AddSeconds(double.Parse(amount.TrimEnd('s'), System.Globalization.CultureInfo.InvariantCulture));
                RunUntil(() => DateTime.UtcNow >= end, double.Parse(amount.TrimEnd('s'), System.Globalization.CultureInfo.InvariantCulture) + 1);
                return;
            }
            // Zero or a negative count runs no frame.
            for (int i = int.Parse(amount); i > 0 && !Quit; i--)
            {
                Frame();
            }
        }

        void Call(string typeName, string methodName, string[] args)
        {
            var component = FindComponent(typeName);
            // Takes the first public instance method with this name whose required parameters are
            // no more than the args and whose total parameters are at least as many. Overloads are
            // not told apart by argument type. For example, one arg matches M(int a, int b = 2): 1
            // required ≤ 1 ≤ 2.
            var method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length)
                ?? throw new MissingMethodException(typeName, methodName);
            var parameters = method.GetParameters();
            var values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                // Trailing parameters with no arg take their declared default.
                values[i] = i < args.Length ? Convert(args[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
            }
            method.Invoke(component, values);
        }

        void Set(string path, string value)
        {
            var dot = path.IndexOf('.');
            if (dot < 0)
            {
                throw new ArgumentException("set <Type>.<field> <value>");
            }
            var component = FindComponent(path.Substring(0, dot));
            // Non-public instance fields are found as well.
            var field = component.GetType().GetField(path.Substring(dot + 1), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                ?? throw new MissingFieldException(path);
            var holder = field.GetValue(component);
            // If the field holds an NGUI input, toggle or popup, that widget's value is changed as
            // typing or clicking would do, and the field keeps its object. Any other value, null
            // included, replaces the field itself.
            switch (holder)
            {
                case UIInput input:
                    input.value = value;
                    break;
                case UIToggle toggle:
                    // Accepts true or false in any letter case; other text throws FormatException,
                    // which Do prints.
                    toggle.value = bool.Parse(value);
                    break;
                case UIPopupList popup:
                    popup.value = value;
                    break;
                default:
                    field.SetValue(component, Convert(value, field.FieldType));
                    break;
            }
        }

        static MonoBehaviour FindComponent(string typeName)
        {
            var type = FindType(typeName);
            // Unity's FindObjectOfType looks only at active objects.
            return UnityEngine.Object.FindObjectOfType(type) as MonoBehaviour
                ?? throw new InvalidOperationException("no live " + typeName);
        }

        static GameObject FindObject(string name)
        {
            // GameObject.Find also sees only active objects.
            return GameObject.Find(name) ?? throw new InvalidOperationException("no live object " + name);
        }

        static Type FindType(string name)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                // GetType needs the full name including any namespace. A type that is not a
                // Component is passed over and the search goes on.
                var type = assembly.GetType(name);
                if (type != null && typeof(Component).IsAssignableFrom(type))
                {
                    return type;
                }
            }
            throw new InvalidOperationException("unknown component " + name);
        }

        static object Convert(string text, Type type)
        {
            // The word is passed as it is.
            if (type == typeof(string) || type == typeof(object))
            {
                return text;
            }
            if (type.IsEnum)
            {
                // Case sensitive, and a number such as "1" is also taken.
                return Enum.Parse(type, text);
            }
            if (type == typeof(Vector3))
            {
                // Missing numbers become 0, so "3,4" gives (3,4,0) and "5" gives (5,0,0); numbers
                // past the third are dropped.
                var xyz = text.Split(',').Select(n => float.Parse(n, System.Globalization.CultureInfo.InvariantCulture)).Concat(new[] { 0f, 0f }).ToArray();
                return new Vector3(xyz[0], xyz[1], xyz[2]);
            }
            // Other types go through ChangeType in the invariant culture, so "1.5" reads as a
            // float the same everywhere.
            return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Splits a line into words; a word in double quotes may hold spaces.</summary>
        static List<string> Split(string line)
        {
            var words = new List<string>();
            var word = new System.Text.StringBuilder();
            // any marks a started word, so "" gives an empty word while a run of spaces gives
            // none.
            bool quoted = false, any = false;
            foreach (var c in line.Trim())
            {
                // Quotes switch quoting on and off and are left out of the word: say "a b"c gives
                // the words say and a bc.
                if (c == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (c == ' ' && !quoted)
                {
                    if (any)
                    {
                        words.Add(word.ToString());
                    }
                    word.Clear();
                    any = false;
                }
                else
                {
                    word.Append(c);
                    any = true;
                }
            }
            // A quote left open runs to the end of the line.
            if (any)
            {
                words.Add(word.ToString());
            }
            return words;
        }
    }
}
