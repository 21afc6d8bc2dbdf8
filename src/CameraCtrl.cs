/*
 * Sets itself up in Awake. On each CtrlUp pointer message it casts a ray from the main camera
 * through the released point. A hit on a collider tagged VIP broadcasts ClickVip.
 */
using UnityEngine;

public class CameraCtrl : SingletonMonoBehavior<CameraCtrl>
{
    public Camera m_camera;
    
    protected override void Awake()
    {
        base.Awake();
        Init();
    }

    public void Init()
    {
        m_camera = Util.GetChildControl<Camera>(gameObject, "Main Camera");
        InitMsg();
    }

    void OnDestroy()
    {
        ClearMsg();
    }

    private void InitMsg()
    {
        Send.RegisterMsg(SendType.CtrlUp, new BroadcastCallBack(CtrlUp));
    }

    private void ClearMsg()
    {
        Send.UnregisterMsg(SendType.CtrlUp, new BroadcastCallBack(CtrlUp));
    }

    private void CtrlUp(object[] objs)
    {
        var data = (UnityEngine.EventSystems.PointerEventData)objs[0];
        ShotRay(data.position);
    }
    
    #region ShotRay
    private void ShotRay(Vector3 pointPos)
    {
        // Depth 10 puts the converted point 10 units in front of the camera, giving the ray its
        // direction.
        pointPos.z = 10;
        pointPos = m_camera.ScreenToWorldPoint(pointPos);
        Vector3 headPos = m_camera.transform.position;
        Vector3 direction = pointPos - headPos;
        Ray ray = new Ray(headPos, direction);
        RaycastHit raycast;
        // Only colliders on the "Ray" layer are tested, up to 500 units away.
        LayerMask layer = 1 << LayerMask.NameToLayer("Ray");
        if (Physics.Raycast(ray, out raycast, 500, layer))
        {
            string objName = raycast.collider.tag;
            switch (objName)
            {
                case "VIP":
                    Send.SendMsg(SendType.ClickVip);
                    break;
                default:
                    break;
            }
        }
    }
    #endregion
}
