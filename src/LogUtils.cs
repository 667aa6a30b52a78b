/*
 * Static helpers that write an exception's message plus stack trace, or an error string, to the
 * Unity log.
 */
using UnityEngine;

public class LogUtils
{
    public LogUtils()
    {

    }

    public static void w(System.Exception e)
    {
        UnityEngine.Debug.Log(e.Message + "\n" + e.StackTrace);
    }

    public static void error(string s)
    {
        UnityEngine.Debug.LogError(s);
    }
}
