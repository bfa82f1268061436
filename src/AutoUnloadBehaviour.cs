using UnityEngine;
using LuaFramework;
using UnityEngine.EventSystems;
using LuaInterface;

/// <summary>
/// Unloads its asset bundle when destroyed, if a name was set.
/// </summary>
public class AutoUnloadBehaviour : MonoBehaviour
{
    string m_abName;
    public void SetABName(string value)
    {
        m_abName = value;
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    protected void OnDestroy()
    {
        if (!string.IsNullOrEmpty(m_abName))
        {
            LuaHelper.GetResManager().UnloadAssetBundle(m_abName);
        }
    }
}
