using System.Collections.Generic;
using UnityEngine;

namespace Pool
{
    /// <summary>
    /// The loaded prefab of one pool key and its recycled instances.
    /// </summary>
    public class PrefabPool
    {
        private GameObject prefab;
        private string goName;
        private Stack<GameObject> freeList = new Stack<GameObject>();

        public PrefabPool(string path, string _goName)
        {
            goName = _goName;
            prefab = Resources.Load<GameObject>(path);
        }

        /// <summary>
        /// A recycled instance moved under parent, or a new one made under it.
        /// </summary>
        public GameObject Get(Transform parent)
        {
            while (freeList.Count > 0)
            {
                GameObject go = freeList.Pop();
                // Skips instances destroyed while they sat in the pool.
                if (go != null)
                {
                    go.transform.SetParent(parent);
                    return go;
                }
            }

            GameObject newGo = Object.Instantiate(prefab, parent);
            newGo.name = goName;
            return newGo;
        }

        public void Recycle(GameObject go)
        {
            if (!freeList.Contains(go))
            {
                freeList.Push(go);
            }
        }
    }
}
