/*
 * Holds one row of the world table, read column by column in LoadByLine, and finds rows by Index
 * through the static cacheMap shared by all instances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//Index;WorldName;Difficult;MaxAnt
public class RefWorld : RefBase {
    public int Index;
    public string WorldName;
    public int Difficult;
    public int MaxAnt;
    public static Dictionary<int, RefWorld> cacheMap = new Dictionary<int, RefWorld>();
    public override string GetFirstKeyName() {
        return "Index";
    }

    public override void LoadByLine(Dictionary<string, string> _value,int _line) {
        base.LoadByLine(_value, _line);
        Index = GetInt("Index");
        WorldName = GetString("WorldName");
        Difficult = GetInt("Difficult");
        MaxAnt = GetInt("MaxAnt");
    }

    /// <summary>
    /// TryGetValue sets current to null on a miss, which triggers the error log and a null return.
    /// </summary>
    public static RefWorld GetRef(int index) {
        RefWorld current = null;
        if (cacheMap.TryGetValue(index, out current))
        {
            return current;
        }
        
        if (current == null) {
            Debug.LogError("error RefWorld key:" + index);
        }
        return current;
    }
}
