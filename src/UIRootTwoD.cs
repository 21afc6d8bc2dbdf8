using UnityEngine;

/// <summary>
/// Root of the 2D UI: windows go under canvas, flying coins under modalCanvas (drawn above),
/// both seen by uiCamera, which looks at the UI plane z = 0 from 10 units away.
/// </summary>
public class UIRootTwoD : SingletonMonoBehavior<UIRootTwoD>
{
    public Canvas canvas;
    public Canvas modalCanvas;
    public Camera uiCamera;

    protected override void Awake()
    {
        base.Awake();
        if (canvas == null)
        {
            canvas = Util.GetChildControl<Canvas>(gameObject, "Canvas");
        }
        if (modalCanvas == null)
        {
            modalCanvas = Util.GetChildControl<Canvas>(gameObject, "ModalCanvas");
        }
        if (uiCamera == null)
        {
            uiCamera = Util.GetChildControl<Camera>(gameObject, "UICamera");
            uiCamera.transform.position = new Vector3(0f, 0f, -10f);
        }
    }
}
