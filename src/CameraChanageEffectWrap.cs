/*
 * Exposes the CameraChanageEffect component to Lua through ToLua. Register declares it as a
 * MonoBehaviour subclass and binds equality, tostring and three properties to static callbacks.
 * Each callback reads its arguments from the Lua stack at L, touches the component, pushes any
 * result and returns how many values it pushed. Exceptions become Lua errors through
 * toluaL_exception.
 */
using System;
using UnityEngine;

using LuaInterface;
using Object = UnityEngine.Object;

public class CameraChanageEffectWrap
{
    public static void Register(LuaState L)
    {
        // Every RegFunction and RegVar must sit between BeginClass and EndClass to land in this
        // class's table.
        L.BeginClass(typeof(CameraChanageEffect), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("RoomSRenderTexture", get_RoomSRenderTexture, set_RoomSRenderTexture);
		L.RegVar("BlurAmount", get_BlurAmount, set_BlurAmount);
		// A null setter makes Material read-only from Lua.
		L.RegVar("Material", get_Material, null);
		L.EndClass();
    }

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			Object obj = (Object)ToLua.ToObject(L, 1);
			Object obj2 = (Object)ToLua.ToObject(L, 2);
			// Uses UnityEngine.Object's == operator, so a destroyed component compares equal to
			// nil.
			bool ret = obj == obj2;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_RoomSRenderTexture(IntPtr L)
	{
		object o = null;

		try
		{
			// o is set before the cast so the catch block can hand the target object to
			// toluaL_exception with the nil-index message.
			o = ToLua.ToObject(L, 1);
			RenderTexture ret = ((CameraChanageEffect)o).RoomSRenderTexture;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index RoomSRenderTexture on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BlurAmount(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			float ret = ((CameraChanageEffect)o).BlurAmount;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index BlurAmount on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Material(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			Material ret = ((CameraChanageEffect)o).Material;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Material on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_RoomSRenderTexture(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CameraChanageEffect obj = (CameraChanageEffect)o;
			RenderTexture arg0 = (RenderTexture)ToLua.CheckObject<RenderTexture>(L, 2);
			obj.RoomSRenderTexture = arg0;
			// Setters return 0 because they push nothing onto the Lua stack.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index RoomSRenderTexture on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_BlurAmount(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CameraChanageEffect obj = (CameraChanageEffect)o;
			// The Lua number is a double narrowed to float, so 0.1 is stored as about 0.100000001.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.BlurAmount = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index BlurAmount on a nil value");
		}
	}
}
