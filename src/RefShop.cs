/*
 * One row of the RefShop table, pairing an Index with an ItemId. cacheMap is keyed by Index, and a
 * non-numeric cell reads as 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//Index;ItemId
public class RefShop : RefBase {
    public int Index;
    public int ItemId;
    public static Dictionary<int, RefShop> cacheMap = new Dictionary<int, RefShop>();
    public override string GetFirstKeyName() {
        return "Index";
    }

    public override void LoadByLine(Dictionary<string, string> _value,int _line) {
        base.LoadByLine(_value, _line);
        Index = GetInt("Index");
        ItemId = GetInt("ItemId");
    }
}
