/*
 * Drives a single pooled collectible. Init resets its state and adds a pointer-up listener, and
 * Spawn places it at the start, pops the icon in and tweens it out to a scatter point near the
 * start. A manual item becomes collectable once it reaches that point, and a tap then flies it to
 * the target. An auto item flies to the target straight away, or right after the outward move when
 * animSpawn is set. On arrival, Clear shrinks and deactivates the item and then the callback runs,
 * while a manual item nobody collects expires after maxTime seconds.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HBFlyProxy : MonoBehaviour
{
    private Image imgCoin;

    private EventTrigger et;

    private float spawnTime;
    private float totalTime;
    private Vector3 spawnPos;
    private Vector3 flyPos;
    private Vector3 targetPos;

    private Tweener tweener;

    private bool canCollect;

    private float gain;

    private bool auto;

    private float curTime;
    /// <summary>
    /// Seconds a collectable manual item waits for a tap before it clears itself.
    /// </summary>
    private readonly float maxTime = 15;

    private bool pause;

    private Action action;

    /// <summary>
    /// Tween durations are distance / speed, so a 0.75 scatter distance takes 0.1875 seconds.
    /// </summary>
    private float speed = 4;

    public void Init(bool _auto = false, string _iconStr = "money")
    {
        auto = _auto;
        imgCoin = Util.GetChildControl<Image>(this.gameObject, "et/icon");
        et = Util.GetChildControl<EventTrigger>(this.gameObject, "et");
        // The icon stays hidden until Spawn scales it in.
        et.gameObject.SetActive(false);
        canCollect = false;
        // Init adds the listener and Clear removes it, so the two pair up each time a pooled
        // object is reused.
        InitMsg();
        this.gameObject.SetActive(true);
        curTime = 0;
        pause = false;
    }

    public void Clear()
    {
        // Killing the running move prevents its OnComplete from firing after the item has been
        // cleared.
        tweener?.Kill();
        et.transform.DOScale(Vector3.zero, 0.25f).OnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });
        ClearMsg();
    }

    private void InitMsg()
    {
        Util.AddListener(et, EventTriggerType.PointerUp, PointerUp);
    }

    private void ClearMsg()
    {
        Util.RemoveListener(et, EventTriggerType.PointerUp, PointerUp);
    }

    private void PointerUp(BaseEventData data)
    {
        // Setting pause freezes the expiry count in Update; Collect itself does nothing until
        // canCollect or auto is true.
        pause = true;
        Collect();
    }

    private void CallBack(bool success)
    {
        pause = false;
        if (success)
        {
            Clear();
        }
    }

    public void Spawn(float _gain, Vector3 _spawnPos, Vector3 _targetPos, float _radius, float _spawnTime, float _totalTime, float size = 1, bool animSpawn = false)
    {
        gain = _gain;
        transform.position = _spawnPos;

        spawnPos = _spawnPos;
        targetPos = _targetPos;
        spawnTime = _spawnTime;
        totalTime = _totalTime;
        transform.localScale = Vector3.one * size;

        // The scatter target is built by ToolMgr.GetRotPos from a point _radius above the spawn,
        // the spawn itself and a value from RangeWithMax(0, 360).
        flyPos = ToolMgr.GetRotPos(spawnPos + new Vector3(0, _radius, 0), spawnPos, ToolMgr.RangeWithMax(0, 360));

        et.transform.localScale = Vector3.zero;
        et.gameObject.SetActive(true);
        et.transform.DOScale(Vector3.one, 0.25f);
        if (auto)
        {
            if (animSpawn)
            {
                // Duration is distance / speed, so the item moves at the same speed whatever the
                // scatter distance.
                tweener = transform.DOMove(flyPos, Vector3.Distance(spawnPos, flyPos) / speed).OnComplete(() =>
                {
                    Collect();
                });
            }
            else
            {
                Collect();
            }
        }
        else
        {
            tweener = transform.DOMove(flyPos, Vector3.Distance(spawnPos, flyPos) / speed).OnComplete(() =>
            {
                canCollect = true;
            });
        }
    }

    public void SetAction(Action _action)
    {
        action = _action;
    }

    public void Collect()
    {
        if (canCollect || auto)
        {
            // canCollect is cleared before the flight, so a second tap or a pending expiry cannot
            // start it again.
            canCollect = false;
            tweener?.Kill();
            // Duration is measured from the current position, so an item interrupted mid-move
            // still flies at constant speed.
            tweener = transform.DOMove(targetPos, Vector3.Distance(transform.position, targetPos) / speed).OnComplete(() =>
            {
                // The item is cleared before the callback runs.
                Clear();
                action?.Invoke();
            });
        }
    }

    private void Update()
    {
        // Only manual items that are collectable and not paused count toward expiry; after 15
        // seconds they shrink away without flying to the target.
        if (canCollect && !auto && !pause)
        {
            curTime += Time.deltaTime;
            if (curTime >= maxTime)
            {
                curTime = 0;
                canCollect = false;
                Clear();
            }
        }
    }
}
