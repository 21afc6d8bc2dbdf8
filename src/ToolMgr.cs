using UnityEngine;
using UnityEngine.UI;

public class ToolMgr : Singleton<ToolMgr>
{
    #region 数学
    /// <summary>
    /// A random int from min to max, both included.
    /// </summary>
    public static int RangeWithMax(int min, int max)
    {
        return Random.Range(min, max + 1);
    }

    /// <summary>
    /// The angle in degrees from "from" to "to", signed by the turn about axis.
    /// </summary>
    public static float SignedAngleBetween(Vector3 from, Vector3 to, Vector3 axis)
    {
        return Vector3.SignedAngle(from, to, axis);
    }

    /// <summary>
    /// Rotates point about pivot by angle degrees: about the Y axis when aroundY is true, else about the
    /// Z axis (the UI plane).
    /// </summary>
    public static Vector3 GetRotPos(Vector3 point, Vector3 pivot, float angle, bool aroundY = false)
    {
        Quaternion rot = Quaternion.AngleAxis(angle, aroundY ? Vector3.up : Vector3.forward);
        return rot * (point - pivot) + pivot;
    }
    #endregion

    #region UI
    /// <summary>
    /// Loads Resources/&lt;atlas&gt;/&lt;spriteName&gt; into img; nativeSize also sizes img to the sprite.
    /// </summary>
    public static void SetSprite(Image img, string spriteName, string atlas, bool nativeSize = true)
    {
        if (img == null) return;
        img.sprite = Resources.Load<Sprite>(atlas + "/" + spriteName);
        if (nativeSize)
        {
            img.SetNativeSize();
        }
    }

    /// <summary>
    /// "006AFF" or "3CCF3CFF" (no '#') to a Color.
    /// </summary>
    public static Color HtmlToColor(string hex)
    {
        Color color;
        ColorUtility.TryParseHtmlString("#" + hex, out color);
        return color;
    }

    /// <summary>
    /// A world position's place on the UI plane, through its screen point.
    /// </summary>
    public Vector3 WorldPosToUI(Vector3 worldPos)
    {
        Vector3 pos = CameraCtrl.Instance.m_camera.WorldToScreenPoint(worldPos);
        pos.z = 10f;
        pos = UIRootTwoD.Instance.uiCamera.ScreenToWorldPoint(pos);
        return new Vector3(pos.x, pos.y, 0f);
    }
    #endregion
}
