using System.Collections.Generic;
using UnityEngine;
using Pool;

/// <summary>
/// Pools instances of the prefabs under Resources, keyed by "group/prefabName" (or prefabName alone).
/// </summary>
public class ObjPool : SingletonMonoBehavior<ObjPool>
{
    private Dictionary<string, PrefabPool> poolDic = new Dictionary<string, PrefabPool>();
    /// <summary>
    /// Which pool each handed-out instance belongs to.
    /// </summary>
    private Dictionary<GameObject, PrefabPool> goDic = new Dictionary<GameObject, PrefabPool>();

    /// <summary>
    /// An instance under parent, active unless hide is true (then the caller activates it).
    /// </summary>
    public GameObject GetGO(string group, string prefabName, Transform parent, bool hide = false)
    {
        string path = string.IsNullOrEmpty(group) ? prefabName : group + "/" + prefabName;
        PrefabPool pool;
        if (!poolDic.TryGetValue(path, out pool))
        {
            pool = new PrefabPool(path, prefabName);
            poolDic.Add(path, pool);
        }
        GameObject go = pool.Get(parent);
        goDic[go] = pool;
        go.SetActive(!hide);
        return go;
    }

    /// <summary>
    /// Hides go and keeps it for reuse; toPool also moves it under the pool's own object.
    /// </summary>
    public void Recycle(GameObject go, bool toPool = false)
    {
        if (go == null) return;
        go.SetActive(false);
        if (toPool)
        {
            go.transform.SetParent(transform);
        }
        PrefabPool pool;
        if (goDic.TryGetValue(go, out pool))
        {
            pool.Recycle(go);
        }
    }
}
