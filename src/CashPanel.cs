/*
 * Shows the player's gold as formatted text, refreshing on open and on each GoldChange message,
 * and plays a particle burst on PlayCashFx. Taps on the background are counted so that a quick
 * burst of taps opens CheatWindow. InitCtrl must run before InitMsg and OnPreOpen, because both
 * use the controls it looks up. ClearMsg removes exactly what InitMsg registers.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CashPanel : MonoBehaviour
{
    Text txtCash;
    ParticleSystem psCash;
    Button btnClick;
    int clickCount;
    float curTime;
    int maxClick = 5;
    float maxTime = 2;
    public void InitCtrl()
    {
        txtCash = Util.GetChildControl<Text>(gameObject, "BG/txtCash");
        psCash = Util.GetChildControl<ParticleSystem>(gameObject, "ParticleDollars");
        btnClick = Util.GetChildControl<Button>(gameObject, "BG");
    }
    public void OnPreOpen()
    {
        RefreshCash();
    }
    public void OnOpen()
    {
    }
    public void InitMsg()
    {
        Send.RegisterMsg(SendType.GoldChange, GoldChange);
        Send.RegisterMsg(SendType.PlayCashFx, PlayCashFx);
        btnClick.onClick.AddListener(OnCheatClick);
    }

    public void ClearMsg()
    {
        Send.UnregisterMsg(SendType.GoldChange, GoldChange);
        Send.UnregisterMsg(SendType.PlayCashFx, PlayCashFx);
        btnClick.onClick.RemoveListener(OnCheatClick);
    }

    void GoldChange(params object[] objs)
    {
        RefreshCash();
    }
    void PlayCashFx(params object[] objs)
    {
        // The null-conditional skips playback when psCash is null.
        psCash?.Play();
    }

    void RefreshCash()
    {
        txtCash.text = AcNumMgr.ACNum(Singleton<CurrencyMgr>.Instance.Gold);
    }

    void Update()
    {
        // The timer runs only while clickCount is above zero. Once curTime reaches maxTime (2)
        // seconds, both counters reset.
        if (clickCount > 0)
        {
            curTime += Time.deltaTime;
            if (curTime >= maxTime)
            {
                curTime = 0;
                clickCount = 0;
            }
        }
    }

    // maxClick (5) taps within maxTime (2) seconds open the cheat window.
    void OnCheatClick()
    {
        // The pre-increment counts this tap before the comparison, so the fifth tap triggers.
        // Zeroing both counters also stops Update's timer.
        if (++clickCount >= maxClick)
        {
            curTime = 0;
            clickCount = 0;
            WindowMgr.Instance.OpenWindow<CheatWindow>();
        }
    }
}
