// The player's typed commands: what a touch or the Lua scripts would do.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Every command goes through Execute, which splits off the verb, runs the handler and then
    /// lets SettleSeconds of frames pass. Handlers find objects by path through Find and Walk. Call
    /// reaches any static member, or a component's instance member, by reflection and turns its
    /// typed words into values with Convert.
    /// </summary>
    public static class Shell
    {
        /// <summary>Game seconds of frames run after each command.</summary>
        public static float SettleSeconds = 0.3f;

        public const string Help = @"commands:
  tree [PATH]             the active hierarchy (with texts)
  click PATH              a tap on the object
  type PATH TEXT          types into an InputField
  drag PATH DX DY [DROP]  drags the object by DX,DY (over DROP, where it is dropped)
  pinch FROM TO [SECONDS] two fingers whose distance goes from FROM to TO pixels
  key NAME [SECONDS]      holds a key (a KeyCode name) for that long
  show PATH [off]         switches an object on (or off)
  wait SECONDS            runs frames
  call Type.Member ARGS   calls a static method, or sets (shows) a static field
                          (a component's instance member: on the scene's instance)
  lua CHUNK               runs Lua in the main Lua state
  quit";

        /// <summary>Runs one command line; returns what it prints.</summary>
        public static string Execute(string line)
        {
            // Only the first space splits the verb from the rest, which is trimmed and passed
            // whole; e.g. 'drag  A 5 0' gives cmd drag and rest 'A 5 0'.
            line = line.Trim();
            // Empty lines and lines starting with # print nothing and run no frames.
            if (line == "" || line.StartsWith("#")) return "";
            var sp = line.IndexOf(' ');
            var cmd = sp < 0 ? line : line.Substring(0, sp);
            var rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            try
            {
                string output;
                switch (cmd)
                {
                    case "tree": output = Tree(rest); break;
                    case "click": output = Click(rest); break;
                    case "type": output = TypeText(rest); break;
                    case "drag": output = Drag(rest); break;
                    case "pinch": output = Pinch(rest); break;
                    case "key": output = Key(rest); break;
                    case "show": output = ShowObject(rest); break;
                    // wait runs its own frames and returns before the settle frames, so it adds no
                    // extra time.
                    case "wait": Runtime.Run(float.Parse(rest, CultureInfo.InvariantCulture)); return "";
                    case "call": output = Call(rest); break;
                    case "lua": output = Lua(rest); break;
                    case "help": return Help;
                    default: return "unknown command: " + cmd + "\n" + Help;
                }
                // Runs after the handler, so whatever it started has game time to act before the
                // next command. help, unknown commands and errors return before this and run no
                // frames.
                Runtime.Run(SettleSeconds);
                return output;
            }
            catch (Exception e)
            {
                // An exception thrown inside a method called by reflection arrives wrapped in
                // TargetInvocationException, so the inner one is reported to name the real error.
                var inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                // Only the first stack-trace line is kept, which is the method that threw.
                var at = inner.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
                return "error: " + inner.GetType().Name + ": " + inner.Message + (at == null ? "" : " (" + at + ")");
            }
        }

        /// <summary>An object by path: "Root/Child/..." from a scene root, or a bare name anywhere.</summary>
        public static GameObject Find(string path, bool includeInactive = false)
        {
            // Slashes at either end are dropped, so '/Canvas/Panel/' and 'Canvas/Panel' find the
            // same object.
            path = path.Trim().Trim('/');
            var parts = path.Split('/');
            // Several roots may share a name, so each is tried in turn until one yields an object
            // along the whole path.
            foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                if (root.name != parts[0]) continue;
                var t = Walk(root.transform, parts, 1, includeInactive);
                if (t != null) return t.gameObject;
            }
            // Only a single name with no slash falls back to a depth-first search of every root
            // for the first object of that name. A longer path has no fallback.
            if (parts.Length == 1)
                foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects())
                    foreach (var t in root.GetComponentsInChildren<Transform>(includeInactive))
                        if (t.name == path) return t.gameObject;
            return null;
        }
        /// <summary>Follows the path; among children of the same name an active one is taken first,
        /// and "Name#N" takes the Nth (from 0) of them.</summary>
        static Transform Walk(Transform t, string[] parts, int i, bool includeInactive)
        {
            // The end of the path counts only if the object is active in the hierarchy, unless
            // inactive ones are allowed. A null makes the caller try the next sibling of the same
            // name.
            if (i == parts.Length) return includeInactive || t.gameObject.activeInHierarchy ? t : null;
            var name = parts[i];
            int nth = -1, hash = name.LastIndexOf('#');
            // 'Item#2' takes the third child named Item. A # at the start of a name stays part of
            // the name.
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth)) name = name.Substring(0, hash);
            var same = t.Cast<Transform>().Where(c => c.name == name).ToList();
            // With an index only that one sibling is tried. An index past the last one leaves no
            // candidate, so the path fails.
            if (nth >= 0) same = same.Skip(nth).Take(1).ToList();
            // OrderBy is stable, so self-active children come first and sibling order holds within
            // each group; e.g. with Item (off) then Item (on), the second is tried first.
            foreach (var c in same.OrderBy(c => c.gameObject.activeSelf ? 0 : 1))
            {
                var hit = Walk(c, parts, i + 1, includeInactive);
                if (hit != null) return hit;
            }
            return null;
        }
        /// <summary>
        /// A failed lookup becomes an ArgumentException, which Execute prints as an error line. The
        /// message tells whether inactive objects were searched.
        /// </summary>
        static GameObject Need(string path, bool includeInactive = false) =>
            Find(path, includeInactive) ?? throw new ArgumentException((includeInactive ? "no object at " : "no active object at ") + path);

        public static string Tree(string path)
        {
            var sb = new StringBuilder();
            // With no path every root of the active scene is printed. A path is looked up
            // including inactive objects.
            if (path == "")
                foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects()) Print(root, 0, sb);
            else Print(Need(path, true), 0, sb);
            // TrimEnd drops the newline after the last object.
            return sb.ToString().TrimEnd();
        }
        static void Print(GameObject go, int depth, StringBuilder sb)
        {
            // An object switched off is left out together with all its children.
            if (!go.activeSelf) return;
            sb.Append(new string(' ', depth * 2)).Append(go.name);
            // Transform and RectTransform are left out. Other components are listed by class name,
            // e.g. 'Start [Image, Button]'.
            var comps = go.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name).ToArray();
            if (comps.Length > 0) sb.Append(" [").Append(string.Join(", ", comps)).Append(']');
            var text = go.GetComponent<Text>();
            // Newlines inside a Text are escaped so each object stays on one output line. A
            // disabled Text component is marked (hidden).
            if (text != null) sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"').Append(text.enabled ? "" : " (hidden)");
            var input = go.GetComponent<InputField>();
            if (input != null) sb.Append(" input=\"").Append(input.text).Append('"');
            var toggle = go.GetComponent<Toggle>();
            if (toggle != null) sb.Append(toggle.isOn ? " (on)" : " (off)");
            var sel = go.GetComponent<Selectable>();
            // Any Selectable, such as a Button, Toggle or InputField, is marked (disabled) when it
            // is not interactable.
            if (sel != null && !sel.interactable) sb.Append(" (disabled)");
            var skeleton = go.GetComponent<Spine.Unity.SkeletonGraphic>();
            // anim is the last entry of the animation state's History, or empty when there is
            // none.
            if (skeleton != null) sb.Append(" skin=").Append(skeleton.Skeleton.SkinName).Append(" anim=").Append(skeleton.AnimationState.History.LastOrDefault() ?? "");
            var mesh = go.GetComponent<MeshFilter>();
            if (mesh != null && mesh.mesh != null) sb.Append(" verts=").Append(mesh.mesh.vertexCount);
            var image = go.GetComponent<Image>();
            if (image != null && image.sprite != null) sb.Append(" sprite=").Append(image.sprite.name);
            sb.Append('\n');
            // Each level of children is indented two more spaces.
            foreach (Transform c in go.transform) Print(c.gameObject, depth + 1, sb);
        }

        /// <summary>
        /// Counts pointers, so the x offset from the screen centre cycles 1, 2 … 49, 0.
        /// </summary>
        static int touches;
        /// <summary>Each touch starts at a slightly different point, as a finger does.</summary>
        static PointerEventData Pointer(GameObject go) => new PointerEventData(EventSystem.current) { pointerEnter = go, pointerPress = go, position = new Vector2(Screen.width / 2f + (++touches % 50), Screen.height / 2f) };

        static string Click(string path)
        {
            var go = Need(path);
            var e = Pointer(go);
            // Down, up and click each go up the hierarchy from the object to the first handler, as
            // a real tap does. ExecuteHierarchy returns the object that handled the event, or
            // null.
            var down = ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerDownHandler);
            var up = ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerUpHandler);
            var hit = ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerClickHandler);
            // A miss is reported only when none of the three events found a handler.
            return hit == null && down == null && up == null ? "nothing took the click on " + path : "";
        }

        static string TypeText(string rest)
        {
            var sp = rest.IndexOf(' ');
            var path = sp < 0 ? rest : rest.Substring(0, sp);
            var input = Need(path).GetComponent<InputField>() ?? throw new ArgumentException(path + " has no InputField");
            // The text is everything after the first space, spaces included and not quoted. It is
            // empty when no text is given.
            input.Type(sp < 0 ? "" : rest.Substring(sp + 1));
            return "";
        }

        static string Drag(string rest)
        {
            // Tokens lets a path that holds spaces be quoted.
            var a = Tokens(rest);
            var go = Need(a[0]);
            var delta = new Vector2(float.Parse(a[1], CultureInfo.InvariantCulture), float.Parse(a[2], CultureInfo.InvariantCulture));
            // The drop target is looked up before any event is sent, so a wrong target fails
            // without starting a drag.
            var drop = a.Count > 3 ? Need(a[3]) : null;
            var e = Pointer(go);
            // pressPosition keeps the start point while position moves with each step.
            e.pressPosition = e.position;
            ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.beginDragHandler);
            e.dragging = true;
            const int steps = 5;
            for (int i = 0; i < steps; i++)
            {
                // The offset is split over five frames; e.g. DX 100 and DY 0 move 20 pixels a step
                // and end 100 pixels from the start.
                e.delta = delta / steps;
                e.position += e.delta;
                // Only the last step puts the pointer over the drop target, just before the drop.
                if (drop != null && i == steps - 1) e.pointerEnter = drop;
                ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.dragHandler);
                // A frame between steps lets Update code follow the drag.
                Runtime.Frame();
            }
            // The drop goes up the target's hierarchy, not the dragged object's, and comes before
            // endDrag, the order Unity's input module uses.
            if (drop != null) ExecuteEvents.ExecuteHierarchy(drop, e, ExecuteEvents.dropHandler);
            ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.endDragHandler);
            e.dragging = false;
            ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerUpHandler);
            return "";
        }

        /// <summary>Two fingers about the screen's centre, one frame a step, then lifted.</summary>
        static string Pinch(string rest)
        {
            var a = Tokens(rest).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            // The seconds default to 0.5 and become a frame count of at least two, so the first
            // and last frames hit FROM and TO exactly.
            int frames = Math.Max(2, (int)Math.Round((a.Length > 2 ? a[2] : 0.5f) / Runtime.FrameTime));
            var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
            for (int i = 0; i < frames; i++)
            {
                // d moves evenly from FROM to TO; e.g. 100 to 300 over 3 frames gives 100, 200,
                // 300.
                float d = a[0] + (a[1] - a[0]) * i / (frames - 1);
                // The touches sit d/2 left and right of the centre on one line, so they are d
                // apart.
                Input.touches = new[] { new Touch { position = centre - new Vector2(d / 2, 0) }, new Touch { position = centre + new Vector2(d / 2, 0) } };
                Runtime.Frame();
            }
            // Clearing the touches lifts both fingers. Otherwise they would stay down in later
            // frames.
            Input.touches = new Touch[0];
            return "";
        }

        /// <summary>Holds the key for the frames of SECONDS (one frame when none is given).</summary>
        static string Key(string rest)
        {
            var a = Tokens(rest);
            // The name must match a KeyCode member exactly, case included.
            var key = (KeyCode)Enum.Parse(typeof(KeyCode), a[0]);
            Input.Keys[key] = Time.frameCount;
            // finally releases the key even when the frames throw, so it cannot stay held into
            // later commands.
            try { Runtime.Run(a.Count > 1 ? float.Parse(a[1], CultureInfo.InvariantCulture) : Runtime.FrameTime); }
            finally { Input.Keys.Remove(key); }
            return "";
        }

        static string ShowObject(string rest)
        {
            var a = Tokens(rest);
            var go = Need(a[0], true);
            // Any second word other than off switches the object on. Inactive objects are found,
            // so a hidden one can be shown again.
            go.SetActive(!(a.Count > 1 && a[1] == "off"));
            return "";
        }

        static string Lua(string chunk)
        {
            // Without the main state this throws, and Execute prints the message.
            var state = LuaClient.GetMainState() ?? throw new InvalidOperationException("the Lua state is not started (the Game scene starts it)");
            // 'player' is the chunk name Lua puts in its error messages for this code.
            state.DoString(chunk, "player");
            return "";
        }

        /// <summary>Splits on spaces; "double quotes" keep spaces, \" and \\ escape; a {JSON} or
        /// [JSON] argument is taken as it is.</summary>
        public static List<string> Tokens(string s)
        {
            var list = new List<string>();
            var cur = new StringBuilder();
            // any records that the token had quotes, so "" gives an empty token instead of none.
            bool quoted = false, any = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                // A { or [ at the start of a token begins a JSON argument. It is read up to the
                // matching bracket, counting nesting and ignoring brackets inside JSON strings.
                if (!quoted && cur.Length == 0 && !any && (c == '{' || c == '['))
                {
                    int depth = 0, j = i;
                    bool str = false;
                    for (; j < s.Length; j++)
                    {
                        // Inside a JSON string a backslash skips the next character, so an escaped
                        // quote does not end the string.
                        if (str) { if (s[j] == '\\') j++; else if (s[j] == '"') str = false; continue; }
                        if (s[j] == '"') str = true;
                        else if (s[j] == '{' || s[j] == '[') depth++;
                        else if ((s[j] == '}' || s[j] == ']') && --depth == 0) break;
                    }
                    // An unclosed bracket runs to the end of the line, and Math.Min keeps the
                    // substring in range; e.g. 'X {"a":[1]} 2' gives X, {"a":[1]} and 2.
                    list.Add(s.Substring(i, Math.Min(j + 1, s.Length) - i));
                    i = j + 1;
                    continue;
                }
                // Inside quotes a backslash takes the next character as it is. Outside quotes a
                // backslash is kept.
                if (c == '\\' && quoted && i + 1 < s.Length) { cur.Append(s[++i]); continue; }
                // Quote marks are dropped and only switch whether spaces split; e.g. say "hi
                // there" gives say and hi there.
                if (c == '"') { quoted = !quoted; any = true; continue; }
                // Repeated spaces give no empty tokens, since a token is added only if it has text
                // or had quotes.
                if (c == ' ' && !quoted) { if (cur.Length > 0 || any) list.Add(cur.ToString()); cur.Clear(); any = false; continue; }
                cur.Append(c);
            }
            if (cur.Length > 0 || any) list.Add(cur.ToString());
            return list;
        }

        static string Call(string rest)
        {
            var args = Tokens(rest);
            var target = args[0];
            args.RemoveAt(0);
            // The member is the part after the last dot; e.g. A.B.Go splits into type A.B and
            // member Go.
            int dot = target.LastIndexOf('.');
            var type = Layout.FindType(target.Substring(0, dot));
            var member = target.Substring(dot + 1);
            // A component's instance member is called on the scene's instance of it.
            object self = null;
            var flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            // An instance member is used only on a Component type with no static member of that
            // name. A static member of the same name wins.
            if (typeof(Component).IsAssignableFrom(type) && type.GetMember(member, flags).Length == 0)
            {
                // FindObjectOfType gives the first active instance Unity finds.
                self = UnityEngine.Object.FindObjectOfType(type) ?? throw new ArgumentException("no " + type.Name + " in the scene");
                flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            }
            var field = type.GetField(member, flags);
            if (field != null)
            {
                // With an argument the field is set and then read back. Without one it is only
                // shown. A property works the same way, but only when no field has that name.
                if (args.Count > 0) field.SetValue(self, Convert(args[0], field.FieldType));
                return Show(field.GetValue(self));
            }
            var prop = type.GetProperty(member, flags);
            if (prop != null)
            {
                if (args.Count > 0) prop.SetValue(self, Convert(args[0], prop.PropertyType));
                return Show(prop.GetValue(self));
            }
            // A method fits if it has at least as many parameters as arguments, or ends in params,
            // and needs no more arguments than given. The one with the fewest parameters wins, and
            // parameter types are not compared. Example: with M(int) and M(int, int = 0), 'call
            // T.M 5' picks M(int).
            var method = type.GetMethods(flags).Where(m => m.Name == member && !m.IsGenericMethodDefinition)
                .Where(m => (m.GetParameters().Length >= args.Count || m.GetParameters().LastOrDefault()?.IsDefined(typeof(ParamArrayAttribute)) == true) && m.GetParameters().Count(p => !p.IsOptional && !p.IsDefined(typeof(ParamArrayAttribute))) <= args.Count)
                .OrderBy(m => m.GetParameters().Length).FirstOrDefault()
                ?? throw new ArgumentException($"no {type.Name}.{member} taking {args.Count} arguments");
            var ps = method.GetParameters();
            var values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                if (ps[i].IsDefined(typeof(ParamArrayAttribute)))
                {
                    // The params array takes every remaining argument, converted to its element
                    // type, and ends the loop since it is the last parameter; e.g. M(string,
                    // params int[]) with 'a 1 2' gets "a" and {1, 2}.
                    var et = ps[i].ParameterType.GetElementType();
                    var rem = args.Skip(i).Select(a => Convert(a, et)).ToArray();
                    var arr = Array.CreateInstance(et, rem.Length);
                    for (int j = 0; j < rem.Length; j++) arr.SetValue(rem[j], j);
                    values[i] = arr;
                    break;
                }
                // Missing trailing arguments take the parameter's declared default.
                values[i] = i < args.Count ? Convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
            }
            var result = method.Invoke(self, values);
            // A void method prints nothing. Any other method prints its result through Show.
            return method.ReturnType == typeof(void) ? "" : Show(result);
        }

        static string Show(object o)
        {
            if (o == null) return "null";
            // Strings print bare, without JSON quotes.
            if (o is string s) return s;
            var t = o.GetType();
            // A Unity object or value type (Vector3, Color, ...) and a delegate show as their own text.
            if (t.IsPrimitive || t.IsEnum || o is UnityEngine.Object || o is Delegate || t.IsValueType && t.Namespace == "UnityEngine") return o.ToString();
            // Collections print as [a, b], each item shown by these same rules, ahead of JSON so
            // Unity objects inside still show their names.
            if (o is System.Collections.IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Select(Show)) + "]";
            // Any other object is serialised to JSON by LitJson.
            return LitJson.JsonMapper.ToJson(o);
        }

        static LuaFunction LuaFunc(string source)
        {
            var state = LuaClient.GetMainState() ?? throw new InvalidOperationException("the Lua state is not started");
            // The text is assigned to a Lua global, so it can be a function expression such as
            // function(x) return x end or the name of an existing function.
            state.DoString("__player_arg = " + source, "call");
            return state.GetFunction("__player_arg") ?? throw new ArgumentException("not a Lua function: " + source);
        }

        /// <summary>
        /// Turns a Lua result into a delegate's return type. nil gives the type's default, such as
        /// 0 for int or null for a class. A value already of the type passes through, and anything
        /// else goes through ChangeType; e.g. a double 3.0 for an int return becomes 3.
        /// </summary>
        static object Result(object v, Type t) => v == null ? (t.IsValueType ? Activator.CreateInstance(t) : null) : t.IsInstanceOfType(v) ? v : System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);

        /// <summary>Converts a typed argument by the parameter's type.</summary>
        public static object Convert(string a, Type t)
        {
            // Strings are handled first, so the word null passed to a string parameter stays the
            // text null.
            if (t == typeof(string)) return a;
            if (a == "null") return null;
            if (t == typeof(int)) return int.Parse(a, CultureInfo.InvariantCulture);
            if (t == typeof(long)) return long.Parse(a, CultureInfo.InvariantCulture);
            if (t == typeof(float)) return float.Parse(a, CultureInfo.InvariantCulture);
            if (t == typeof(double)) return double.Parse(a, CultureInfo.InvariantCulture);
            if (t == typeof(bool)) return bool.Parse(a);
            // Enum.Parse here is case-sensitive and also accepts numbers and comma-separated
            // names.
            if (t.IsEnum) return Enum.Parse(t, a);
            if (t == typeof(LuaFunction)) return LuaFunc(a);
            // An object handed over may be switched off, as a template is.
            if (t == typeof(GameObject)) return Need(a, true);
            if (t == typeof(Transform)) return Need(a, true).transform;
            // A component is looked up on active objects only, unlike GameObject and Transform
            // above.
            if (typeof(Component).IsAssignableFrom(t)) return Need(a).GetComponent(t) ?? throw new ArgumentException(a + " has no " + t.Name);
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                // Any delegate: its arguments go to the Lua function, its first result comes back.
                var f = LuaFunc(a);
                var invoke = t.GetMethod("Invoke");
                var ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
                Func<object[], object> call = xs => f.Call(xs).FirstOrDefault();
                // The delegate's parameters are boxed into an object array for the Lua call. For a
                // non-void delegate the first Lua result goes through Result and is cast to the
                // return type. E.g. a Func<int,int> given function(x) return x*2 end returns 8 for
                // 4.
                Expression body = Expression.Invoke(Expression.Constant(call), Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
                if (invoke.ReturnType != typeof(void))
                    body = Expression.Convert(Expression.Call(typeof(Shell).GetMethod(nameof(Result), BindingFlags.Static | BindingFlags.NonPublic), body, Expression.Constant(invoke.ReturnType)), invoke.ReturnType);
                // Compile gives a delegate of exactly type t, so it fits the field or parameter
                // that asked for it.
                return Expression.Lambda(t, body, ps).Compile();
            }
            // An object parameter gets the raw text.
            if (t == typeof(object)) return a;
            // A class argument starting with { is read as JSON into that type by LitJson.
            if (t.IsClass && a.StartsWith("{")) return LitJson.JsonMapper.ToObject(a, t);
            // Anything else falls back to ChangeType from the string. A type that cannot convert
            // throws, and Execute reports it.
            return System.Convert.ChangeType(a, t, CultureInfo.InvariantCulture);
        }
    }
}
