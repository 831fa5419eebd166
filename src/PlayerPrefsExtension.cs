/*
 * Stores enums, bools and vectors in plain PlayerPrefs: enums by name, bools as 1 or 0, and
 * vectors as one float per component under key plus X, Y or Z.
 */
using UnityEngine;

public static class PlayerPrefsExtension
{
    public static void SetAudioKey(string key, AudioKey audioKey)
    {
        PlayerPrefs.SetString(key, audioKey.ToString());
    }

    public static AudioKey GetAudioKey(string key)
    {
        string stringValue = PlayerPrefs.GetString(key);
        // A missing key reads as an empty string, which Enum.Parse rejects with an exception.
        return (AudioKey)System.Enum.Parse(typeof(AudioKey), stringValue);
    }

    public static void SetBool(string key, bool value)
    {
        if (value)
            PlayerPrefs.SetInt(key, 1);
        else
            PlayerPrefs.SetInt(key, 0);
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        int intValue;
        // The default applies only to an absent key; any stored value other than 1, such as 2,
        // reads as false.
        if (defaultValue)
            intValue = PlayerPrefs.GetInt(key, 1);
        else
            intValue = PlayerPrefs.GetInt(key, 0);

        if (intValue == 1)
            return true;

        return false;
    }

    public static void SetVector3(string key, Vector3 v3)
    {
        // SetVector2 writes the same X and Y keys, so a Vector2 and a Vector3 saved under one key
        // overwrite each other.
        PlayerPrefs.SetFloat(key + "X", v3.x);
        PlayerPrefs.SetFloat(key + "Y", v3.y);
        PlayerPrefs.SetFloat(key + "Z", v3.z);
    }

    public static void SetVector2(string key, Vector2 v2)
    {
        PlayerPrefs.SetFloat(key + "X", v2.x);
        PlayerPrefs.SetFloat(key + "Y", v2.y);
    }

    public static Vector3 GetVector3(string key)
    {
        Vector3 v3 = new Vector3();
        v3.x = PlayerPrefs.GetFloat(key + "X");
        v3.y = PlayerPrefs.GetFloat(key + "Y");
        v3.z = PlayerPrefs.GetFloat(key + "Z");

        return v3;
    }

    public static Vector2 GetVector2(string key)
    {
        Vector2 v2 = new Vector2();
        v2.x = PlayerPrefs.GetFloat(key + "X");
        v2.y = PlayerPrefs.GetFloat(key + "Y");

        return v2;
    }
}
