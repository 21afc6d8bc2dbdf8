/*
 * Holds one row of the items table, filled field by field in LoadByLine, and looks rows up by
 * Index through the static cacheMap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//Index;Name;WorldID;Condition
public class RefItems : RefBase {
    public int Index;
    public string Name;
    public int WorldID;
    public int Condition;
    public static Dictionary<int, RefItems> cacheMap = new Dictionary<int, RefItems>();
    public override string GetFirstKeyName() {
        return "Index";
    }

    public override void LoadByLine(Dictionary<string, string> _value,int _line) {
        base.LoadByLine(_value, _line);
        Index = GetInt("Index");
        Name = GetString("Name");
        WorldID = GetInt("WorldID");
        Condition = GetInt("Condition");
    }

    /// <summary>
    /// Returns the cached row for index; on a miss the out value leaves current null, so an error
    /// is logged and null is returned.
    /// </summary>
    public static RefItems GetRef(int index) {
        RefItems current = null;
        if (cacheMap.TryGetValue(index, out current))
        {
            return current;
        }
        
        if (current == null) {
            Debug.LogError("error RefItems key:" + index);
        }
        return current;
    }
}
