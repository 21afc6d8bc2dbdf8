using System;
using System.Collections.Generic;
using UnityEngine;

//Key;Value
public class RefLanguage : RefBase {
    public string Key;
    public string Value;
    public static Dictionary<string, RefLanguage> cacheMap = new Dictionary<string, RefLanguage>();
    public override string GetFirstKeyName() {
        return "Key";
    }

    public override void LoadByLine(Dictionary<string, string> _value,int _line) {
        base.LoadByLine(_value, _line);
        Key = GetString("Key");
        Value = GetString("Value");
    }

    /// <summary>
    /// The text for key; a missing key logs an error and returns the key itself.
    /// </summary>
    public static string GetValue(string key) {
        RefLanguage current = null;
        if (cacheMap.TryGetValue(key, out current))
        {
            return current.Value;
        }
        Debug.LogError("error RefLanguage key:" + key);
        return key;
    }
}
