using UnityEngine;

/// <summary>
/// Root of the 2D UI: windows go under canvas, flying coins under modalCanvas (drawn above).
/// </summary>
public class UIRootTwoD : SingletonMonoBehavior<UIRootTwoD>
{
    public Canvas canvas;
    public Canvas modalCanvas;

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
    }
}
