/*
 * Multi-language table of three strings per key, filled once from ConfigMain.TranslateN. T returns
 * the string for the language set by SetLanguage, which is 1-based.
 */
using System.Collections.Generic;
using UnityEngine;
using Config;



public class TranslateNMain
{   
    /// <summary>
    /// 1-based: T reads column m_CurLanguage-1, so 1 picks the first string.
    /// </summary>
    private static int m_CurLanguage = 1;
    private static Dictionary<string, List<string>> m_dic;
    //[0]zh_cn,[1]zh_tw,[2]en_us
    public static void SetLanguage(int value)
    {
        m_CurLanguage = value;
    }

    public static void Init()//初始化
    {        
        // Builds only once, so T can call Init on every lookup. Later SetLanguage calls need no
        // rebuild.
        if (m_dic == null)
        {
            m_dic = new Dictionary<string, List<string>>();
            foreach (var conf in ConfigMain.TranslateN.Values)
            {
                List<string> value = new List<string>();
                value.Add(conf.zh_cn);
                value.Add(conf.zh_tc);
                value.Add(conf.en_us);
              
                // A duplicate key is logged and the first entry is kept.
                if (m_dic.ContainsKey(conf.key))
                {
                    LogManager.DebugLogError("  conf.key:" + conf.key);
                }
                else {

                    m_dic.Add(conf.key, value);
                }
                
            }
        }
    }

    public static string T(string key)//获取多语言
    {      
        Init();

        // A missing key is logged and the key itself returned, as TranslateMain.T does.
        if (!m_dic.ContainsKey(key))
        {
            LogManager.DebugLogError(" not find TranslateNMain key:" + key);
            return key;
        }

        // Example: language 2 reads index 1, the conf.zh_tc string.
        return m_dic[key][m_CurLanguage-1];
    }
}
