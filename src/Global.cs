/*
 * Holds a singleton that is created on the first GetInstance call, a fixed language string with no
 * setter, and Log, which forwards to Debug.Log.
 */
using UnityEngine;

public class Global
{
    private static Global instance = null;
    private static string language = "china";
    public static Global GetInstance()
    {
        if (instance == null)
        {
            instance = new Global();
        }
        return instance;
    }

    public static string GetLanguage()
    {
        return language;
    }

    public static void Log(string s)
    {
        Debug.Log(s);
    }
}
