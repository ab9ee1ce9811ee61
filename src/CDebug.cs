/*
 * Wraps UnityEngine.Debug logging so that messages, warnings and errors, in plain and format form,
 * are forwarded only while AppSettings.Instance.IsDebug is true. Each method checks the flag on
 * every call, so changing it at runtime takes effect immediately. Callers still evaluate their
 * arguments even when nothing is logged.
 */
using UnityEngine;

public class CDebug
{
    public static void log(object message)
    {
        if (!AppSettings.Instance.IsDebug)
        {
            return;
        }
        Debug.Log(message);
    }

    /// <summary>
    /// The format string and args go to Debug.LogFormat unchanged, so placeholders follow
    /// string.Format rules such as "{0}".
    /// </summary>
    public static void logFormat(string format, params object[] args)
    {
        if (!AppSettings.Instance.IsDebug)
        {
            return;
        }
        Debug.LogFormat(format, args);
    }

    public static void warning(object message)
    {
        if (!AppSettings.Instance.IsDebug)
        {
            return;
        }
        Debug.LogWarning(message);
    }

    public static void warningFormat(string format, params object[] args)
    {
        if (!AppSettings.Instance.IsDebug)
        {
            return;
        }
        Debug.LogWarningFormat(format, args);

    }

    public static void error(object message)
    {
        if (!AppSettings.Instance.IsDebug)
        {
            return;
        }
        Debug.LogError(message);
    }

    public static void errorFormat(string format, params object[] args)
    {
        if (!AppSettings.Instance.IsDebug)
        {
            return;
        }
        Debug.LogErrorFormat(format, args);
    }
}
