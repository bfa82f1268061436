/*
 * Builds MD5 signatures over string parameter maps. GetParamSrc sorts the entries by key, drops
 * "lang", and joins the rest as key=value& with a trailing ampersand. GetSign appends "key=" and
 * the given key, while GetMapSign prepends urlhead instead; both hash through GetMD5Name and log
 * the result. Example: {b:2, a:1, lang:x} becomes "a=1&b=2&", so GetSign("k", map) hashes
 * "a=1&b=2&key=k".
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Linq;

/// <summary>
/// 签名工具类
/// </summary>
public class SignTool
{
    /// <summary>
    /// orderby uses the default string comparer, which is culture-sensitive, so the key order need
    /// not match ordinal order; an empty map, or one holding only "lang", yields an empty string.
    /// </summary>
    static string GetParamSrc(Dictionary<string, string> paramsMap)
    {
        // 第一步：把字典按Key的字母顺序排序
        IEnumerable<KeyValuePair<string, string>> sortedMap = from objDic in paramsMap orderby objDic.Key ascending select objDic;
        StringBuilder query = new StringBuilder(30);

        foreach (KeyValuePair<string, string> pair in sortedMap)
        {
            if (pair.Key == "lang")
                continue;

            string key = pair.Key;
            string val = pair.Value;
            query.Append(key + "=" + val + "&");
        }

        return query.ToString();
    }

    public static string GetSign(string key, Dictionary<string, string> paramMap)
    {
        string srcStr = GetParamSrc(paramMap) + "key=" + key;

        string sign = SignTool.GetMD5Name(srcStr);

        LogManager.DebugLog(sign);
        return sign;
    }

    public static string GetMapSign(string urlhead, Dictionary<string, string> paramMap)
    {
        string paramSrc = GetParamSrc(paramMap);
        string result = urlhead + paramSrc;

        LogManager.DebugLog("TempSign=" + result);
        string sign = SignTool.GetMD5Name(result);

        LogManager.DebugLog(sign);
        return sign;
    }
 
    /// <summary>
    /// Produces uppercase hex with two digits per byte, so the result is always 32 characters.
    /// </summary>
    public static string GetMD5Name(string srcStr)
    {
        string md5Str = "";

        MD5 md5 = MD5.Create();

        byte[] md5Bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(srcStr));
        for (int i = 0; i < md5Bytes.Length; i++)
        {
            md5Str += md5Bytes[i].ToString("X2");
        }

        return md5Str;
    }
}
