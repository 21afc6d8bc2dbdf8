/*
 * Bursts a reward into count pooled fly items under the modal canvas, giving each an equal share
 * of gain and the same start, target and callback. The auto flag picks the pooled object ("HBFly"
 * or "HBTouch") and tells each item whether it collects itself or waits for a tap.
 */
using System;
using UnityEngine;

public class HBFlyCtrl : SingletonMonoBehavior<HBFlyCtrl>
{
    public void ShowFlyEffect(float gain, Vector3 start, Vector3 final, int count = 15, bool auto = false, bool animSpawn = false, Action _action = null)
    {
        float maxRadius = 0.75f;
        Transform parent = UIRootTwoD.Instance.modalCanvas.transform;
        // The angular step between items, for example 360 / 15 = 24, is passed as each item's
        // _totalTime (0, 24, 48, ...).
        float part = 360f / count;
        for (int i = 0; i < count; i++)
        {
            HBFlyProxy proxy = Util.AddMissingComponent<HBFlyProxy>(ObjPool.Instance.GetGO("HB", auto ? "HBFly" : "HBTouch", parent));
            proxy.transform.SetParent(parent);
            proxy.Init(auto);
            // Each item carries gain / count, so 150 split over 15 items gives 10 per item.
            proxy.Spawn(gain / count, start, final, maxRadius, 0, part * i, 1, animSpawn);
            // Every item gets the same callback, so it runs once for each item that finishes its
            // flight, for example 15 times with the default count.
            proxy.SetAction(_action);
        }
    }
}
