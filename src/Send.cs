using System.Collections.Generic;

public delegate void BroadcastCallBack(params object[] objs);

/// <summary>
/// Message hub: handlers register per SendType and SendMsg calls them in registration order.
/// </summary>
public static class Send
{
    private static Dictionary<SendType, List<BroadcastCallBack>> msgDic = new Dictionary<SendType, List<BroadcastCallBack>>();

    public static void RegisterMsg(SendType type, BroadcastCallBack callBack)
    {
        if (callBack == null) return;
        List<BroadcastCallBack> list;
        if (!msgDic.TryGetValue(type, out list))
        {
            list = new List<BroadcastCallBack>();
            msgDic.Add(type, list);
        }
        list.Add(callBack);
    }

    /// <summary>
    /// Removes one registration equal to callBack (same method and target).
    /// </summary>
    public static void UnregisterMsg(SendType type, BroadcastCallBack callBack)
    {
        List<BroadcastCallBack> list;
        if (callBack != null && msgDic.TryGetValue(type, out list))
        {
            list.Remove(callBack);
        }
    }

    /// <summary>
    /// Runs over a copy, so handlers may register or unregister while the message is sent.
    /// </summary>
    public static void SendMsg(SendType type, params object[] args)
    {
        List<BroadcastCallBack> list;
        if (!msgDic.TryGetValue(type, out list) || list.Count == 0) return;
        BroadcastCallBack[] copy = list.ToArray();
        for (int i = 0; i < copy.Length; i++)
        {
            copy[i](args);
        }
    }
}
