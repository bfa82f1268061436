// Replacement for tolua# (not its code): the LuaInterface members the project calls, on KeraLua
// (a real Lua 5.4 VM). C# objects are userdata holding an index into an object table; each class
// registered with BeginClass is a metatable whose functions, getters (".get") and setters (".set")
// are looked up through its base classes. A C# callback never raises a Lua error across managed
// frames: it returns an error marker that the Lua-side wrapper turns into error().
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using KeraLua;
using UnityEngine;
using LuaInterface;

namespace LuaInterface
{
    public delegate int LuaCSFunction(IntPtr luaState);

    public class LuaException : Exception { public LuaException(string msg) : base(msg) { } }

    public class LuaState : IDisposable
    {
        const string Prelude = @"
local ERR = {}
__tolua_err = ERR
local function check(a, ...)
  if rawequal(a, ERR) then error((...), 3) end
  return a, ...
end
function __tolua_wrap(f) return function(...) return check(f(...)) end end
local function lookup(cls, k)
  local c = cls
  while c do
    local v = rawget(c, k)
    if v ~= nil then return v, nil end
    local g = rawget(c, '.get')
    if g and g[k] then return nil, g[k] end
    c = rawget(c, '.base')
  end
end
function __tolua_index(cls)
  return function(t, k)
    local v, g = lookup(cls, k)
    if g then return g(t) end
    return v
  end
end
function __tolua_newindex(cls)
  return function(t, k, v)
    local c = cls
    while c do
      local s = rawget(c, '.set')
      if s and s[k] then return s[k](t, v) end
      c = rawget(c, '.base')
    end
    error('field or property ' .. tostring(k) .. ' does not exist', 2)
  end
end
";
        static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();
        internal static readonly List<Delegate> keepAlive = new List<Delegate>();
        internal readonly Lua L;
        internal readonly Dictionary<Type, int> metatables = new Dictionary<Type, int>();
        internal int errRef, objectMeta;
        Type current;
        int currentRef;

        public LuaState()
        {
            L = new Lua();
            states[L.Handle] = this;
        }
        public IntPtr Handle => L.Handle;
        internal static LuaState Get(IntPtr p) => states.TryGetValue(p, out var s) ? s : states[Lua.FromIntPtr(p).MainThread.Handle];

        public void Start()
        {
            Check(L.LoadString(Prelude, "tolua"));
            Check(L.PCall(0, 0, 0));
            L.GetGlobal("__tolua_err");
            errRef = L.Ref(LuaRegistry.Index);
            // Objects of classes that nothing registered: == and tostring still work.
            L.NewTable();
            L.PushString("__cs"); L.PushBoolean(true); L.RawSet(-3);
            PushFunction(ToLua.op_ToString); L.SetField(-2, "__tostring");
            PushFunction(ObjectEquals); L.SetField(-2, "__eq");
            objectMeta = L.Ref(LuaRegistry.Index);
        }
        static int ObjectEquals(IntPtr p)
        {
            var a = ToLua.ToObject(p, 1); var b = ToLua.ToObject(p, 2);
            Lua.FromIntPtr(p).PushBoolean(a is UnityEngine.Object ua && b is UnityEngine.Object ub ? ua == ub : Equals(a, b));
            return 1;
        }

        void Check(LuaStatus s)
        {
            if (s == LuaStatus.OK) return;
            var msg = L.ToString(-1);
            L.Pop(1);
            throw new LuaException(msg);
        }

        /// <summary>Pushes a C# callback wrapped so its error marker becomes a Lua error.</summary>
        internal void PushFunction(LuaCSFunction f)
        {
            KeraLua.LuaFunction kf = p => f(p);
            keepAlive.Add(kf);
            L.GetGlobal("__tolua_wrap");
            L.PushCFunction(kf);
            L.Call(1, 1);
        }

        public void DoString(string chunk, string chunkName = "chunk")
        {
            Check(L.LoadString(chunk, chunkName));
            Check(L.PCall(0, 0, 0));
        }

        /// <summary>The function at a dotted global name ("module.func"), or null.</summary>
        public LuaFunction GetFunction(string name, bool beLogMiss = true)
        {
            // beLogMiss is ignored and a miss returns null silently, where tolua# logs the miss
            // when the flag is true.
            var parts = name.Split('.');
            L.GetGlobal(parts[0]);
            for (int i = 1; i < parts.Length; i++)
            {
                if (L.Type(-1) != LuaType.Table) { L.Pop(1); return null; }
                L.GetField(-1, parts[i]);
                L.Remove(-2);
            }
            if (L.Type(-1) != LuaType.Function) { L.Pop(1); return null; }
            return new LuaFunction(this, L.Ref(LuaRegistry.Index));
        }
        public object this[string name]
        {
            // The name is read as a single global, dots and all, where tolua# walks a dotted path.
            get { L.GetGlobal(name); var o = ToLua.ToObject(L.Handle, -1); L.Pop(1); return o; }
            set { ToLua.Push(L.Handle, value); L.SetGlobal(name); }
        }

        /// <summary>
        /// BeginModule and EndModule do nothing here, so each class becomes a global of its own
        /// name (the name argument, else the type's name), unlike tolua#, which nests classes in
        /// module tables such as UnityEngine.
        /// </summary>
        public void BeginModule(string name) { }
        public void EndModule() { }
        public void BeginClass(Type t, Type baseType, string name = null)
        {
            current = t;
            L.NewTable();
            L.PushString("__cs"); L.PushBoolean(true); L.RawSet(-3);
            L.NewTable(); L.SetField(-2, ".get");
            L.NewTable(); L.SetField(-2, ".set");
            if (baseType != null && metatables.TryGetValue(baseType, out var baseRef))
            {
                L.RawGetInteger(LuaRegistry.Index, baseRef);
                L.SetField(-2, ".base");
            }
            L.GetGlobal("__tolua_index"); L.PushCopy(-2); L.Call(1, 1); L.SetField(-2, "__index");
            L.GetGlobal("__tolua_newindex"); L.PushCopy(-2); L.Call(1, 1); L.SetField(-2, "__newindex");
            // The class table answers static members the same way an instance does.
            L.NewTable();
            L.GetGlobal("__tolua_index"); L.PushCopy(-3); L.Call(1, 1); L.SetField(-2, "__index");
            L.GetGlobal("__tolua_newindex"); L.PushCopy(-3); L.Call(1, 1); L.SetField(-2, "__newindex");
            L.SetMetaTable(-2);
            L.PushCopy(-1);
            currentRef = L.Ref(LuaRegistry.Index);
            metatables[t] = currentRef;
            L.SetGlobal(name ?? t.Name);
        }
        void WithClass(Action a)
        {
            L.RawGetInteger(LuaRegistry.Index, currentRef);
            a();
            L.Pop(1);
        }
        public void RegFunction(string name, LuaCSFunction f) => WithClass(() => { L.PushString(name); PushFunction(f); L.RawSet(-3); });
        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set) => WithClass(() =>
        {
            if (get != null) { L.GetField(-1, ".get"); PushFunction(get); L.SetField(-2, name); L.Pop(1); }
            if (set != null) { L.GetField(-1, ".set"); PushFunction(set); L.SetField(-2, name); L.Pop(1); }
        });
        public void EndClass() { current = null; }

        public void Collect() { L.GarbageCollector(LuaGC.Collect, 0); }
        public void Dispose() { states.Remove(L.Handle); L.Close(); }
    }

    public class LuaFunction : IDisposable
    {
        readonly LuaState state;
        int reference;
        internal LuaFunction(LuaState state, int reference) { this.state = state; this.reference = reference; }
        public string name { get; set; }

        public object[] Call(params object[] args)
        {
            var L = state.L;
            int top = L.GetTop();
            L.RawGetInteger(LuaRegistry.Index, reference);
            foreach (var a in args ?? new object[0]) ToLua.Push(L.Handle, a);
            if (L.PCall(args?.Length ?? 0, -1, 0) != LuaStatus.OK)
            {
                var msg = L.ToString(-1);
                L.SetTop(top);
                throw new LuaException(msg);
            }
            var results = new List<object>();
            for (int i = top + 1; i <= L.GetTop(); i++) results.Add(ToLua.ToObject(L.Handle, i));
            L.SetTop(top);
            return results.ToArray();
        }
        public void Call() => Call(new object[0]);
        public void Call<T1>(T1 a) => Call(new object[] { a });
        public void Call<T1, T2>(T1 a, T2 b) => Call(new object[] { a, b });
        public void Call<T1, T2, T3>(T1 a, T2 b, T3 c) => Call(new object[] { a, b, c });
        public R Invoke<R>() => Convert<R>(Call(new object[0]));
        public R Invoke<T1, R>(T1 a) => Convert<R>(Call(new object[] { a }));
        public R Invoke<T1, T2, R>(T1 a, T2 b) => Convert<R>(Call(new object[] { a, b }));
        static R Convert<R>(object[] r)
        {
            var v = r.FirstOrDefault();
            if (v == null) return default;
            if (v is R ok) return ok;
            return (R)System.Convert.ChangeType(v, typeof(R));
        }
        public void Dispose()
        {
            if (reference != 0) state.L.Unref(LuaRegistry.Index, reference);
            reference = 0;
        }
    }

    public static class LuaDLL
    {
        public static void lua_pushnumber(IntPtr L, double n) => Lua.FromIntPtr(L).PushNumber(n);
        public static void lua_pushboolean(IntPtr L, bool b) => Lua.FromIntPtr(L).PushBoolean(b);
        public static double luaL_checknumber(IntPtr L, int i)
        {
            var l = Lua.FromIntPtr(L);
            if (!l.IsNumber(i)) throw new LuaException($"bad argument #{i} (number expected, got {l.TypeName(l.Type(i))})");
            return l.ToNumber(i);
        }
        public static bool luaL_checkboolean(IntPtr L, int i)
        {
            var l = Lua.FromIntPtr(L);
            if (l.Type(i) != LuaType.Boolean) throw new LuaException($"bad argument #{i} (boolean expected, got {l.TypeName(l.Type(i))})");
            return l.ToBoolean(i);
        }
        /// <summary>Returns the error marker and message; the wrapper raises them as a Lua error.</summary>
        public static int toluaL_exception(IntPtr L, Exception e, object o = null, string msg = null)
        {
            var l = Lua.FromIntPtr(L);
            var state = LuaState.Get(L);
            l.SetTop(0);
            l.RawGetInteger(LuaRegistry.Index, state.errRef);
            l.PushString(o == null && msg != null ? msg : e.Message);
            return 2;
        }
    }

    public static class ToLua
    {
        static readonly List<object> objects = new List<object> { null };
        static readonly Dictionary<object, int> indexes = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = Lua.FromIntPtr(L).GetTop();
            if (n != count) throw new LuaException($"no overload for method takes '{n}' arguments");
        }

        public static void Push(IntPtr L, object o)
        {
            var l = Lua.FromIntPtr(L);
            switch (o)
            {
                case null: l.PushNil(); return;
                case UnityEngine.Object uo when !uo: l.PushNil(); return;
                case bool b: l.PushBoolean(b); return;
                case string s: l.PushString(s); return;
                case int _: case long _: case short _: case byte _: case uint _: l.PushInteger(Convert.ToInt64(o)); return;
                case float _: case double _: case decimal _: l.PushNumber(Convert.ToDouble(o)); return;
                // Enums reach Lua as plain integers, unlike tolua#, which pushes them as userdata
                // of their enum type.
                case Enum e: l.PushInteger(Convert.ToInt64(e)); return;
                // A LuaFunction reaches Lua as nil, where tolua# pushes the function it refers to.
                case LuaFunction f: l.PushNil(); return;
            }
            if (!indexes.TryGetValue(o, out var idx))
            {
                idx = objects.Count;
                objects.Add(o);
                indexes[o] = idx;
            }
            // Each push makes a new userdata, so one object pushed twice gives two values that are
            // not rawequal and are different table keys. tolua# hands back one userdata per
            // object, and its objects are freed when Lua collects them, while here they stay in
            // the static table because no __gc is set.
            var ud = l.NewUserData(4);
            Marshal.WriteInt32(ud, idx);
            var state = LuaState.Get(L);
            int meta = state.objectMeta;
            for (var t = o.GetType(); t != null; t = t.BaseType)
                if (state.metatables.TryGetValue(t, out var m)) { meta = m; break; }
            l.RawGetInteger(LuaRegistry.Index, meta);
            l.SetMetaTable(-2);
        }
        public static void PushSealed<T>(IntPtr L, T o) => Push(L, o);
        /// <summary>
        /// A Vector3 becomes boxed userdata, unlike tolua#, which pushes a Lua table with the
        /// Vector3 metatable.
        /// </summary>
        public static void Push(IntPtr L, Vector3 v) => Push(L, (object)v);

        public static object ToObject(IntPtr L, int i)
        {
            var l = Lua.FromIntPtr(L);
            switch (l.Type(i))
            {
                case LuaType.Nil: case LuaType.None: return null;
                case LuaType.Boolean: return l.ToBoolean(i);
                // Integers come back as long and other numbers as double, where tolua#, whose
                // numbers are all floating point, gives double.
                case LuaType.Number: return l.IsInteger(i) ? (object)l.ToInteger(i) : l.ToNumber(i);
                case LuaType.String: return l.ToString(i, false);
                case LuaType.UserData:
                    if (!l.GetMetaTable(i)) return null;
                    l.GetField(-1, "__cs");
                    bool ours = l.ToBoolean(-1);
                    l.Pop(2);
                    return ours ? objects[Marshal.ReadInt32(l.ToUserData(i))] : null;
                case LuaType.Function:
                    l.PushCopy(i);
                    return new LuaFunction(LuaState.Get(L), l.Ref(LuaRegistry.Index));
                // A table comes back as an object[] of its entries from index 1 up to the first
                // nil, so {1, 2, nil, 4} gives two items and other keys are dropped; tolua#
                // returns a LuaTable.
                case LuaType.Table:
                    var list = new List<object>();
                    for (long k = 1; ; k++)
                    {
                        if (l.RawGetInteger(i, k) == LuaType.Nil) { l.Pop(1); break; }
                        list.Add(ToObject(L, -1));
                        l.Pop(1);
                    }
                    return list.ToArray();
            }
            return null;
        }

        public static object CheckObject<T>(IntPtr L, int i) => CheckObject(L, i, typeof(T));
        public static object CheckObject(IntPtr L, int i, Type t)
        {
            var l = Lua.FromIntPtr(L);
            if (l.Type(i) == LuaType.Nil) return null;
            var o = ToObject(L, i);
            if (o == null || !t.IsInstanceOfType(o))
                throw new LuaException($"bad argument #{i} ({t.FullName} expected, got {(l.Type(i) == LuaType.UserData && o != null ? o.GetType().FullName : l.TypeName(l.Type(i)))})");
            return o;
        }
        public static string CheckString(IntPtr L, int i)
        {
            var l = Lua.FromIntPtr(L);
            var t = l.Type(i);
            if (t == LuaType.Nil) return null;
            if (t != LuaType.String && t != LuaType.Number) throw new LuaException($"bad argument #{i} (string expected, got {l.TypeName(t)})");
            return l.ToString(i, false);
        }
        public static T[] CheckObjectArray<T>(IntPtr L, int i)
        {
            var l = Lua.FromIntPtr(L);
            var t = l.Type(i);
            if (t == LuaType.Nil) return null;
            var o = ToObject(L, i);
            if (o is T[] arr) return arr;
            if (o is object[] items && items.All(x => x == null || x is T)) return items.Cast<T>().ToArray();
            throw new LuaException($"bad argument #{i} ({typeof(T).FullName}[] expected, got {l.TypeName(t)})");
        }

        public static int op_ToString(IntPtr L)
        {
            var o = ToObject(L, 1);
            Lua.FromIntPtr(L).PushString(o == null ? "null" : o.ToString());
            return 1;
        }
    }
}

/// <summary>Starts the main Lua state and registers the bound classes (LuaBinder.Bind, when the game has one).</summary>
public class LuaClient : MonoBehaviour
{
    public static LuaClient Instance { get; private set; }
    protected LuaState luaState;

    protected virtual void Awake()
    {
        Instance = this;
        Init();
    }
    /// <summary>
    /// Builds the state, binds and installs print, but loads no Main.lua and calls no Main, unlike
    /// tolua#'s LuaClient.
    /// </summary>
    protected virtual void Init()
    {
        luaState = new LuaState();
        // Start must run before the bind here, because BeginClass calls the Prelude's
        // __tolua_index and __tolua_newindex, whereas tolua#'s LuaClient binds first and starts
        // later.
        luaState.Start();
        var binder = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("LuaBinder")).FirstOrDefault(t => t != null);
        binder?.GetMethod("Bind", new[] { typeof(LuaState) })?.Invoke(null, new object[] { luaState });
        var luaPrint = (KeraLua.LuaFunction)(p =>
        {
            var l = Lua.FromIntPtr(p);
            int n = l.GetTop();
            var parts = new List<string>();
            for (int i = 1; i <= n; i++) parts.Add(l.ToString(i, true));
            l.SetTop(0);
            Debug.Log(string.Join("\t", parts));
            return 0;
        });
        LuaState.keepAlive.Add(luaPrint);
        luaState.L.Register("print", luaPrint);
    }
    public static LuaState GetMainState() => Instance == null ? null : Instance.luaState;
    protected virtual void OnDestroy()
    {
        if (Instance == this) { Instance = null; luaState?.Dispose(); luaState = null; }
    }
}
