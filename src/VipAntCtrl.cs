/*
 * VIPAntAnim forwards an animation event to a callback. VipAntCtrl cycles a reward ant: Idle waits
 * 10 seconds; if a rewarded ad is ready, the ant is built once and shown. When its walk animation
 * ends it enters Show, which opens a 60 second clickable countdown. A timeout, a click via
 * ClickVip, or the reward window result leads to Hide. The next walk completion deactivates the
 * ant and returns to Idle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class VIPAntAnim : MonoBehaviour
{
    public Action callback;

    /// <summary>
    /// Called by an animation event, then runs whatever callback is subscribed.
    /// </summary>
    public void WalkComplete()
    {
        callback?.Invoke();
    }
}

public class VipAntCtrl : SingletonMonoBehavior<VipAntCtrl>
{
    public VIPAntState state;

    private Vector3 spawnPos = new Vector3(-8f, 0f, 2f);
    private Transform vipAnt = null;
    private Animator animAnt;
    private VIPAntAnim VIPAntAnim;
    private ParticleSystem psCloud = null;
    private BoxCollider m_collider;
    private Canvas canvas;
    private Image imgFill;
    private float curTime = 0f;
    private float readyTime = 10f;
    private float showTime = 60f;
    /// <summary>
    /// Set while the reward window is open; Update does nothing until CallBack clears it.
    /// </summary>
    private bool pause = false;

    #region Init

    public void Init()
    {
        InitMsg();
    }

    void OnDestroy()
    {
        ClearMsg();
    }

    private void InitMsg()
    {
        Send.RegisterMsg(SendType.ClickVip, new BroadcastCallBack(ClickVip));
    }

    private void ClearMsg()
    {
        Send.UnregisterMsg(SendType.ClickVip, new BroadcastCallBack(ClickVip));
    }

    private void ClickVip(object[] objs)
    {
        // Clicks are ignored while HBMgr refuses to give a reward.
        if (HBMgr.Instance.CanGetHB())
        {
            pause = true;
            BaseWindowWrapper<HBRewardWindow>.Instance.OpenWindow(HBRewardType.AntReward, CallBack, true);
        }
    }

    #endregion

    public void CallBack(bool success)
    {
        pause = false;
        if (success)
        {
            animAnt?.SetTrigger("RewardedSaw");
            // After 0.75 s, a flying reward starts at the UI point of AntCtrl's spawn.
            TimeDelayCtrl.Instance.AddDelay(0.75f, () =>
            {
                var pos = ToolMgr.Instance.WorldPosToUI(AntCtrl.Instance.spawnPos);
                Send.SendMsg(SendType.SpawnFlyHB, new object[] { 0f, pos, 1, true, false });
            });

        }
        else
        {
            psCloud.Play();
        }
        m_collider.enabled = false;
        canvas.gameObject.SetActive(false);
        animAnt?.SetBool("Displayed", false);
        // Both outcomes hide the ant and restart the timer, so a new cycle begins after the hide
        // walk ends.
        curTime = 0f;
        state = VIPAntState.Hide;
    }

    private void Update()
    {
        if (pause) return;

        switch (state)
        {
            case VIPAntState.Idle:
                if (curTime < readyTime)
                {
                    curTime += Time.deltaTime;
                    if (curTime >= readyTime)
                    {
                        // The timer resets even when no ad is ready, so the next check is another
                        // 10 seconds away.
                        curTime = 0f;
                        if (IsADReady())
                        {
                            GetVipAnt();
                            vipAnt.gameObject.SetActive(true);
                            animAnt?.SetBool("Displayed", true);
                        }
                    }
                }
                break;
            case VIPAntState.Show:
                curTime += Time.deltaTime;
                // The fill drains with time; for example, 15 of 60 seconds leaves 0.75.
                imgFill.fillAmount = 1 - (curTime / showTime);
                if (curTime >= showTime)
                {
                    curTime = 0f;
                    psCloud.Play();
                    m_collider.enabled = false;
                    canvas.gameObject.SetActive(false);
                    state = VIPAntState.Hide;
                    animAnt?.SetBool("Displayed", false);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs when the walk animation ends. From Idle it opens the Show phase; from Hide it resets
    /// the ant and waits again.
    /// </summary>
    private void VipMoveComplete()
    {
        switch (state)
        {
            case VIPAntState.Idle:
                curTime = 0f;
                m_collider.enabled = true;
                canvas.gameObject.SetActive(true);
                state = VIPAntState.Show;
                break;
            case VIPAntState.Hide:
                animAnt.Rebind();
                vipAnt.gameObject.SetActive(false);
                state = VIPAntState.Idle;
                break;
            default:
                break;
        }
    }

    private bool IsADReady()
    {
        return AdManager.Instance.IsRewardReady();
    }

    private void GetVipAnt()
    {
        // The ant is built only once, so VipMoveComplete is subscribed only once.
        if (this.vipAnt != null) return;

        var vipAnt = ObjPool.Instance.GetGO("", "AntHB Variant", transform, false);
        this.vipAnt = vipAnt.transform;
        this.vipAnt.position = spawnPos;
        this.animAnt = this.vipAnt.GetComponent<Animator>();
        VIPAntAnim = this.vipAnt.GetComponent<VIPAntAnim>();
        VIPAntAnim.callback += VipMoveComplete;
        psCloud = Util.GetChildControl<ParticleSystem>(vipAnt, "SpawnCloud (1)");
        m_collider = Util.GetChildControl<BoxCollider>(vipAnt, "Collider");
        m_collider.enabled = false;
        canvas = Util.GetChildControl<Canvas>(vipAnt, "Canvas");
        canvas.gameObject.SetActive(false);
        imgFill = Util.GetChildControl<Image>(vipAnt, "Canvas/imgFill");
    }
}
