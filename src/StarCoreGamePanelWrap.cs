/*
 * Exposes the StarCoreGamePanel MonoBehaviour to Lua through tolua. Register installs a class
 * table whose functions and field accessors are the static callbacks below, and each callback
 * receives the raw Lua state pointer. Every callback reads its inputs from fixed Lua stack slots,
 * calls or touches the matching panel member, pushes any result, and returns how many values it
 * left for Lua. Instance members take the panel from slot 1, and setters take the new value from
 * slot 2. The static members instance and Process never read slot 1. Each body is wrapped in
 * try/catch so that C# exceptions become Lua errors through toluaL_exception.
 */
using System;
using LuaInterface;

/// <summary>
/// This class holds only static callbacks and the Register entry point and keeps no state of its
/// own. Every value it reads or writes lives either on a panel instance or on StarCoreGamePanel's
/// static members.
/// </summary>
public class StarCoreGamePanelWrap
{
	/// <summary>
	/// Registrations only count between BeginClass and EndClass. A Lua script sees only the names
	/// listed here, so a member added to StarCoreGamePanel in C# stays invisible to Lua until it
	/// gets a wrapper method below and a RegFunction or RegVar line in this block.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Passing MonoBehaviour as the base type ties this class table to the base class's
		// bindings. Members not registered here are then looked up through those bindings rather
		// than being added to this list.
		L.BeginClass(typeof(StarCoreGamePanel), typeof(UnityEngine.MonoBehaviour));
		// Each RegFunction pairs a Lua-visible name with a wrapper. SubShow and InitParams wrap
		// static methods and are called with a dot. The other five named functions expect the
		// panel as their first argument, so Lua must call them with a colon, for example
		// panel:Respawn().
		L.RegFunction("SubShow", SubShow);
		// InitParams is static on the C# side, so it is called on the class table and no panel is
		// passed, for example with four arguments such as (1, false, 0, 0).
		L.RegFunction("InitParams", InitParams);
		L.RegFunction("Respawn", Respawn);
		L.RegFunction("onConsumeCoinsRetry", onConsumeCoinsRetry);
		// hasTips and GetKeyPosition are the only named functions here that leave a result for
		// Lua. __eq also returns one value, but it is a metamethod and is not called by name.
		L.RegFunction("hasTips", hasTips);
		L.RegFunction("OnConsumeCoinTips", OnConsumeCoinTips);
		L.RegFunction("GetKeyPosition", GetKeyPosition);
		// __eq and __tostring are Lua metamethods rather than callable names. __eq makes ==
		// between two values of this class use Unity object equality, and __tostring reuses
		// tolua's shared string conversion.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Each RegVar gives one field a getter and a setter, so a Lua read or an assignment such
		// as panel.stoneTemplate = go runs the matching get_ or set_ callback. instance is static
		// on the C# side, while the fields that follow it, up to Process, belong to each panel.
		L.RegVar("instance", get_instance, set_instance);
		L.RegVar("baseMapTemplate", get_baseMapTemplate, set_baseMapTemplate);
		L.RegVar("stoneTemplate", get_stoneTemplate, set_stoneTemplate);
		L.RegVar("luckyTemplate", get_luckyTemplate, set_luckyTemplate);
		L.RegVar("luckyDownTemplate", get_luckyDownTemplate, set_luckyDownTemplate);
		L.RegVar("shitTemplate", get_shitTemplate, set_shitTemplate);
		L.RegVar("shitDownTemplate", get_shitDownTemplate, set_shitDownTemplate);
		L.RegVar("bombTemplate", get_bombTemplate, set_bombTemplate);
		L.RegVar("bombDownTemplate", get_bombDownTemplate, set_bombDownTemplate);
		L.RegVar("fragmentTemplate", get_fragmentTemplate, set_fragmentTemplate);
		L.RegVar("fragmentDownTemplate", get_fragmentDownTemplate, set_fragmentDownTemplate);
		L.RegVar("tailTemplate", get_tailTemplate, set_tailTemplate);
		// Templates, DownTemplates, beltPrefabs, portalPrefabs and starGos are GameObject arrays.
		// Their accessors use tolua's array push and CheckObjectArray conversion instead of the
		// single-object path.
		L.RegVar("Templates", get_Templates, set_Templates);
		L.RegVar("DownTemplates", get_DownTemplates, set_DownTemplates);
		L.RegVar("beltPrefabs", get_beltPrefabs, set_beltPrefabs);
		L.RegVar("portalPrefabs", get_portalPrefabs, set_portalPrefabs);
		// The four Npc point fields and mapTr are Transforms. Their getters push with Push, and
		// their setters check the new value with CheckObject<Transform>.
		L.RegVar("Npc3DPoint_Left", get_Npc3DPoint_Left, set_Npc3DPoint_Left);
		L.RegVar("Npc3DPoint_Right", get_Npc3DPoint_Right, set_Npc3DPoint_Right);
		L.RegVar("Npc2DPoint_Left", get_Npc2DPoint_Left, set_Npc2DPoint_Left);
		L.RegVar("Npc2DPoint_Right", get_Npc2DPoint_Right, set_Npc2DPoint_Right);
		L.RegVar("NpcRawImage", get_NpcRawImage, set_NpcRawImage);
		L.RegVar("mapTr", get_mapTr, set_mapTr);
		// scoreImg and barImg are UI Images, and stepTxt and NativeStarCoinTxt are UI Texts. All
		// four use Push to read and the generic CheckObject<T> to write.
		L.RegVar("scoreImg", get_scoreImg, set_scoreImg);
		L.RegVar("stepTxt", get_stepTxt, set_stepTxt);
		L.RegVar("NativeStarCoinTxt", get_NativeStarCoinTxt, set_NativeStarCoinTxt);
		L.RegVar("starGos", get_starGos, set_starGos);
		L.RegVar("barImg", get_barImg, set_barImg);
		// All of the yinxiao_ entries are AudioClip fields. They use the same read and write path
		// as the single GameObject templates.
		L.RegVar("yinxiao_xhdianji", get_yinxiao_xhdianji, set_yinxiao_xhdianji);
		L.RegVar("yinxiao_xingyuncao", get_yinxiao_xingyuncao, set_yinxiao_xingyuncao);
		L.RegVar("yinxiao_dabian", get_yinxiao_dabian, set_yinxiao_dabian);
		L.RegVar("yinxiao_zhadan", get_yinxiao_zhadan, set_yinxiao_zhadan);
		L.RegVar("yinxiao_spliuru", get_yinxiao_spliuru, set_yinxiao_spliuru);
		L.RegVar("yinxiao_xingxing1", get_yinxiao_xingxing1, set_yinxiao_xingxing1);
		L.RegVar("yinxiao_xingxing2", get_yinxiao_xingxing2, set_yinxiao_xingxing2);
		L.RegVar("yinxiao_xingxing3", get_yinxiao_xingxing3, set_yinxiao_xingxing3);
		L.RegVar("yinxiao_xingxing4", get_yinxiao_xingxing4, set_yinxiao_xingxing4);
		L.RegVar("yinxiao_xingxing5", get_yinxiao_xingxing5, set_yinxiao_xingxing5);
		L.RegVar("yinxiao_jmchenggong", get_yinxiao_jmchenggong, set_yinxiao_jmchenggong);
		L.RegVar("yinxiao_jmshibai", get_yinxiao_jmshibai, set_yinxiao_jmshibai);
		// Process is a static List of IEnumerator, while InProcess is a bool on each panel. The
		// two are registered side by side, but their accessors read from different places.
		L.RegVar("Process", get_Process, set_Process);
		L.RegVar("InProcess", get_InProcess, set_InProcess);
		// EndClass closes the class opened at BeginClass, so any new RegFunction or RegVar line
		// has to sit above it.
		L.EndClass();
	}

    /// <summary>
    /// Static wrapper that requires exactly six Lua arguments, in this order: a Transform, then
    /// int, int, bool, int, int. It returns 0, which tells Lua the call produced no results.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SubShow(IntPtr L)
	{
		try
		{
			// When the count is anything other than six, CheckArgsCount fails the call before any
			// argument is converted. Missing or extra trailing arguments are rejected, not
			// defaulted or ignored.
			ToLua.CheckArgsCount(L, 6);
			// CheckObject<Transform> verifies that slot 1 holds a Transform before the cast, so a
			// wrong type fails here instead of reaching SubShow.
			UnityEngine.Transform arg0 = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 1);
			// Lua numbers arrive as doubles, and the int cast truncates toward zero, so 3.9
			// becomes 3 and -3.9 becomes -3. There is no range check, so a value beyond int range
			// gives an unspecified result rather than an error.
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 3);
			// Slot 4 goes through luaL_checkboolean, the checking reader, so the argument is
			// checked as a boolean rather than read by Lua truthiness.
			bool arg3 = LuaDLL.luaL_checkboolean(L, 4);
			int arg4 = (int)LuaDLL.luaL_checknumber(L, 5);
			int arg5 = (int)LuaDLL.luaL_checknumber(L, 6);
			StarCoreGamePanel.SubShow(arg0, arg1, arg2, arg3, arg4, arg5);
			return 0;
		}
		catch(Exception e)
		{
			// toluaL_exception turns the C# exception into a Lua error. The catch is required
			// because a managed exception must not escape a callback that native Lua code invoked.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

    /// <summary>
    /// Static wrapper taking exactly four arguments: int, bool, int, int. Numbers are truncated the
    /// same way as in SubShow, so a call with (2.5, true, 1.9, 0) reaches C# as (2, true, 1, 0).
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitParams(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			bool arg1 = LuaDLL.luaL_checkboolean(L, 2);
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 3);
			int arg3 = (int)LuaDLL.luaL_checknumber(L, 4);
			// The four converted values are passed straight through, and no range or consistency
			// check is made at this layer.
			StarCoreGamePanel.InitParams(arg0, arg1, arg2, arg3);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

    /// <summary>
    /// Instance wrapper in which slot 1 must be the panel itself. panel:Respawn() passes the
    /// argument-count check of one, but panel.Respawn() with no argument fails it.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Respawn(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// CheckObject<StarCoreGamePanel> rejects a slot-1 value of another type before the
			// method runs, so a wrong receiver shows up as a Lua error rather than an invalid
			// cast.
			StarCoreGamePanel obj = (StarCoreGamePanel)ToLua.CheckObject<StarCoreGamePanel>(L, 1);
			obj.Respawn();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

    /// <summary>
    /// Same receiver-only shape as Respawn. onConsumeCoinsRetry takes no further arguments and
    /// pushes nothing back.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int onConsumeCoinsRetry(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)ToLua.CheckObject<StarCoreGamePanel>(L, 1);
			obj.onConsumeCoinsRetry();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

    /// <summary>
    /// Pushes the bool that hasTips returns as a Lua boolean and returns 1, the count of results
    /// Lua receives.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int hasTips(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)ToLua.CheckObject<StarCoreGamePanel>(L, 1);
			bool o = obj.hasTips();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

    /// <summary>
    /// Same receiver-only shape as Respawn. The call takes exactly one argument, the panel, and
    /// returns nothing.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnConsumeCoinTips(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)ToLua.CheckObject<StarCoreGamePanel>(L, 1);
			obj.OnConsumeCoinTips();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

    /// <summary>
    /// Returns the Transform from GetKeyPosition through ToLua.Push, the same push used by the
    /// Transform field getters. The result count is 1.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetKeyPosition(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)ToLua.CheckObject<StarCoreGamePanel>(L, 1);
			UnityEngine.Transform o = obj.GetKeyPosition();
			ToLua.Push(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

    /// <summary>
    /// Backs the __eq metamethod. Both slots are read with ToObject, which does no type check, and
    /// are then cast to UnityEngine.Object. A value of another type makes the cast throw, and the
    /// comparison fails as a Lua error.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			// Exactly two values are required, the left and right operands.
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// This == is UnityEngine.Object's overloaded operator, not plain reference equality.
			// It therefore follows Unity's rules, including treating a destroyed object as equal
			// to null.
			bool o = arg0 == arg1;
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

    /// <summary>
    /// Static getter that reads StarCoreGamePanel.instance without touching the stack, because the
    /// field belongs to the type and not to a receiver.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_instance(IntPtr L)
	{
		try
		{
			ToLua.Push(L, StarCoreGamePanel.instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

    /// <summary>
    /// Instance getter pattern shared by every per-panel field below: slot 1 is the panel, the
    /// field is read and pushed, and 1 is returned.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_baseMapTemplate(IntPtr L)
	{
		// o is declared before the try so the catch can pass it to toluaL_exception, whether or
		// not it is null, together with the field-specific nil-value message.
		object o = null;
		
		try
		{
			// ToObject does no type check. If slot 1 does not map to an object, o is null, and the
			// field read two lines down throws and lands in the catch.
			o = ToLua.ToObject(L, 1);
			// This is a plain cast, so a receiver of another type throws InvalidCastException here
			// and ends in the same catch with the same message. Neither the cast nor the field
			// read performs a Unity destroyed-object check.
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject ret = obj.baseMapTemplate;
			// GameObject and AudioClip fields are pushed with PushSealed, while Transform, Image,
			// Text and array fields use Push.
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index baseMapTemplate on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_stoneTemplate(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject ret = obj.stoneTemplate;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index stoneTemplate on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luckyTemplate(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject ret = obj.luckyTemplate;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index luckyTemplate on a nil value");
		}
	}

    /// <summary>
    /// The lucky, shit, bomb and fragment templates each have a Down counterpart. Each one is a
    /// separate GameObject field with its own accessor pair, so reading or writing one never
    /// touches its partner.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luckyDownTemplate(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject ret = obj.luckyDownTemplate;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index luckyDownTemplate on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_shitTemplate(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject ret = obj.shitTemplate;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index shitTemplate on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_shitDownTemplate(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject ret = obj.shitDownTemplate;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index shitDownTemplate on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_bombTemplate(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject ret = obj.bombTemplate;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index bombTemplate on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_bombDownTemplate(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject ret = obj.bombDownTemplate;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index bombDownTemplate on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fragmentTemplate(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject ret = obj.fragmentTemplate;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index fragmentTemplate on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fragmentDownTemplate(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject ret = obj.fragmentDownTemplate;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index fragmentDownTemplate on a nil value");
		}
	}

    /// <summary>
    /// tailTemplate is the last single GameObject template registered and has no Down counterpart
    /// among the registered names.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_tailTemplate(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject ret = obj.tailTemplate;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index tailTemplate on a nil value");
		}
	}

    /// <summary>
    /// Array getter that pushes the whole GameObject[] in one Push call. Individual elements are
    /// not converted or checked here.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Templates(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject[] ret = obj.Templates;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Templates on a nil value");
		}
	}

    /// <summary>
    /// Same as Templates but reads DownTemplates. The two arrays are separate fields, and nothing
    /// here ties their lengths or order to each other or to the single template fields.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DownTemplates(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject[] ret = obj.DownTemplates;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DownTemplates on a nil value");
		}
	}

    /// <summary>
    /// beltPrefabs follows the same whole-array getter as Templates.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_beltPrefabs(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject[] ret = obj.beltPrefabs;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index beltPrefabs on a nil value");
		}
	}

    /// <summary>
    /// portalPrefabs follows the same whole-array getter as Templates.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_portalPrefabs(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject[] ret = obj.portalPrefabs;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index portalPrefabs on a nil value");
		}
	}

    /// <summary>
    /// The Transform getters, Npc3DPoint_Left through Npc2DPoint_Right and mapTr, all use
    /// ToLua.Push, the same call that GetKeyPosition uses for its result.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Npc3DPoint_Left(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.Transform ret = obj.Npc3DPoint_Left;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Npc3DPoint_Left on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Npc3DPoint_Right(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.Transform ret = obj.Npc3DPoint_Right;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Npc3DPoint_Right on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Npc2DPoint_Left(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.Transform ret = obj.Npc2DPoint_Left;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Npc2DPoint_Left on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Npc2DPoint_Right(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.Transform ret = obj.Npc2DPoint_Right;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Npc2DPoint_Right on a nil value");
		}
	}

    /// <summary>
    /// NpcRawImage is typed GameObject, so it is pushed with PushSealed like the templates.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_NpcRawImage(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject ret = obj.NpcRawImage;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index NpcRawImage on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mapTr(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.Transform ret = obj.mapTr;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mapTr on a nil value");
		}
	}

    /// <summary>
    /// The UI getters for scoreImg, stepTxt, NativeStarCoinTxt and barImg all push with Push, like
    /// the Transform fields.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_scoreImg(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.UI.Image ret = obj.scoreImg;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index scoreImg on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_stepTxt(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.UI.Text ret = obj.stepTxt;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index stepTxt on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_NativeStarCoinTxt(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.UI.Text ret = obj.NativeStarCoinTxt;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index NativeStarCoinTxt on a nil value");
		}
	}

    /// <summary>
    /// starGos is another GameObject array and is pushed whole, like Templates.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_starGos(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject[] ret = obj.starGos;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index starGos on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_barImg(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.UI.Image ret = obj.barImg;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index barImg on a nil value");
		}
	}

    /// <summary>
    /// AudioClip getters use the GameObject path and push with PushSealed. yinxiao_xingyuncao
    /// through yinxiao_jmshibai below repeat this field for field.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_yinxiao_xhdianji(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip ret = obj.yinxiao_xhdianji;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_xhdianji on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_yinxiao_xingyuncao(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip ret = obj.yinxiao_xingyuncao;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_xingyuncao on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_yinxiao_dabian(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip ret = obj.yinxiao_dabian;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_dabian on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_yinxiao_zhadan(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip ret = obj.yinxiao_zhadan;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_zhadan on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_yinxiao_spliuru(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip ret = obj.yinxiao_spliuru;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_spliuru on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_yinxiao_xingxing1(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip ret = obj.yinxiao_xingxing1;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_xingxing1 on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_yinxiao_xingxing2(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip ret = obj.yinxiao_xingxing2;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_xingxing2 on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_yinxiao_xingxing3(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip ret = obj.yinxiao_xingxing3;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_xingxing3 on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_yinxiao_xingxing4(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip ret = obj.yinxiao_xingxing4;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_xingxing4 on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_yinxiao_xingxing5(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip ret = obj.yinxiao_xingxing5;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_xingxing5 on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_yinxiao_jmchenggong(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip ret = obj.yinxiao_jmchenggong;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_jmchenggong on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_yinxiao_jmshibai(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip ret = obj.yinxiao_jmshibai;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_jmshibai on a nil value");
		}
	}

    /// <summary>
    /// Static getter that pushes StarCoreGamePanel.Process and reads nothing from the stack, so
    /// there is no receiver and no nil-value message in the catch.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Process(IntPtr L)
	{
		try
		{
			// The list goes through PushSealed, the same push form used for the GameObject and
			// AudioClip fields.
			ToLua.PushSealed(L, StarCoreGamePanel.Process);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

    /// <summary>
    /// Per-panel bool getter. The value is pushed as a Lua boolean rather than as userdata, unlike
    /// the object fields.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InProcess(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			bool ret = obj.InProcess;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index InProcess on a nil value");
		}
	}

    /// <summary>
    /// Static setter that takes the new value from slot 2 and never reads slot 1. Assigning
    /// replaces the static field that every later get_instance call returns.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_instance(IntPtr L)
	{
		try
		{
			// CheckObject<StarCoreGamePanel> runs before the assignment, so a wrong-typed value
			// leaves instance unchanged.
			StarCoreGamePanel.instance = (StarCoreGamePanel)ToLua.CheckObject<StarCoreGamePanel>(L, 2);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

    /// <summary>
    /// Instance setter pattern shared by the fields below: slot 1 is the panel, slot 2 is the new
    /// value checked against the field type, the field is assigned, and 0 results are returned.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_baseMapTemplate(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			// The non-generic CheckObject with typeof is used for GameObject and AudioClip fields,
			// and the generic CheckObject<T> for Transform, Image and Text. Both verify slot 2
			// against the field type.
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			// The check on slot 2 runs before this assignment, so a value of the wrong type leaves
			// the field unchanged. A null receiver makes this line throw, and the catch reports
			// the nil-value message.
			obj.baseMapTemplate = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index baseMapTemplate on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_stoneTemplate(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.stoneTemplate = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index stoneTemplate on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luckyTemplate(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.luckyTemplate = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index luckyTemplate on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luckyDownTemplate(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.luckyDownTemplate = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index luckyDownTemplate on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_shitTemplate(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.shitTemplate = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index shitTemplate on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_shitDownTemplate(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.shitDownTemplate = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index shitDownTemplate on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_bombTemplate(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.bombTemplate = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index bombTemplate on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_bombDownTemplate(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.bombDownTemplate = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index bombDownTemplate on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_fragmentTemplate(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.fragmentTemplate = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index fragmentTemplate on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_fragmentDownTemplate(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.fragmentDownTemplate = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index fragmentDownTemplate on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_tailTemplate(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.tailTemplate = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index tailTemplate on a nil value");
		}
	}

    /// <summary>
    /// Array setter in which CheckObjectArray&lt;GameObject&gt; converts slot 2 into a
    /// GameObject[]. The field is replaced as a whole, and there is no path for updating a single
    /// element.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Templates(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			// If slot 2 cannot be converted, CheckObjectArray fails the call before the field is
			// touched.
			UnityEngine.GameObject[] arg0 = ToLua.CheckObjectArray<UnityEngine.GameObject>(L, 2);
			obj.Templates = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Templates on a nil value");
		}
	}

    /// <summary>
    /// Mirrors set_Templates for DownTemplates. Replacing one of the two arrays does not update the
    /// other.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_DownTemplates(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject[] arg0 = ToLua.CheckObjectArray<UnityEngine.GameObject>(L, 2);
			obj.DownTemplates = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DownTemplates on a nil value");
		}
	}

    /// <summary>
    /// Same whole-array replacement as set_Templates, for beltPrefabs.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_beltPrefabs(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject[] arg0 = ToLua.CheckObjectArray<UnityEngine.GameObject>(L, 2);
			obj.beltPrefabs = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index beltPrefabs on a nil value");
		}
	}

    /// <summary>
    /// Same whole-array replacement as set_Templates, for portalPrefabs.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_portalPrefabs(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject[] arg0 = ToLua.CheckObjectArray<UnityEngine.GameObject>(L, 2);
			obj.portalPrefabs = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index portalPrefabs on a nil value");
		}
	}

    /// <summary>
    /// Transform setters use the generic CheckObject&lt;Transform&gt;, the same check that SubShow
    /// applies to its first argument.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Npc3DPoint_Left(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.Transform arg0 = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 2);
			obj.Npc3DPoint_Left = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Npc3DPoint_Left on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Npc3DPoint_Right(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.Transform arg0 = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 2);
			obj.Npc3DPoint_Right = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Npc3DPoint_Right on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Npc2DPoint_Left(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.Transform arg0 = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 2);
			obj.Npc2DPoint_Left = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Npc2DPoint_Left on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Npc2DPoint_Right(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.Transform arg0 = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 2);
			obj.Npc2DPoint_Right = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Npc2DPoint_Right on a nil value");
		}
	}

    /// <summary>
    /// NpcRawImage is typed GameObject, so it uses the same typeof check as the template setters.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_NpcRawImage(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.NpcRawImage = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index NpcRawImage on a nil value");
		}
	}

    /// <summary>
    /// mapTr uses the same Transform check as the Npc point setters.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mapTr(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.Transform arg0 = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 2);
			obj.mapTr = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mapTr on a nil value");
		}
	}

    /// <summary>
    /// Image and Text setters check slot 2 with CheckObject&lt;T&gt; for their UI type before
    /// assigning.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_scoreImg(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.UI.Image arg0 = (UnityEngine.UI.Image)ToLua.CheckObject<UnityEngine.UI.Image>(L, 2);
			obj.scoreImg = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index scoreImg on a nil value");
		}
	}

    /// <summary>
    /// stepTxt is typed Text, so a value of another UI type fails CheckObject&lt;Text&gt; and the
    /// field keeps its old value.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_stepTxt(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.UI.Text arg0 = (UnityEngine.UI.Text)ToLua.CheckObject<UnityEngine.UI.Text>(L, 2);
			obj.stepTxt = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index stepTxt on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_NativeStarCoinTxt(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.UI.Text arg0 = (UnityEngine.UI.Text)ToLua.CheckObject<UnityEngine.UI.Text>(L, 2);
			obj.NativeStarCoinTxt = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index NativeStarCoinTxt on a nil value");
		}
	}

    /// <summary>
    /// Same whole-array conversion and replacement as set_Templates, for starGos.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_starGos(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.GameObject[] arg0 = ToLua.CheckObjectArray<UnityEngine.GameObject>(L, 2);
			obj.starGos = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index starGos on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_barImg(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.UI.Image arg0 = (UnityEngine.UI.Image)ToLua.CheckObject<UnityEngine.UI.Image>(L, 2);
			obj.barImg = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index barImg on a nil value");
		}
	}

    /// <summary>
    /// AudioClip setters check slot 2 against typeof(AudioClip) and then assign. The remaining
    /// yinxiao_ setters below repeat this exactly.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_yinxiao_xhdianji(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)ToLua.CheckObject(L, 2, typeof(UnityEngine.AudioClip));
			obj.yinxiao_xhdianji = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_xhdianji on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_yinxiao_xingyuncao(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)ToLua.CheckObject(L, 2, typeof(UnityEngine.AudioClip));
			obj.yinxiao_xingyuncao = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_xingyuncao on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_yinxiao_dabian(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)ToLua.CheckObject(L, 2, typeof(UnityEngine.AudioClip));
			obj.yinxiao_dabian = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_dabian on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_yinxiao_zhadan(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)ToLua.CheckObject(L, 2, typeof(UnityEngine.AudioClip));
			obj.yinxiao_zhadan = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_zhadan on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_yinxiao_spliuru(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)ToLua.CheckObject(L, 2, typeof(UnityEngine.AudioClip));
			obj.yinxiao_spliuru = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_spliuru on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_yinxiao_xingxing1(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)ToLua.CheckObject(L, 2, typeof(UnityEngine.AudioClip));
			obj.yinxiao_xingxing1 = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_xingxing1 on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_yinxiao_xingxing2(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)ToLua.CheckObject(L, 2, typeof(UnityEngine.AudioClip));
			obj.yinxiao_xingxing2 = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_xingxing2 on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_yinxiao_xingxing3(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)ToLua.CheckObject(L, 2, typeof(UnityEngine.AudioClip));
			obj.yinxiao_xingxing3 = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_xingxing3 on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_yinxiao_xingxing4(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)ToLua.CheckObject(L, 2, typeof(UnityEngine.AudioClip));
			obj.yinxiao_xingxing4 = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_xingxing4 on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_yinxiao_xingxing5(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)ToLua.CheckObject(L, 2, typeof(UnityEngine.AudioClip));
			obj.yinxiao_xingxing5 = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_xingxing5 on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_yinxiao_jmchenggong(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)ToLua.CheckObject(L, 2, typeof(UnityEngine.AudioClip));
			obj.yinxiao_jmchenggong = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_jmchenggong on a nil value");
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_yinxiao_jmshibai(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)ToLua.CheckObject(L, 2, typeof(UnityEngine.AudioClip));
			obj.yinxiao_jmshibai = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index yinxiao_jmshibai on a nil value");
		}
	}

    /// <summary>
    /// Static setter in which slot 2 must be a List&lt;IEnumerator&gt;, checked by the non-generic
    /// CheckObject, and replaces StarCoreGamePanel.Process. Slot 1 is not read, and there is no
    /// nil-value message because no receiver is involved.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Process(IntPtr L)
	{
		try
		{
			StarCoreGamePanel.Process = (System.Collections.Generic.List<System.Collections.IEnumerator>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<System.Collections.IEnumerator>));
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

    /// <summary>
    /// Per-panel bool setter. Slot 2 is read with luaL_checkboolean, as in SubShow and InitParams,
    /// and the value is stored on the panel in slot 1.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_InProcess(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			StarCoreGamePanel obj = (StarCoreGamePanel)o;
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			// The assignment happens only after slot 2 passes the boolean check. A null receiver
			// throws here and reports the InProcess nil-value message.
			obj.InProcess = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index InProcess on a nil value");
		}
	}
}
