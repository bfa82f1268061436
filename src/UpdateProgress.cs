/*
 * Shows update progress from GameManager events: bar fill, file text, and an operation message in
 * the user's language. Awake subscribes and loads config/serverpaths.txt from StreamingAssets. Its
 * third line is a 1-based language index into the two string arrays. Messages that arrive before
 * the index is known are queued as FuncInfo tasks and replayed once it loads. OnDestroy
 * unsubscribes from all three events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LuaFramework;
using UnityEngine;
using UnityEngine.Networking;

using UnityEngine.UI;


public class UpdateProgress : MonoBehaviour
{

    [SerializeField]
    private LoginBG m_LoginBG;
    public Image ProgressBar;

    public Text ProgressNum;
    public Text OperationTxt;
    [SerializeField]
    string[] m_ExtractingFilesContentGroup;
    [SerializeField]
    string[] m_UpdatingResourcesContentGroup;
    /// <summary>
    /// 0 until the config loads, which also means messages are queued.
    /// </summary>
    int m_Language;
    private Queue<FuncInfo<int>> m_Tasks = new Queue<FuncInfo<int>>();
    void Awake()
    {
        GameManager.updateMessage += onUpdateMessage;
        GameManager.updatePercentage += SetPercentage;
        GameManager.updatefile += SetProgressNum;
        StartCoroutine(loadFromServerPaths());
    }

    void Update()
    {
        
    }

    public void SetPercentage(float percentage)
    {
        this.ProgressBar.fillAmount = percentage;
    }

    void onUpdateMessage(int type)
    {
        if (m_Language > 0)
            SetOperationTxt(type);
        else
        {
            FuncInfo<int> _task;
            _task.m_func = SetOperationTxt;
            _task.m_param = type;
            m_Tasks.Enqueue(_task);
        }
    }

    public void SetOperationTxt(int type)
    {
        UPDATE_MESSAGE_TYPE _type = (UPDATE_MESSAGE_TYPE)type;
        if (_type == UPDATE_MESSAGE_TYPE.UpdatingResources)
        {
            // 1-based: language 1 reads element 0.
            OperationTxt.text = m_UpdatingResourcesContentGroup[m_Language - 1];
        }
        else if(_type == UPDATE_MESSAGE_TYPE.ExtractAddition)
        {
            OperationTxt.text = m_ExtractingFilesContentGroup[m_Language - 1];
        }
        else
        {
            OperationTxt.text = "";
        }
    }

    public void SetProgressNum(string text)
    {
        ProgressNum.text = text;
    }

    void OnDestroy()
    {
        GameManager.updateMessage -= onUpdateMessage;
        GameManager.updatePercentage -= SetPercentage;
        GameManager.updatefile -= SetProgressNum;
    }

    IEnumerator loadFromServerPaths()
    {
        string url = Application.streamingAssetsPath + "/config/serverpaths.txt";
        LogManager.DebugLog(".....loadFromServerPaths path:" + url);
        using UnityWebRequest request = UnityWebRequest.Get(url);
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        {
            // On a failed request m_Language stays 0, so every message keeps queueing.
            yield break;
        }
        string[] str = request.downloadHandler.text.Split('\n');
        // A non-numeric third line makes int.Parse throw and ends the coroutine before replay.
        m_Language = int.Parse(str[2]);
        // The queued messages are replayed in order, so the latest one stays shown.
        while (m_Tasks.Count > 0)
        {
            m_Tasks.Dequeue().execute();
           
        }
        
    }
}



/// <summary>
/// Pairs an action with its argument so a call can be stored and run later.
/// </summary>
struct FuncInfo<T>
{
    public Action<T> m_func;
    public T m_param;
    public void execute()
    {
        m_func(m_param);
    }
}
