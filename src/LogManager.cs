/*
 * Static wrappers that pass each call unchanged to the matching UnityEngine.Debug method. They
 * cover plain, warning, error, exception and formatted logging, with and without a context object.
 */
using UnityEngine;

public class LogManager
{
    /// <summary>
    /// The context object goes through to the console, which highlights that object when the entry
    /// is selected.
    /// </summary>
    public static void DebugLog(object message, UnityEngine.Object context)
    {
        UnityEngine.Debug.Log(message, context);
    }

    public static void DebugLog(object message)
    {
        UnityEngine.Debug.Log(message);
    }

    public static void DebugLogWarning(object message)
    {
        Debug.LogWarning(message);
    }

    /// <summary>
    /// The format overloads hand format and args to Unity as they are, and Unity formats them. The
    /// overloads that take a context put it first, in the same order as Debug's own methods.
    /// </summary>
    public static void DebugLogWarningFormat(string format, params object[] args)
    {
        Debug.LogWarningFormat(format, args);
    }

    public static void DebugLogWarningFormat(UnityEngine.Object context, string format, params object[] args)
    {
        Debug.LogWarningFormat(context, format, args);
    }

    public static void DebugLogError(object message)
    {
        Debug.LogError(message);
    }

    public static void DebugLogError(object message, UnityEngine.Object context)
    {
        Debug.LogError(message, context);
    }

    public static void DebugLogErrorFormat(string format, params object[] args)
    {
        Debug.LogErrorFormat(format, args);
    }

    public static void DebugLogErrorFormat(UnityEngine.Object context, string format, params object[] args)
    {
        Debug.LogErrorFormat(context, format, args);
    }

    public static void DebugLogException(System.Exception exception)
    {
        Debug.LogException(exception);
    }

    public static void DebugLogFormat(UnityEngine.Object context, string format, params object[] args)
    {
        Debug.LogFormat(context, format, args);
    }

    public static void DebugLogFormat(string format, params object[] args)
    {
        Debug.LogFormat(format, args);
    }
}
