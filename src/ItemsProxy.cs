/*
 * Wraps a pooled item model whose first child holds the pieces that ants carry off. Init collects
 * those pieces once, orders them by z, and records each one's rest transform, so Reset,
 * RecyclePiece and Loading can restore or shrink them. A piece ID is the piece's position in that
 * order. Recycle puts every piece back, then returns the model to ObjPool.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 物品控制器
/// </summary>
public class ItemsProxy : MonoBehaviour
{
    Transform pieceParent;

    public void Init()
    {
        // The pieces must sit under the first child, and Init needs at least one child to exist.
        pieceParent = transform.GetChild(0);

        InitItems();
        InitMsg();
        gameObject.SetActive(true);
    }

    private void OnDestroy()
    {
        ClearMsg();
    }

    private void InitMsg()
    {

    }

    private void ClearMsg()
    {

    }

    private void InitItems()
    {
        if (pieceParent == null) return;
        // When the model is reused from the pool, the first list is kept, so pieces are not added
        // twice.
        if (pieceList.Count > 0) return;

        foreach (Transform item in pieceParent)
        {
            // Children tagged AntiAnt are left out and can never be given an ID.
            if (item.tag != @"AntiAnt")
            {
                pieceList.Add(item);
            }
        }

        // Sorted by world z, ascending, so ID 0 is the piece with the lowest z at the time of
        // Init.
        pieceList.Sort((piece_1, piece_2) => 
        {
            return piece_1.position.z.CompareTo(piece_2.position.z);
        });
        for (int i = 0; i < pieceList.Count; i++)
        {
            pointList.Add(new PointData(pieceList[i]));
        }
    }

    public void Reset(int hideCount = 0)
    {
        for (int i = 0; i < pieceList.Count; i++)
        {
            pieceList[i].SetParent(pieceParent);
            pieceList[i].localScale = Vector3.one;

            if (pointList.Count > i)
            {
                pieceList[i].localPosition = pointList[i].pos;
                pieceList[i].localEulerAngles = pointList[i].euler;
                pieceList[i].localScale = pointList[i].scale;
            }

            // Hides the first hideCount pieces: with 3, IDs 0 to 2 are off and ID 3 onward is
            // shown. With 0, every piece is shown.
            pieceList[i].gameObject.SetActive(hideCount - 1 < i);
        }
    }

    public void Recycle()
    {
        for (int i = 0; i < pieceList.Count; i++)
        {
            RecyclePiece(pieceList[i]);
        }

        SingletonMonoBehavior<ObjPool>.Instance.Recycle(gameObject);
    }

    public Transform GetPiece(int pieceID, out PointData pointData)
    {
        // IDs out of range, including -1, return null with a fresh PointData.
        pointData = new PointData();
        if (pieceID >= 0 && pieceID < pieceList.Count)
        {
            if (pieceID < pointList.Count)
            {
                pointData = pointList[pieceID];
            }
            
            return pieceList[pieceID];
        }
        return null;
    }

    public void RecyclePiece(Transform piece)
    {
        // A transform that is not one of this model's pieces is ignored.
        if (pieceList.Contains(piece))
        {
            int pieceID = pieceList.IndexOf(piece);
            piece.SetParent(pieceParent);
            if (pieceID < pointList.Count)
            {
                piece.localPosition = pointList[pieceID].pos;
                piece.localEulerAngles = pointList[pieceID].euler;
                piece.localScale = pointList[pieceID].scale;
            }

            piece.gameObject.SetActive(false);
        }
    }

    public void Loading(int pieceID, float progress)
    {
        PointData pointData;
        Transform piece = GetPiece(pieceID, out pointData);
        if (piece != null)
        {
            Vector3 originScale = Vector3.one;
            if (pointData != null) originScale = pointData.scale;

            // Progress 0 keeps the rest scale, 0.5 halves it, and 1 shrinks the piece to zero.
            piece.localScale = Vector3.Lerp(originScale, Vector3.zero, progress);
        }
    }

    private List<PointData> pointList = new();
    private List<Transform> pieceList = new();
}
