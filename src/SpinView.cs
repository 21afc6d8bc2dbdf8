/*
 * Shows one wheel segment. The constructor finds the text and icon children and activates the
 * object. SetData stores the RefSpin and fills in the description, an "x"-prefixed count and an
 * icon from HBUI.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SpinView
{
    public GameObject go;
    Text txtDesc;
    Text txtNum;
    Image imgIcon;
    public RefSpin refSpin;


    public SpinView(GameObject _go)
    {
        go = _go;

        txtDesc = Util.GetChildControl<Text>(go, "txt");
        txtNum = Util.GetChildControl<Text>(go, "txtCount");
        imgIcon = Util.GetChildControl<Image>(go, "imgIcon");
        go.SetActive(true);
    }

    public void SetData(RefSpin _refSpin)
    {
        refSpin = _refSpin;
        txtDesc.text = refSpin.Desc;
        txtNum.text = "x" + refSpin.RewardNum;
        ToolMgr.SetSprite(imgIcon, refSpin.IconStr, "HBUI", false);
    }
}
