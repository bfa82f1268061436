/*
 * Single-language lookup table that Init builds from ConfigMain.Translate. T falls back to the key
 * itself for an empty key, an unknown key or a blank value.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;


public class TranslateMain : MonoBehaviour
{
    private static Dictionary<string, string> dic;

    public static string T(string key)
    {
        if (key == "")
        {
            return key;
        }
        // Init must run first; before it, dic is null and this line throws.
        if (dic.ContainsKey(key))
        {

            var v = dic[key];
            if (v == "")
            {
                return key;
            }
            return v;
        }
        if (Application.isEditor)
        {
            // In the editor, each missed lookup appends the key to translate.txt, so a key looked
            // up often appears many times.
            using (StreamWriter sw = File.AppendText("translate.txt"))
            {
                sw.WriteLine(key);
            }

        }

        return key;
    }


    public void Init()
    {
        dic = new Dictionary<string, string>();
        foreach (var conf in ConfigMain.Translate.Values)
        {
            // A duplicate key in the config makes Add throw.
            dic.Add(conf.key, conf.value);
        }
    }
}
