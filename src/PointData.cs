/*
 * A serializable record of a local pose (position, euler angles, scale), two direction vectors and
 * a text description.
 */
using UnityEngine;

[System.Serializable]
public class PointData
{
    public Vector3 pos;
    public Vector3 euler;
    public Vector3 scale;
    public Vector3 dir;
    public Vector3 upDir;
    public string desc;

    public PointData()
    {
        pos = Vector3.zero;
        euler = Vector3.zero;
        scale = Vector3.one;
        desc = "";
    }

    /// <summary>
    /// Scale is not assigned here, so it stays (0,0,0).
    /// </summary>
    public PointData(Vector3 _pos, Vector3 _euler, string _desc = "")
    {
        pos = _pos;
        euler = _euler;
        desc = _desc;
    }

    /// <summary>
    /// desc stays null.
    /// </summary>
    public PointData(Vector3 _pos, Vector3 _euler, Vector3 _scale)
    {
        pos = _pos;
        euler = _euler;
        scale = _scale;
    }


    /// <summary>
    /// Copies local values, not world ones; desc stays null.
    /// </summary>
    public PointData(Transform model)
    {
        pos = model.localPosition;
        euler = model.localEulerAngles;
        scale = model.localScale;
    }

    public void SetPos(Vector3 _pos)
    {
        pos = _pos;
    }

    public void SetEuler(Vector3 _euler)
    {
        euler = _euler;
    }

    public void SetDir(Vector3 _dir)
    {
        dir = _dir;
    }

    public void SetUpDir(Vector3 _dir)
    {
        upDir = _dir;
    }

    /// <summary>
    /// Scale is left unchanged.
    /// </summary>
    public void Reset()
    {
        pos = Vector3.zero;
        euler = Vector3.zero;
        dir = Vector3.zero;
        upDir = Vector3.zero;
        desc = "";
    }
}
