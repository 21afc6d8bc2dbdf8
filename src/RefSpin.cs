/*
 * Holds one row of the spin table, read column by column in LoadByLine after the base class
 * processes the line. Rows are looked up by Index through the static cacheMap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//Index;RewardNum;Desc;Event;IconStr
public class RefSpin : RefBase {
    public int Index;
    public int RewardNum;
    public string Desc;
    public string Event;
    public string IconStr;
    public static Dictionary<int, RefSpin> cacheMap = new Dictionary<int, RefSpin>();
    public override string GetFirstKeyName() {
        return "Index";
    }

    public override void LoadByLine(Dictionary<string, string> _value,int _line) {
        base.LoadByLine(_value, _line);
        Index = GetInt("Index");
        RewardNum = GetInt("RewardNum");
        Desc = GetString("Desc");
        Event = GetString("Event");
        IconStr = GetString("IconStr");
    }

    /// <summary>
    /// A missing key logs an error naming it and returns null; for example, GetRef(7) with no key 7
    /// returns null.
    /// </summary>
    public static RefSpin GetRef(int index) {
        RefSpin current = null;
        if (cacheMap.TryGetValue(index, out current))
        {
            return current;
        }
        
        if (current == null) {
            Debug.LogError("error RefSpin key:" + index);
        }
        return current;
    }
}
