/*
 * Sets this UI element's scale once in Awake from the screen's width-to-height ratio. Above 0.7 it
 * uses ipadScale and adds ipadOffsetPos to the position, above 0.5 it uses baseScale only, and
 * otherwise it uses iphoneXScale and adds iphoneXOffsetPos.
 */
using UnityEngine;
using DG.Tweening;

public class Adapt : MonoBehaviour
{
    public float ipadScale = 0.6f;
    public float iphoneXScale = 0.9f;
    public float baseScale = 1f;
    public Vector3 iphoneXOffsetPos;
    public Vector3 ipadOffsetPos;
    private RectTransform rt;
    void Awake()
    {
        rt = gameObject.GetComponent<RectTransform>();
        // Example: 1080x1920 gives 0.5625, so the middle branch runs.
        float screenRadio = (float)Screen.width / Screen.height;//屏幕长宽比
        if (screenRadio > 0.7)//ipad等大屏幕
        {
            rt.localScale = Vector3.one * ipadScale;
            rt.localPosition += ipadOffsetPos;
        }
        else if (screenRadio > 0.5)//iphone5以下
        {
            rt.localScale = Vector3.one * baseScale;
        }
        else//iphoneX等
        {
            rt.localScale = Vector3.one * iphoneXScale;
            rt.localPosition += iphoneXOffsetPos;
        }
    }
}
