using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads windows from "UI/&lt;TypeName&gt;" under UIRootTwoD's canvas, one per type, and opens and
/// closes them.
/// </summary>
public class WindowMgr : Singleton<WindowMgr>
{
    private Dictionary<Type, BaseWindow> windowDic = new Dictionary<Type, BaseWindow>();

    public void OpenWindow<T>() where T : BaseWindow
    {
        GetWindow<T>().DoOpen();
    }

    public void CloseWindow<T>() where T : BaseWindow
    {
        BaseWindow window;
        if (windowDic.TryGetValue(typeof(T), out window) && window != null)
        {
            window.DoClose();
        }
    }

    /// <summary>
    /// The window for typeof(T); loaded closed, with InitCtrl run, when it does not exist yet.
    /// </summary>
    public T GetWindow<T>() where T : BaseWindow
    {
        BaseWindow window;
        if (!windowDic.TryGetValue(typeof(T), out window) || window == null)
        {
            window = LoadWindow<T>();
        }
        return (T)window;
    }

    private T LoadWindow<T>() where T : BaseWindow
    {
        string name = typeof(T).Name;
        Transform parent = UIRootTwoD.Instance.canvas.transform;
        GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/" + name), parent);
        go.name = name;
        go.SetActive(false);
        T window = Util.AddMissingComponent<T>(go);
        // Stored before InitCtrl, so InitCtrl may already reach Instance.
        windowDic[typeof(T)] = window;
        window.DoInitCtrl();
        return window;
    }
}
