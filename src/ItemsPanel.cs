/*
 * Shows the current world's item level and item count with a progress fill, and swaps the progress
 * bar for a completion marker once the world is complete. Each of the three registered messages
 * triggers the same full Refresh, as does OnPreOpen. InitCtrl must run first, because Refresh
 * writes to the controls it caches.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemsPanel : MonoBehaviour
{
    private Image imgFill;
    private Image imgIcon;
    private Text txtLv;
    private Text txtCount;

    private Transform progress;
    private Transform itemsComplete;

    public void InitCtrl()
    {
        imgFill = Util.GetChildControl<Image>(this.gameObject, "progress/imgFill");
        imgIcon = Util.GetChildControl<Image>(this.gameObject, "progress/Icon/Image");
        txtLv = Util.GetChildControl<Text>(this.gameObject, "txtLv");
        txtCount = Util.GetChildControl<Text>(this.gameObject, "txtCount");
        progress = Util.GetChildControl<Transform>(this.gameObject, "progress");
        itemsComplete = Util.GetChildControl<Transform>(this.gameObject, "ItemsComplete");
    }

    public void OnPreOpen()
    {
        Refresh();
    }

    public void OnOpen()
    {
    }

    public void InitMsg()
    {
        Send.RegisterMsg(SendType.WorldChange, WorldChange);
        Send.RegisterMsg(SendType.ItemsCountChange, ItemsCountChange);
        Send.RegisterMsg(SendType.ItemsChange, ItemsChange);
    }

    public void ClearMsg()
    {
        Send.UnregisterMsg(SendType.WorldChange, WorldChange);
        Send.UnregisterMsg(SendType.ItemsCountChange, ItemsCountChange);
        Send.UnregisterMsg(SendType.ItemsChange, ItemsChange);
    }

    private void WorldChange(object[] objs)
    {
        Refresh();
    }

    private void ItemsCountChange(object[] objs)
    {
        Refresh();
    }

    private void ItemsChange(object[] objs)
    {
        Refresh();
    }

    private void Refresh()
    {
        ItemsInfo info = ItemsMgr.Instance.GetInfo(WorldMgr.Instance.curWorldID);
        // With no info for the current world, every control keeps its previous content.
        if (info != null)
        {
            // Both lines show the current and maximum values side by side, such as "3 / 10".
            txtLv.text = info.ItemLv + " / " + info.maxLv;
            txtCount.text = info.CurItemsCount + " / " + info.curItemsMaxCount;
            // The float cast keeps the division fractional when both values are integers: 3 / 10
            // gives 0.3 instead of 0.
            imgFill.fillAmount = (float)info.ItemLv / info.maxLv;
            bool complete = info.WorldComplete();
            // Exactly one of the two children is visible at a time.
            progress.gameObject.SetActive(!complete);
            itemsComplete.gameObject.SetActive(complete);
        }
    }
}
