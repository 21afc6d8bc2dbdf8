/*
 * Helpers for Unity objects: finding or adding components, setting Text and an anchored Y, and
 * adding or removing EventTrigger callbacks. Every public helper does nothing or returns null when
 * given a null object. The EventTrigger pair shares GetEntry, so both work on the same entry for a
 * type.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Util
{
    #region 组件
    /// <summary>
    /// The component T on the child at path under root, or null.
    /// </summary>
    public static T GetChildControl<T>(GameObject root, string path) where T : Component
    {
        if (root == null) return null;
        // Find takes a path relative to root, such as "Panel/btnClose", and searches only below
        // it; a missing child gives null here rather than an error.
        Transform child = root.transform.Find(path);
        return child != null ? child.GetComponent<T>() : null;
    }

    public static T AddMissingComponent<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        // Looks first, so an existing component is returned instead of a second one being added;
        // repeated calls on one object give the same component.
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        return comp;
    }

    public static T AddMissingComponent<T>(Transform trans) where T : Component
    {
        return trans == null ? null : AddMissingComponent<T>(trans.gameObject);
    }
    #endregion

    #region UI
    public static void SetText(Text txt, string str)
    {
        if (txt != null)
        {
            txt.text = str;
        }
    }

    public static void SetText(Text txt, string format, params object[] args)
    {
        if (txt != null)
        {
            txt.text = string.Format(format, args);
        }
    }

    public static void SetPosY(RectTransform rect, float y)
    {
        if (rect == null) return;
        Vector2 pos = rect.anchoredPosition;
        rect.anchoredPosition = new Vector2(pos.x, y);
    }
    #endregion

    #region EventTrigger
    /// <summary>
    /// Keeps one entry per trigger type and adds the callback to it, so RemoveListener can take it off.
    /// </summary>
    public static void AddListener(EventTrigger trigger, EventTriggerType type, UnityAction<BaseEventData> action)
    {
        if (trigger == null || action == null) return;
        EventTrigger.Entry entry = GetEntry(trigger, type);
        // An entry is created only when none of this type exists, so later calls stack their
        // callbacks on that one entry.
        if (entry == null)
        {
            entry = new EventTrigger.Entry();
            entry.eventID = type;
            trigger.triggers.Add(entry);
        }
        entry.callback.AddListener(action);
    }

    public static void RemoveListener(EventTrigger trigger, EventTriggerType type, UnityAction<BaseEventData> action)
    {
        if (trigger == null || action == null) return;
        EventTrigger.Entry entry = GetEntry(trigger, type);
        if (entry != null)
        {
            entry.callback.RemoveListener(action);
        }
    }

    private static EventTrigger.Entry GetEntry(EventTrigger trigger, EventTriggerType type)
    {
        // Returns the first entry whose eventID matches, so if the list holds two entries of one
        // type, the second is never reached by AddListener or RemoveListener.
        foreach (EventTrigger.Entry entry in trigger.triggers)
        {
            if (entry.eventID == type)
            {
                return entry;
            }
        }
        return null;
    }
    #endregion
}
