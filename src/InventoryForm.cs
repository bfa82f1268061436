/*
 * Opens the inventory form by name through UIMain.
 */
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;

public partial class InventoryForm
{
    public static void Show()
    {
        UIMain.ShowForm("InventoryForm");
        LogManager.DebugLogError("InventoryForm");
    }
}
