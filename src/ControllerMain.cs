using UnityEngine;
using LuaFramework;

public class ControllerMain : MonoBehaviour
{
    public UIMain uimain;

    // Start is called before the first frame update
    void Start()
    {
        // The Lua side starts before translations are loaded.
        Util.CallMethod("Game", "OnStart");
        uimain.LoadTranslate();
    }
}
