/*
 * Looks up translated text in a shared table that maps each key to an array with one entry per
 * language; an unknown key returns the key itself, or false and an empty string.
 */
using TMPro;
using UnityEngine;

public partial class Translation
{
    public static string GetFromLN(string key, int id) {
        if (dict.TryGetValue(key, out var result)){
            Debug.LogError(result.Length);
            return result[id];
        }
        return key;
    }

    public static string Get(string key) {
        if (dict.TryGetValue(key, out var result)){
            // An index past the end falls back to the last entry: language 3 with two entries
            // reads index 1.
            return result[Mathf.Min(language, result.Length - 1)];
        }
        return key;
    }

    public static bool TryGetTrad(string key, out string result) {
        if (dict.TryGetValue(key, out string[] temp)){
            result = temp[Mathf.Clamp(language, 0, temp.Length - 1)];
            return true;
        }
        result = string.Empty;
        return false;
    }
}
