/*
 * Keeps the list of withdrawal stages read from HBSDKMgr, picks the current stage, and passes
 * mission results back to whoever asked for them. Init must run first: it loads the two saved
 * flags, then starts HBTaskMgr and HBSDKMgr. RefreshStageItemList rebuilds stageItems and curItem
 * and then broadcasts StageItemsRefresh. GetProgress and CanGetHB read curItem, so until a refresh
 * runs they both see no stage. GetHB stores one success and one fail callback, and
 * DoMissionSuccess and DoMissionFail invoke whichever pair was stored last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using Lorveza;

public class HBMgr : SingletonMonoBehavior<HBMgr>
{
	/// <summary>
	/// Holds the last progress value. GetProgress overwrites it with curItem.Percent whenever a
	/// current stage exists, so values added by AddProgress are only returned while curItem is
	/// null.
	/// </summary>
	private float curProgress = 0f;
    /// <summary>
    /// Set only by RefreshStageItemList. Null means no stage is open for collecting.
    /// </summary>
    public StageItem curItem = null;
    public List<StageItem> stageItems = new List<StageItem>();

    /// <summary>
    /// Only one pending pair is kept. A second GetHB before the first result arrives replaces
    /// these, and the first caller's callbacks then never run.
    /// </summary>
    private Action<float> doMissionSuccess;
    private Action doMissionFail;

    public string wxCode = "";

    /// <summary>
    /// 绑定微信key
    /// </summary>
    string BIND_WX_KEY = "BindWX";
    /// <summary>
    /// Cached copy of the saved flag, loaded in Init. The setter also writes it to LocalSave.
    /// </summary>
    private bool m_bindWX;
    /// <summary>
    /// 绑定微信状态
    /// </summary>
    public bool BindWX
    {
        get
        {
            return m_bindWX;
        }

        set
        {
            m_bindWX = value;
            LocalSave.SetBool(BIND_WX_KEY, value);
        }
    }

    /// <summary>
    /// 访客key
    /// </summary>
    string VISITOR_KEY = "Visitor";
    private bool m_isVisitor;
    /// <summary>
    /// 当前是否为访客
    /// </summary>
    public bool IsVisitor
    {
        get
        {
            return m_isVisitor;
        }

        set
        {
            m_isVisitor = value;
            LocalSave.SetBool(VISITOR_KEY, value);
        }
    }
     
	public void Init()
	{
        // The cached flags are loaded before the managers start, because HBSDKMgr.Withdraw reads
        // IsVisitor.
        m_bindWX = LocalSave.GetBool(BIND_WX_KEY, false);
        m_isVisitor = LocalSave.GetBool(VISITOR_KEY, false);
        Singleton<HBTaskMgr>.Instance.Init();
        Singleton<HBSDKMgr>.Instance.Init();
        InitMsg();
	}

    void OnDestroy()
    {
        ClearMsg();
    }

    void InitMsg()
    { }

    void ClearMsg()
    { }

    /// <summary>
    /// 当前提现进度值
    /// </summary>
    /// <param name="_addProgress"></param>
    public void AddProgress(float _addProgress)
    {
		// Progress uses a 0 to 100 scale; HBPanel divides it by 100 for the fill. No clamp is
		// applied here.
		curProgress += _addProgress;
        Send.SendMsg(SendType.HBChange);
	}

    #region 红包进度条
    /// <summary>
    /// 当前提现进度
    /// </summary>
    /// <returns></returns>
    public float GetProgress()
	{
        if(curItem != null)
        {
			curProgress = curItem.Percent;
        }
        return curProgress;
	}
    #endregion

    #region 任务
    public bool CanGetHB()
    {
        if (curItem != null)
        {
            // A stage at 100 percent must be withdrawn before more can be earned, so collecting is
            // refused.
            if (curItem.Percent >= 100)
            {
                BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip("请先提现当前红包");
                return false;
            }
            return true;
        }
        else
        {
            BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip("当前没有红包可领");
            return false;
        }
        
    }

    /// <summary>
    /// With no current stage this does nothing, and neither callback is ever invoked.
    /// </summary>
    public void GetHB(string missionID, Action<float> _success = null, Action _fail = null)
    {
        if (curItem != null)
        {
            this.doMissionSuccess = _success;
            this.doMissionFail = _fail;
            // This call returns nothing. The outcome is delivered by calls to DoMissionSuccess or
            // DoMissionFail.
            Singleton<HBSDKMgr>.Instance.DoMission(curItem.ID, missionID);
        }
    }

    /// <summary>
    /// The callbacks are not cleared after use, so a repeated call runs the same handler again.
    /// </summary>
    public void DoMissionSuccess(float change)
    {
        if (doMissionSuccess != null)
        {
            doMissionSuccess(change);
        }
    }

    public void DoMissionFail()
    {
        if (doMissionFail != null)
        {
            doMissionFail();
        }
    }
    #endregion

    #region 自主触发提现
    public void RefreshStageItemList(string json = "")
    {
        stageItems.Clear();
        if (string.IsNullOrEmpty(json))
        {
            // An empty argument means the JSON is fetched from the native side. A caller that
            // already has the JSON can pass it in.
            json = Singleton<HBSDKMgr>.Instance.GetStageItemListJson();
        }
        stageItems = Singleton<HBSDKMgr>.Instance.GetStageItemList(json);
        curItem = null;
        for (int i = 0; i < stageItems.Count; i++)
        {
            WithdrawStatus status = WithdrawStatus.WITHDRAW_STATUS_NO;
            // If TryParse fails, status becomes the enum default, which is
            // WITHDRAW_STATUS_NO.
            Enum.TryParse(stageItems[i].Status, true, out status);
            // The first stage in list order that is not yet withdrawn becomes current. If none
            // matches, there is no current item.
            if (status == WithdrawStatus.WITHDRAW_STATUS_NO)
            {
                curItem = stageItems[i];
                break;
            }
        }
        // HBPanel listens for this message and re-reads GetProgress.
        Send.SendMsg(SendType.StageItemsRefresh);
    }

    /// <summary>
    /// 获取slider前一个item
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public StageItem GetPreStageItem(StageItem item)
    {
        // Compares by reference, so the item must come from the current stageItems. Example: for
        // the list [A, B, C], item B gives A, while item A or an item not in the list gives null.
        StageItem preItem = null;
        for (int i = 0; i < stageItems.Count; i++)
        {
            if (stageItems[i] == item)
            {
                if (i > 0)
                {
                    preItem = stageItems[i - 1];
                }
                break;
            }
        }
        return preItem;
    }

    /// <summary>
    /// 获取StageItem
    /// </summary>
    /// <param name="Sequence"></param>
    /// <returns></returns>
    public StageItem GetStageItem(int Sequence)
    {
        // Linear search that returns the first stage whose Sequence matches, or null.
        for (int i = 0; i < stageItems.Count; i++)
        {
            if (stageItems[i].Sequence == Sequence)
            {
                return stageItems[i];
            }
        }
        return null;
    }
    #endregion
}
