/*
 * Registers three wrapped C# types with the given Lua state, in its global module.
 */
using LuaInterface;

/// <summary>
/// 注册导出到Lua的类
/// </summary>
public static class LuaBinder
{
    public static void Bind(LuaState L)
    {
        L.BeginModule(null);
        StarCoreGamePanelWrap.Register(L);
        CameraChanageEffectWrap.Register(L);
        AutoUnloadBehaviourWrap.Register(L);
        L.EndModule();
    }
}
