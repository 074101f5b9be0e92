/*
 * Keeps the game's saved values in a static Hashtable and persists it to a text file under
 * Application.persistentDataPath. Load reads the file once into the table, the typed Set and Get
 * methods change and read entries, and Save rewrites the whole file when something changed. Each
 * item is written as type name, key and value joined by fixed markers. Ints are held XOR-masked
 * with a fixed constant in memory, and objects are written as JSON and turned back into objects by
 * Get<T> on their first read. Load must run before any Get that should see saved values.
 */
using LitJson;
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class GameData : MonoBehaviour
{
    #region fields
    // Store current data.
    private static Hashtable mapGameData = new Hashtable();
    // Data file path.
    private static readonly string fileName = Application.persistentDataPath + "/GameData.txt";
    // 分隔符：每一项之间
    private const string SEPARATOR_ITEM = "\n_|_\n";
    // 分隔符：每一项内的键和值之间
    private const string SEPARATOR_KEYVALUE = " _|_ ";
    /// <summary>
    /// True means this data has loaded from file, current data in memory maybe new or not, depends on hasChanged.
    /// </summary>
    private static bool isLoaded = false;

    /// <summary>
    /// True means current data in memory has changes to be saved to file.
    /// </summary>
    private static bool hasChanged = false;
    #endregion

    /// <summary>
    /// 加载数据
    /// </summary>
    public static void Load()
    {
        // Avoid multiple load.
        if (isLoaded == false && File.Exists(fileName))
        {
            // Lets JsonMapper fill long members from JSON integers when Get<T> parses stored
            // objects. It is registered only when a file exists to load.
            JsonMapper.RegisterImporter<int, long>(ImporterFunc);
            // Set before the read, so a second Load is blocked even if reading fails. When no file
            // exists it stays false, and a later Load tries again.
            isLoaded = true;
            if (Debug.isDebugBuild)
                Debug.Log(fileName);

            string txt = File.ReadAllText(fileName);
            if (!string.IsNullOrEmpty(txt))
            {
                // Clear for reload.
                mapGameData.Clear();

                // Items are split on the item marker, and each item must then split into exactly
                // type name, key and value. A value that itself contains the key-value marker has
                // more parts, so it is logged and skipped.
                string[] arrayItem = txt.Split(new string[] { SEPARATOR_ITEM }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var item in arrayItem)
                {
                    try
                    {
                        string[] arrayKeyValue = item.Split(new string[] { SEPARATOR_KEYVALUE }, StringSplitOptions.None);
                        if (arrayKeyValue.Length == 3)
                        {
                            // Type names are compared as Save writes them (an int is "Int32"). The
                            // file holds the plain number, which is masked here so the table
                            // matches what Set<int> keeps in memory.
                            if (arrayKeyValue[0] == typeof(int).Name)
                            {
                                int result = int.Parse(arrayKeyValue[2]);
                                result = result ^ 2023406814;
                                // Add throws on a key already in the table. The catch below logs
                                // it, and the first value is kept.
                                mapGameData.Add(arrayKeyValue[1], result);
                            }
                            else if (arrayKeyValue[0] == typeof(long).Name)
                            {
                                mapGameData.Add(arrayKeyValue[1], long.Parse(arrayKeyValue[2]));
                            }
                            else if (arrayKeyValue[0] == typeof(float).Name)
                            {
                                mapGameData.Add(arrayKeyValue[1], float.Parse(arrayKeyValue[2]));
                            }
                            else if (arrayKeyValue[0] == typeof(double).Name)
                            {
                                mapGameData.Add(arrayKeyValue[1], double.Parse(arrayKeyValue[2]));
                            }
                            else if (arrayKeyValue[0] == typeof(bool).Name)
                            {
                                mapGameData.Add(arrayKeyValue[1], bool.Parse(arrayKeyValue[2]));
                            }
                            else
                            {
                                // Strings and JSON objects are stored here as text, and Get<T>
                                // converts the JSON later.
                                mapGameData.Add(arrayKeyValue[1], arrayKeyValue[2]);
                            }
                        }
                        else
                        {
                            Debug.LogError("Deserialize() Error: " + item + " has " + arrayKeyValue.Length + " element(s).");
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex.ToString());
                    }
                }
            }
        }
    }

    private static long ImporterFunc(int input)
    {
        return input;
    }
    /// <summary>
    /// 是否有该键
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static bool HasKey(string key)
    {
        return mapGameData.ContainsKey(key);
    }

    #region Set
    public static void SetInt(string key, int value)
    {
        Set<int>(key, value);
    }

    public static void SetFloat(string key, float value)
    {
        Set<float>(key, value);
    }

    public static void SetBool(string key, bool value)
    {
        Set<bool>(key, value);
    }

    public static void SetString(string key, string value)
    {
        Set<string>(key, value);
    }

    public static void Set<T>(string key, T value)
    {
        // Ints are stored masked. Set<int>(key, 5) keeps 5 XOR the constant, GetInt XORs again to
        // return 5, and Save writes 5 to the file.
        if (typeof(T) == typeof(int))
        {
            int result = (int)((object)value);
            result = result ^ 2023406814;
            if (mapGameData.ContainsKey(key))
            {
                mapGameData[key] = result;
            }
            else
            {
                mapGameData.Add(key, result);
            }
        }
        else
        {
            // Other types are kept as given. A class instance is held by reference, so later
            // changes to it are written by the next Save.
            if (mapGameData.ContainsKey(key))
            {
                mapGameData[key] = value;
            }
            else
            {
                mapGameData.Add(key, value);
            }
        }


        // Save writes nothing unless this is set or force is passed.
        hasChanged = true;
    }
    #endregion


    #region Get
    public static int GetInt(string key, int defaultValue = 0)
    {
        // A key holding another type, such as a float, returns the default instead of throwing.
        if (mapGameData.ContainsKey(key) && mapGameData[key] is int)
            return ((int)mapGameData[key]) ^ 2023406814;
        else
            return defaultValue;
    }

    public static float GetFloat(string key, float defaultValue = 0)
    {
        if (mapGameData.ContainsKey(key) && mapGameData[key] is float)
            return (float)mapGameData[key];
        else
            return defaultValue;
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        if (mapGameData.ContainsKey(key) && mapGameData[key] is bool)
            return (bool)mapGameData[key];
        else
            return defaultValue;
    }

    public static string GetString(string key, string defaultValue = "")
    {
        if (mapGameData.ContainsKey(key) && mapGameData[key] is string)
            return (string)mapGameData[key];
        else
            return defaultValue;
    }

    /// <summary>
    /// Returns defaultValue when the key is missing or a conversion throws. Int, float, bool and
    /// string go through the typed getters, and all other types go through JSON.
    /// </summary>
    public static T Get<T>(string key, T defaultValue = default(T))
    {
        if (HasKey(key))
        {
            try
            {
                if (typeof(T) == typeof(int))
                {
                    return (T)((object)GetInt(key, (int)((object)defaultValue)));
                }
                else if (typeof(T) == typeof(float))
                {
                    return (T)((object)GetFloat(key, (float)((object)defaultValue)));
                }
                else if (typeof(T) == typeof(bool))
                {
                    return (T)((object)GetBool(key, (bool)((object)defaultValue)));
                }
                else if (typeof(T) == typeof(string))
                {
                    return (T)((object)GetString(key, (string)((object)defaultValue)));
                }
                else
                {
                    // True when the value was stored by Set<T> as an object or already parsed by
                    // an earlier call.
                    if (mapGameData[key] is T)
                    {
                        return (T)mapGameData[key];
                    }
                    else
                    {
                        // The parsed object replaces the JSON text in the table. Later calls then
                        // return the same instance, and Save writes it back as JSON.
                        mapGameData[key] = JsonMapper.ToObject<T>(mapGameData[key].ToString());
                        return (T)mapGameData[key];
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("GetObj Error:" + e.ToString());
            }
        }

        return defaultValue;
    }
    #endregion


    // 删除数据
    public static void Remove(string key)
    {
        // Does not set hasChanged, so a removal on its own is written only by Save(true) or
        // together with a later change.
        if (mapGameData.ContainsKey(key))
        {
            mapGameData.Remove(key);
        }
    }

    // 保存数据
    public static void Save(bool force = false)
    {
        // With nothing changed, only force leads to a write.
        if (!hasChanged && !force)
            return;

        string data = string.Empty;
        // A shallow copy of the table is enumerated, so the values are the same objects.
        Hashtable clone = (Hashtable)mapGameData.Clone();
        IDictionaryEnumerator iterator = clone.GetEnumerator();

        while (iterator.MoveNext())
        {
            Type t = iterator.Value.GetType();

            if (t == typeof(int))
            {
                // XOR again removes the in-memory mask, so the file holds the plain number, which
                // Load masks again.
                data += t.Name + SEPARATOR_KEYVALUE + iterator.Key + SEPARATOR_KEYVALUE + (((int)iterator.Value) ^ 2023406814).ToString() + SEPARATOR_ITEM;
            }
            else if (t.IsValueType || t == typeof(string))
            {
                // Other value types and strings are written with ToString and read back by the
                // matching Parse in Load.
                data += t.Name + SEPARATOR_KEYVALUE + iterator.Key + SEPARATOR_KEYVALUE + iterator.Value.ToString() + SEPARATOR_ITEM;
            }
            else
            {
                // A value JsonMapper cannot serialize is logged and left out of this file, so it
                // is absent after the next Load.
                try
                {
                    string json = LitJson.JsonMapper.ToJson(iterator.Value);
                    data += t.Name + SEPARATOR_KEYVALUE + iterator.Key + SEPARATOR_KEYVALUE + json + SEPARATOR_ITEM;
                }
                catch (Exception e)
                {
                    Debug.LogError("Invalid data type for key: " + iterator.Key + "\r\n" + e.ToString());
                }
            }
        }

        // Rewrites the whole file each time. An empty table writes an empty file, which Load then
        // skips.
        File.WriteAllText(fileName, data);
    }
}
