/*
 * Extension helpers for reading loosely typed Dictionary<string, object> values, plus number
 * parsing from strings, an OS version splitter and random helpers. The typed getters share one
 * pattern: look up the key, return null or a default if it is absent, and otherwise convert with
 * Convert, a cast or a parse, throwing when the stored type does not fit. All random helpers draw
 * from one lazily created System.Random held in a static field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public static class GameUtils
{
  /// <summary>
  /// Created on the first call to GetRandom(int, int) and then reused by every random helper here.
  /// </summary>
  private static System.Random random;

  /// <summary>
  /// Returns 0 for null, empty or non-numeric text, because TryParse sets its out value to 0 on
  /// failure and the result is not checked, so "abc" and "0" both give 0.
  /// </summary>
  public static int ToInt(this string str) {
    int intResult = 0;
    int.TryParse(str, out intResult);
    return intResult;
  }

  /// <summary>
  /// Parsing uses the invariant culture, so data written with a dot reads the same on any device.
  /// </summary>
  public static float ToFloat(this string str) {
    // Failed parses leave 0, and AllowThousands with the invariant culture lets "1,234.5" read as
    // 1234.5.
    float floatResult = 0.0f;
    float.TryParse(str, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out floatResult);
    return floatResult;
  }

  /// <summary>
  /// Callers must handle null for a missing key or a null value; a stored dictionary is returned as
  /// that same instance.
  /// </summary>
  public static Dictionary<string, object> GetDictionary(this Dictionary<string, object> dict, string key) {
    object val;
    bool hasKey = dict.TryGetValue(key, out val);
    if (!hasKey) return null;
    if (val == null) return null;

    //always return dictionaries
    Dictionary<string, object> dictResult = val as Dictionary<string, object>;
    if (dictResult != null) return dictResult;

    //for empty dictionaries, they still go into the "GetDictionary" parlance
    //unsure why it's stored as an empty list, but just convert this here
    List<object> listResult = val as List<object>;
    if (listResult != null && !listResult.Any()) return new Dictionary<string, object>();

    // Throw error instead of returning null
    throw new System.InvalidCastException("GetDictionary(\"" + key + "\") -- Type is actually: " + val.GetType().Name);
  }

  /// <summary>
  /// Same as GetList&lt;T&gt; with T fixed to Dictionary&lt;string, object&gt;.
  /// </summary>
  public static List<Dictionary<string, object>> GetList(this Dictionary<string, object> dict, string key) {
    return GetList<Dictionary<string, object>>(dict, key);
  }

  /// <summary>
  /// A stored List&lt;T&gt; is returned as that same instance, while a List&lt;object&gt; is copied
  /// into a new list; a missing key or null value gives null.
  /// </summary>
  public static List<T> GetList<T>(this Dictionary<string, object> dict, string key) {
    object val;
    bool hasKey = dict.TryGetValue(key, out val);
    if (!hasKey) return null;
    if (val == null) return null;

    //always return lists
    if (val is List<T>) return (List<T>)val;

    //always convert lists of dictionaries to lists of T
    List<object> listResult = val as List<object>;
    if (listResult != null) {
      // The foreach variable of type T casts each item explicitly, so under GetList<int> a list
      // holding a string throws InvalidCastException at that item.
      List<T> converted = new List<T>(listResult.Count);
      foreach (T listItem in listResult) converted.Add(listItem);
      return converted;
    }

    //for empty lists, they still go into the "GetList" parlance
    //unsure why it's stored as an empty list, but just convert this here
    Dictionary<string, object> dictResult = val as Dictionary<string, object>;
    if (dictResult != null && !dictResult.Any()) return new List<T>();

    // Throw error instead of returning null
    throw new System.InvalidCastException("GetList(\"" + key + "\") -- Type is actually: " + val.GetType().Name);
  }

  /// <summary>
  /// A missing key gives null, but a key holding null gives false here, because Convert returns the
  /// type's default for null; the numeric getters below likewise give 0.
  /// </summary>
  public static bool? GetNullableBoolean(this Dictionary<string, object> dict, string key) {
    object obj;
    if (!dict.TryGetValue(key, out obj)) return null;
    return Convert.ToBoolean(obj);
  }

  public static double? GetNullableDouble(this Dictionary<string, object> dict, string key) {
    object obj;
    if (!dict.TryGetValue(key, out obj)) return null;
    return Convert.ToDouble(obj);
  }

  public static int? GetNullableInt32(this Dictionary<string, object> dict, string key) {
    object obj;
    if (!dict.TryGetValue(key, out obj)) return null;
    return Convert.ToInt32(obj);
  }

  public static long? GetNullableInt64(this Dictionary<string, object> dict, string key) {
    object obj;
    if (!dict.TryGetValue(key, out obj)) return null;
    return Convert.ToInt64(obj);
  }

  public static float? GetNullableSingle(this Dictionary<string, object> dict, string key) {
    object obj;
    if (!dict.TryGetValue(key, out obj)) return null;
    return Convert.ToSingle(obj);
  }

  public static uint? GetNullableUInt32(this Dictionary<string, object> dict, string key) {
    object obj;
    if (!dict.TryGetValue(key, out obj)) return null;
    // A boxed long is cast directly to uint rather than passed to Convert.ToUInt32, which throws
    // OverflowException outside the uint range.
    if (obj is long) {
      return (uint)((long)obj);
    }
    return Convert.ToUInt32(obj);
  }

  /// <summary>
  /// The default is used only when the key is absent. The overload is chosen by the static type of
  /// defaultValue: passing 0 selects int, 0L long, 0f float.
  /// </summary>
  public static bool GetOrDefault(this Dictionary<string, object> dict, string key, bool defaultValue) {
    object obj;
    if (!dict.TryGetValue(key, out obj)) return defaultValue;
    return Convert.ToBoolean(obj);
  }

  public static double GetOrDefault(this Dictionary<string, object> dict, string key, double defaultValue) {
    object obj;
    if (!dict.TryGetValue(key, out obj)) return defaultValue;
    return Convert.ToDouble(obj);
  }

  public static int GetOrDefault(this Dictionary<string, object> dict, string key, int defaultValue) {
    object obj;
    if (!dict.TryGetValue(key, out obj)) return defaultValue;
    return Convert.ToInt32(obj);
  }

  public static long GetOrDefault(this Dictionary<string, object> dict, string key, long defaultValue) {
    object obj;
    if (!dict.TryGetValue(key, out obj)) return defaultValue;
    return Convert.ToInt64(obj);
  }

  public static float GetOrDefault(this Dictionary<string, object> dict, string key, float defaultValue) {
    object obj;
    if (!dict.TryGetValue(key, out obj)) return defaultValue;
    return Convert.ToSingle(obj);
  }

  public static string GetOrDefault(this Dictionary<string, object> dict, string key, string defaultValue) {
    object obj;
    if (!dict.TryGetValue(key, out obj)) return defaultValue;
    return Convert.ToString(obj);
  }

  public static uint GetOrDefault(this Dictionary<string, object> dict, string key, uint defaultValue) {
    object obj;
    if (!dict.TryGetValue(key, out obj)) return defaultValue;
    if (obj is long) {
      return (uint)((long)obj);
    }
    return Convert.ToUInt32(obj);
  }

  /// <summary>
  /// Accepts a boxed long or a numeric string, so 42L and "42" both return 42. Unboxing needs an
  /// exact long, so a boxed int fails both casts and throws the type message.
  /// </summary>
  public static long GetOrParseLongOrThrow(this Dictionary<string, object> dict, string key) {
    if (!dict.ContainsKey(key)) {
      throw new Exception("Expected argument " + key + " of type " + typeof(long).Name + " or string.");
    }
    object retObj = dict[key];
    try {
      return (long)retObj;
    }
    catch (InvalidCastException) {
      try {
        string strObj = (string)retObj;
        long ret = 0;
        if(Int64.TryParse(strObj, out ret)) return ret;
        // This is not an InvalidCastException, so the inner catch lets it reach the caller.
        throw new Exception("Expected argument " + key + " to have type " + typeof(long).Name + " or a parsable string, but was neither. It was type: " + retObj.GetType().Name + " with value: " + retObj.ToString());
      }
      catch (InvalidCastException) {
        throw new Exception("Expected argument " + key + " to have type " + typeof(long).Name + " or string, but had type " + retObj.GetType().Name);
      }
    }
  }

  /// <summary>
  /// For value types the unbox needs the exact stored type: a long stored under the key with T =
  /// int throws even if the number fits.
  /// </summary>
  public static T GetOrThrow<T>(this Dictionary<string, object> dict, string key) {
    if (!dict.ContainsKey(key)) {
      throw new Exception("Expected argument " + key + " of type " + typeof(T).Name);
    }
    object retObj = dict[key];
    try {
      return (T)retObj;
    }
    catch (InvalidCastException) {
      throw new Exception("Expected argument " + key + " to have type " + typeof(T).Name + " but had type " + retObj.GetType().Name);
    }
  }

  /// <summary>
  /// Splits SystemInfo.operatingSystem on spaces, takes the last word and splits that on dots, so
  /// text ending in "X.Y.Z" gives {"X","Y","Z"}; a last word without a dot comes back alone.
  /// </summary>
  public static string[] GetVersionNumbers() {
    string sysInfo = SystemInfo.operatingSystem;
    Regex regx = new Regex(" ");
    string[] arrSysInfo = new string[0];
    string[] arrVersionNum = new string[0];
    try {
      arrSysInfo = regx.Split(sysInfo);
    } catch(Exception) {
      return arrSysInfo;
    }
    if(arrSysInfo.Length > 0) {
      string versionNumbers = arrSysInfo[arrSysInfo.Length - 1];
      try {
        arrVersionNum = Regex.Split(versionNumbers, "\\.");
      } catch(Exception) {
        return arrVersionNum;
      }
    }
    return arrVersionNum;
  }

  /// <summary>
  /// Returns count distinct values in [minNum, maxNum), redrawing duplicates, so the range must
  /// hold at least count values: count 3 with 0 and 5 picks from 0 to 4.
  /// </summary>
  public static List<int> GetRandom(int count, int minNum, int maxNum) {
    List<int> randomValues = new List<int>();
    int attempts = 0;
    while(randomValues.Count < count) {
      // The shared generator: generators made in the same clock tick repeat each other.
      int candidate = GetRandom(minNum, maxNum);
      if(!randomValues.Contains(candidate)) {
        randomValues.Add(candidate);
      }
      attempts += 1;
    }
    return randomValues;
  }

  /// <summary>
  /// Builds a shuffled copy by inserting each item at a random index from 0 to the current length;
  /// Count + 1 is needed because GetRandom excludes its max. The input list is not changed.
  /// </summary>
  public static List<T> RandomSortList<T>(List<T> ListT) {
    List<T> newList = new List<T>();
    foreach(T item in ListT) {
      newList.Insert(GetRandom(0, newList.Count + 1), item);
    }
    return newList;
  }

  /// <summary>
  /// max is exclusive, so GetRandom(0, 3) yields 0, 1 or 2. The seed comes from a new Guid's hash.
  /// </summary>
  public static int GetRandom(int min, int max) {
    if(random == null)
      random = new System.Random(System.Guid.NewGuid().GetHashCode());
    return random.Next(min, max);
  }
}
