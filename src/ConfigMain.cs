/*
 * Fills the static dictionaries from JSON files by reflection. LoadAll visits each public static
 * field in turn, and Load reads config/<field name>.json under Util.DataPath, parses it as an
 * array of the dictionary's value type and keys each element by its id field. A failed request
 * leaves the field as it was; a parse or key error is logged and also leaves it unset.
 */
using LuaFramework;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;
using Config;

public class ConfigMain : MonoBehaviour
{
	public static Dictionary<int ,Config.BagCapacity> BagCapacity;
	public static Dictionary<int ,Config.Coin> Coin;
	public static Dictionary<int ,Config.Item> Item;
	public static Dictionary<int ,Config.Pet> Pet;
	public static Dictionary<int ,Config.StarCoreGameMap> StarCoreGameMap;
	public static Dictionary<int ,Config.StarCoreNpc> StarCoreNpc;
	public static Dictionary<int ,Config.TranslateN> TranslateN;
	public static Dictionary<int ,Config.Translate> Translate;
    public IEnumerator LoadAll()
    {
        // Any public static field added here is loaded the same way, so it needs a matching JSON
        // file and a Dictionary type whose value type has a public id field.
        var fields = typeof(ConfigMain).GetFields(BindingFlags.Static | BindingFlags.Public);
        foreach (var field in fields)
        {
            yield return Load(field);
        }
    }

    IEnumerator Load(FieldInfo field)
    {
        using var request = UnityWebRequest.Get("file://" + Util.DataPath + "config/" + field.Name + ".json");
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError) yield break;
        var text = request.downloadHandler.text;
        
        try
        {
            var type = field.FieldType.GetGenericArguments()[1];
            var m = typeof(ConfigMain).GetMethod(nameof(ToObject), new[] { typeof(string) }).MakeGenericMethod(type.MakeArrayType());
            Array array = (Array)m.Invoke(null, new object[] { text });
            var dic = (IDictionary)Activator.CreateInstance(field.FieldType);
            foreach (var item in array)
            {
                // A duplicate id throws here, so the whole table is dropped and the error is
                // logged.
                dic.Add(type.GetField("id").GetValue(item), item);
            }
            field.SetValue(null, dic);
        }
        catch (Exception e)
        {
            LogManager.DebugLogError($"................................Load:{field.Name}    Exception:{e.ToString()}");
        }
    }

    public static T ToObject<T>(string json)
    {
        return JsonMapper.ToObject<T>(json);
    }
}
