/*
 * Popup placed beside a world in the world list. It shows that world's name, its profit multiplier
 * and worker count now versus after unlocking, and unlocks the world when tapped. OnPreOpen hides
 * it, and it reappears only when Show is called for a world that can be unlocked. Show records the
 * world id that OnClick later uses.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WorldUnlockProxy : MonoBehaviour
{
    private Button button;

    private Transform arrow;

    private Text txtUnlockTitle;
    private Text txtCurProfit;
    private Text txtNextProfit;
    private Text txtCurWorkers;
    private Text txtNextWorkers;

    private int worldID;

    public void InitCtrl()
    {
        button = gameObject.GetComponent<Button>();
        arrow = Util.GetChildControl<Transform>(this.gameObject, "arrow");
        txtUnlockTitle = Util.GetChildControl<Text>(this.gameObject, "BG/txtTitle");
        txtCurProfit = Util.GetChildControl<Text>(this.gameObject, "BG/Profit/info/txtCur");
        txtNextProfit = Util.GetChildControl<Text>(this.gameObject, "BG/Profit/info/txtNext");
        txtCurWorkers = Util.GetChildControl<Text>(this.gameObject, "BG/Workers/info/txtCur");
        txtNextWorkers = Util.GetChildControl<Text>(this.gameObject, "BG/Workers/info/txtNext");
    }

    public void OnPreOpen()
    {
        gameObject.SetActive(false);
    }

    public void OnOpen()
    {
    }

    public void InitMsg()
    {
        button.onClick.AddListener(OnClick);
    }

    public void ClearMsg()
    {
        button.onClick.RemoveListener(OnClick);
    }

    private void OnClick()
    {
        WorldInfo info = WorldMgr.Instance.GetWorldInfo(worldID);
        if (info != null)
        {
            if (info.CanUnlock())
            {
                info.Unlock();
                // After unlocking, the popup hides and the list refreshes, and that refresh calls
                // Show again if another world can now be unlocked.
                gameObject.SetActive(false);
                WorldWindow.Instance.RefreshList();
            }
        }
    }

    public void Show(int _worldID, float height)
    {
        worldID = _worldID;
        // Odd ids place the popup at x 150 with the arrow at -180 turned 180 degrees; even ids
        // mirror this, so id 3 sits right and id 4 sits left.
        bool isLeft = worldID % 2 != 0;
        // The popup sits 20 units above the height it is given.
        transform.localPosition = new Vector3(isLeft ? 150 : -150, height + 20, 0);
        arrow.localPosition = new Vector3(isLeft ? -180 : 180, 0, 0);
        arrow.localEulerAngles = new Vector3(0, 0, isLeft ? 180 : 0);
        double income = 0;
        int workers = 0;
        RefWorld worldRef = RefWorld.GetRef(worldID);
        if (worldRef != null)
        {
            Util.SetText(txtUnlockTitle, worldRef.WorldName);
            // Profit is 10 raised to the difficulty: difficulty 2 shows "x100" now and "x1000"
            // next.
            income = Math.Pow(10, worldRef.Difficult);
            workers = worldRef.MaxAnt;
        }
        txtCurProfit.text = "x" + AcNumMgr.ACNumToRound(income);
        txtNextProfit.text = "x" + AcNumMgr.ACNumToRound(income * 10);

        txtCurWorkers.text = workers.ToString();
        // The next worker count is always the current one plus 10.
        txtNextWorkers.text = (workers + 10).ToString();

        gameObject.SetActive(true);
    }
}
