/// <summary>
/// Exposes AutoUnloadBehaviour to Lua through ToLua. Register declares it as a MonoBehaviour
/// subclass with SetABName, equality and string conversion. Each callback checks its Lua stack
/// arguments, calls into C#, and turns any exception into a Lua error.
/// </summary>
public class AutoUnloadBehaviourWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(AutoUnloadBehaviour), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("SetABName", SetABName);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetABName(System.IntPtr L)
	{
		try
		{
			// Exactly two values are required: the instance at index 1, then the string at index
			// 2.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			AutoUnloadBehaviour obj = (AutoUnloadBehaviour)LuaInterface.ToLua.CheckObject<AutoUnloadBehaviour>(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.SetABName(arg0);
			// Returns 0 because nothing is pushed back to Lua.
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// Unchecked conversion, so nil is accepted and Unity's overloaded == treats destroyed
			// objects as equal to nil.
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			System.Boolean o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			// One boolean result is left on the Lua stack.
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
