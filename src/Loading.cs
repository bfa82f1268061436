/*
 * Startup coroutine that loads every config table through the GameManager object and builds both
 * translation tables for the device language. It then shows a translated status text and either
 * broadcasts a Lua event that opens the update UI on the Canvas, or loads the Game scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using LuaFramework;
using UnityEngine.UI;
using LuaInterface;


public class Loading : MonoBehaviour
{
    [SerializeField]
    private Text m_LoadingText;
    IEnumerator Start()
    {
        var gm = GameObject.Find("GameManager");
        var configs = gm.GetComponent<ConfigMain>();
        var translate = gm.GetComponent<TranslateMain>();
          
        // Waits for the config load to finish, because both translation inits read tables from
        // ConfigMain.
        yield return configs.LoadAll();
        translate.Init();
        TranslateNMain.SetLanguage(Util.GetDefaultLanguage());//获得设备系统的语言
        TranslateNMain.Init();

        m_LoadingText.text = TranslateNMain.T("UPDATE_01");//检测更新

        if (gm.GetComponent<GameManager>().shouldUpdate)
        {
            Util.CallMethod("EventManager", "Brocast", "UI_ACTIVE", "update", GameObject.Find("Canvas").transform);
        }
        else
        {
            SceneManager.LoadScene("Game");
        }
    }
   
   
    void Update()
    {
    }



}
