using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Both fields are public settings, but nothing in this class reads them yet.
/// </summary>
public class SafeAreaFitter : MonoBehaviour {

    public bool drag;

    public float offset;
    // Use this for initialization
    void Start()
    {

    }


}
