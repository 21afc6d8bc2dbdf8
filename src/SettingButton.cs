/*
 * Drives one on/off row in the settings list, for either vibration or sound. The constructor finds
 * the child controls, wires the click and shows the row. Refresh reads the current flag from
 * SettingsMgr, colors the toggle green or red, and tweens the knob. OnClick writes the inverse of
 * the cached flag back and then refreshes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SettingButton
{
    public GameObject go;
    SettingType type;
    Image imgIcon;
    Text txtTitle;
    Button button;
    Image imgToggle;
    float openOffset = 22.4f;
    /// <summary>
    /// Holds the value last read by Refresh. OnClick inverts this cache, so Refresh must run before
    /// the first click for the click to flip the real setting.
    /// </summary>
    bool open = true;

    public SettingButton(GameObject _go,SettingType _type) {
        go = _go;
        type = _type;
        imgIcon = Util.GetChildControl<Image>(go, "imgIcon");
        txtTitle = Util.GetChildControl<Text>(go, "txtDes");
        button = Util.GetChildControl<Button>(go, "imgChoose");
        imgToggle = Util.GetChildControl<Image>(go, "imgChoose/Finger");
        button.onClick.AddListener(OnClick);
        go.SetActive(true);
    }

    public void Refresh() {
        switch (type)
        {
            case SettingType.Vibrate:
                open = Singleton<SettingsMgr>.Instance.OpenVibrate;
                break;
            case SettingType.Sound:
                open = Singleton<SettingsMgr>.Instance.OpenMusic;
                break;
        }

        string colorHex = open ? "3CCF3CFF" : "FF5454FF";
        button.GetComponent<Image>().color = ToolMgr.HtmlToColor(colorHex);
        // The knob moves to -22.4 when on and +22.4 when off, over 0.25 seconds.
        imgToggle.transform.DOLocalMoveX(open? -openOffset : openOffset, 0.25f);
    }

    void OnClick()
    {
        SingletonMonoBehavior<SoundMgr>.Instance.PlaySound("click");
        switch (type)
        {
            case SettingType.Vibrate:
                Singleton<SettingsMgr>.Instance.OpenVibrate = !open;
                break;
            case SettingType.Sound:
                Singleton<SettingsMgr>.Instance.OpenMusic = !open;
                break;
        }
        Refresh();
    }
}
