/*
 * Holds one row of the RefHBTask table. RefBase.LoadAll fills cacheMap keyed by the Index column,
 * and LoadByLine copies each column into a typed field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//Index;TaskId;FxTaskType;IsDaily;Condition;Event;Desc
public class RefHBTask : RefBase {
    public int Index;
    public int TaskId;
    public HBTaskType FxTaskType;
    public bool IsDaily;
    public int Condition;
    public string Event;
    public string Desc;
    public static Dictionary<int, RefHBTask> cacheMap = new Dictionary<int, RefHBTask>();
    public override string GetFirstKeyName() {
        return "Index";
    }

    /// <summary>
    /// FxTaskType is an HBTaskType name or number; IsDaily is 1/0 or true/false.
    /// </summary>
    public override void LoadByLine(Dictionary<string, string> _value,int _line) {
        // The base call comes first, so the getters below read this row.
        base.LoadByLine(_value, _line);
        Index = GetInt("Index");
        TaskId = GetInt("TaskId");
        // A value that does not parse as an HBTaskType gives Login, the default.
        FxTaskType = GetEnum<HBTaskType>("FxTaskType");
        IsDaily = GetBool("IsDaily");
        // A cell that is not a whole number reads as 0.
        Condition = GetInt("Condition");
        Event = GetString("Event");
        Desc = GetString("Desc");
    }
}
