/*
 * Component that exposes an icon Image to the inspector; its methods have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LuaInterface;

public class StarCoreOnSky : MonoBehaviour
{
    public Image icon;

    void Start()
    {

    }

    void Update()
    {

    }

    private void SetCoreImage(string name)
    {
    }
}
