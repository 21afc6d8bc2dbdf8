using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Base of a table row. Tables are Resources/Ref/&lt;Class&gt;.txt: a header line "//A;B;C", then one
/// row a line with ';' between the columns. Rows go into the class's public static cacheMap, keyed
/// by the column GetFirstKeyName names.
/// </summary>
public class RefBase
{
    protected Dictionary<string, string> m_value;
    protected int m_line;

    public virtual string GetFirstKeyName()
    {
        return "Index";
    }

    public virtual void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        m_value = _value;
        m_line = _line;
    }

    protected string GetString(string key)
    {
        string value;
        if (m_value != null && m_value.TryGetValue(key, out value))
        {
            return value;
        }
        Debug.LogError(GetType().Name + " line " + m_line + ": no column " + key);
        return "";
    }

    protected int GetInt(string key)
    {
        int value;
        int.TryParse(GetString(key), out value);
        return value;
    }

    /// <summary>
    /// "1" or "true" (any case) is true.
    /// </summary>
    protected bool GetBool(string key)
    {
        string value = GetString(key);
        return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// An enum value by name or number; the default when it does not parse.
    /// </summary>
    protected T GetEnum<T>(string key) where T : struct
    {
        T value;
        Enum.TryParse(GetString(key), true, out value);
        return value;
    }

    #region 加载
    /// <summary>
    /// Loads every table. Call before the managers' Init.
    /// </summary>
    public static void LoadAll()
    {
        Load<RefWorld>();
        Load<RefItems>();
        Load<RefSpin>();
        Load<RefHBTask>();
        Load<RefLanguage>();
        Load<RefShop>();
    }

    /// <summary>
    /// Fills T.cacheMap from Resources/Ref/&lt;T&gt;.txt, replacing what it held.
    /// </summary>
    private static void Load<T>() where T : RefBase, new()
    {
        string name = typeof(T).Name;
        FieldInfo field = typeof(T).GetField("cacheMap", BindingFlags.Public | BindingFlags.Static);
        IDictionary map = field != null ? field.GetValue(null) as IDictionary : null;
        if (map == null)
        {
            Debug.LogError(name + " has no static cacheMap");
            return;
        }
        Type keyType = field.FieldType.GetGenericArguments()[0];
        map.Clear();

        TextAsset asset = Resources.Load<TextAsset>("Ref/" + name);
        if (asset == null)
        {
            Debug.LogError("no table Ref/" + name);
            return;
        }

        string[] lines = asset.text.Split('\n');
        string[] header = null;
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            if (line.Trim().Length == 0) continue;
            if (header == null)
            {
                header = line.TrimStart('/').Split(';');
                for (int c = 0; c < header.Length; c++)
                {
                    header[c] = header[c].Trim();
                }
                continue;
            }
            // Other comment lines are skipped.
            if (line.StartsWith("//")) continue;

            string[] cells = line.Split(';');
            Dictionary<string, string> row = new Dictionary<string, string>();
            for (int c = 0; c < header.Length; c++)
            {
                row[header[c]] = c < cells.Length ? cells[c].Trim() : "";
            }
            T item = new T();
            // Line numbers count from 1, as an editor shows them.
            item.LoadByLine(row, i + 1);
            string keyStr;
            row.TryGetValue(item.GetFirstKeyName(), out keyStr);
            try
            {
                map[Convert.ChangeType(keyStr, keyType)] = item;
            }
            catch (Exception e)
            {
                Debug.LogError(name + " line " + (i + 1) + ": bad key " + keyStr + " (" + e.Message + ")");
            }
        }
    }
    #endregion
}
