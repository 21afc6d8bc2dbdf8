using UnityEngine;

/// <summary>
/// MonoBehaviour singleton. Awake registers the instance; with none registered, Instance makes a
/// GameObject named after T and adds T to it.
/// </summary>
public class SingletonMonoBehavior<T> : MonoBehaviour where T : SingletonMonoBehavior<T>
{
    private static T m_instance;

    public static T Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return m_instance;
        }
    }

    protected virtual void Awake()
    {
        m_instance = this as T;
    }
}
