/*
 * Drives a pooled floating cash effect: Init resets the child sprite and turns it to the camera's
 * rotation, then ShowFlyUp grows, lifts and fades it before handing the object back to ObjPool.
 * Init must run first, since it looks up the sprite.
 */
using DG.Tweening;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;

public class CashFxProxy : MonoBehaviour
{
    Tweener tweener;
    SpriteRenderer sr;

    public void Init()
    {
        sr        = Util.GetChildControl<SpriteRenderer>(gameObject, "Sprite");
        var color = sr.color;
        // Alpha goes back to 1 because the previous ShowFlyUp faded it to 0.
        color.a  = 1f;
        sr.color = color;

        transform.eulerAngles =
            CameraCtrl.Instance.m_camera.transform.eulerAngles;
        sr.transform.localPosition = Vector3.zero;
        gameObject.SetActive(true);
    }

    public void ShowFlyUp(Vector3 pos,
        float scale = 1f,
        float height = 1f,
        float time = 1f)
    {
        // With the default time of 1, the sprite grows over 0.5s, rises over 1s and then fades
        // over another 1s, so it lives 2s in all.
        var normal = (CameraCtrl.Instance.m_camera.transform.position
                    - pos).normalized;
        sr.transform.position   = pos + normal;
        sr.transform.localScale = Vector3.zero;
        sr.transform.DOScale(Vector3.one * scale, time / 2);

        sr.transform.DOLocalMoveY(height, time).OnComplete(()
            => { sr.DOFade(0f, time).OnComplete(Recycle); });
    }

    public void Recycle()
    {
        ObjPool.Instance.Recycle(gameObject);
    }
}
