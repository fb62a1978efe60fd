/*
 * Static lookup helpers for Dictionary<string, object> data. Each returns a typed value for a key,
 * or a fallback when the key is absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class DicTools : MonoBehaviour
{
    public static int DicGetOrDefault(Dictionary<string, object> dict, string key, int defaultValue)
    {
        object valueObj;
        bool valueExists = dict.TryGetValue(key, out valueObj);
        if (valueExists == false)
            return defaultValue;

        // Convert.ToInt32 accepts boxed numbers or numeric strings (a long 5 or the string "7"),
        // and a stored null becomes 0.
        return Convert.ToInt32(valueObj);
    }

    public static string DicGetOrDefault(Dictionary<string, object> dict, string key, string defaultValue)
    {
        object valueObj;
        bool valueExists = dict.TryGetValue(key, out valueObj);
        if (valueExists == false)
            return defaultValue;

        // A stored null becomes an empty string rather than defaultValue, because the key exists.
        return Convert.ToString(valueObj);
    }

    /// <summary>
    /// Special helper to deal with an empty array being inaccurately parsed
    /// as an empty List{object}. This works around that. 
    /// </summary>
    public static Dictionary<string, object> GetDictionary(Dictionary<string, object> dict, string key)
    {
        object valueObj;
        bool valueExists = dict.TryGetValue(key, out valueObj);
        if (valueExists == false)
            return null;

        if (valueObj == null)
            return null;

        // A real dictionary is returned as is.
        Dictionary<string, object> valueAsDic = valueObj as Dictionary<string, object>;
        if (valueAsDic != null)
            return valueAsDic;

        List<object> valueAsList = valueObj as List<object>;
        bool isEmptyList = valueAsList != null && valueAsList.Count == 0;
        // Anything other than an empty list, including a non-empty list, throws with the key and
        // the actual type in the message.
        if (isEmptyList == false)
            throw new InvalidCastException("GetDictionary(\"" + key + "\") -- Type is actually: " + valueObj.GetType().Name);

        return new Dictionary<string, object>(); // Return empty dic for that
    }
}
