using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for classes that are not MonoBehaviours (or may be hidden), on one host object.
/// </summary>
public static class CoDelegator
{
    private class Host : MonoBehaviour
    {
    }

    private static Host host;

    private static Host GetHost()
    {
        if (host == null)
        {
            host = new GameObject("CoDelegator").AddComponent<Host>();
        }
        return host;
    }

    public static Coroutine Coroutine(IEnumerator routine)
    {
        return GetHost().StartCoroutine(routine);
    }

    /// <summary>
    /// Stops co; null is ignored, and a coroutine may stop itself.
    /// </summary>
    public static void StopCoroutineEx(Coroutine co)
    {
        if (co == null || host == null) return;
        host.StopCoroutine(co);
    }
}
