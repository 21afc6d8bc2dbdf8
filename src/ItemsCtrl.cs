/*
 * Shows the current world's item model and turns ant messages into visual effects on its pieces.
 * On Init, on a world change or on an item change, it recycles the current ItemsProxy and takes a
 * new one from ObjPool, sliding it into place. AntLoading shrinks a piece as it is loaded, and
 * AntLoadPiece can spawn a flying reward at the piece's screen position. Other code reaches the
 * pieces through GetPiece, GetPiecePos and RecyclePiece.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 物品控制器
/// </summary>
public class ItemsCtrl : SingletonMonoBehavior<ItemsCtrl>
{
    private ItemsProxy curItems;

    public void Init()
    {
        CreateItems();

        InitMsg();
    }

    private void OnDestroy()
    {
        ClearMsg();
    }

    private void InitMsg()
    {
        Send.RegisterMsg(SendType.WorldChange, WorldChange);
        Send.RegisterMsg(SendType.ItemsChange, ItemsChange);
        Send.RegisterMsg(SendType.AntLoading, AntLoading);
        Send.RegisterMsg(SendType.AntLoadPiece, AntLoadPiece);
    }

    private void ClearMsg()
    {
        Send.UnregisterMsg(SendType.WorldChange, WorldChange);
        Send.UnregisterMsg(SendType.ItemsChange, ItemsChange);
        Send.UnregisterMsg(SendType.AntLoading, AntLoading);
        Send.UnregisterMsg(SendType.AntLoadPiece, AntLoadPiece);
    }

    private void WorldChange(object[] objs)
    {
        Recycle();
        CreateItems();
    }

    private void ItemsChange(object[] objs)
    {
        Recycle();
        CreateItems();
    }

    private void AntLoading(object[] objs)
    {
        // objs must be an int piece index and a float progress; for example, 0.5 shrinks the piece
        // halfway.
        int pieceIndex = (int)objs[0];
        float progress = (float)objs[1];

        curItems?.Loading(pieceIndex, progress);
    }

    private void AntLoadPiece(object[] _objs)
    {
        int pieceID = (int)_objs[0];
        if (pieceID >= 0)
        {
            // Only runs when RangeWithMax returns 1. A pieceID of -1, meaning an empty load, never
            // gets here.
            if (ToolMgr.RangeWithMax(0, 1) == 1)
            {
                Transform piece = GetPiece(pieceID, null);
                if (piece != null)
                {
                    float change = 1e-3F;
                    Vector3 pos = Singleton<ToolMgr>.Instance.WorldPosToUI(piece.position);
                    Send.SendMsg(SendType.SpawnFlyHB, change, pos, 1, true, false);
                }
            }
        }
    }

    #region Items
    private void Recycle()
    {
        curItems?.Recycle();
        curItems = null;
    }
    #endregion

    #region Create
    /// <summary>
    /// 生成物品
    /// </summary>
    private void CreateItems()
    {
        ItemsInfo info = Singleton<ItemsMgr>.Instance.GetInfo(Singleton<WorldMgr>.Instance.curWorldID);
        RefItems items = RefItems.GetRef(info.CurItemsID);
        if (items != null)
        {
            // The pool path comes from the world ID: WorldID 3 gives "Items/World_3", with the
            // item's Name as the object.
            curItems = Util.AddMissingComponent<ItemsProxy>(SingletonMonoBehavior<ObjPool>.Instance.GetGO(string.Format(@"Items/World_{0}", items.WorldID), items.Name, transform, true));

            // Starts 20 units along x, at (20,0,7.5), and tweens to (0,0,7.5) over 0.5 s.
            curItems.transform.position = itemsPos + offsetPos;
            curItems.transform.DOMove(itemsPos, 0.5F);
            curItems.Init();
            // Pieces already taken in this item are hidden through the count passed to Reset.
            curItems.Reset(info.CurItemsCount);
        }

        // If the item is already complete when created, its reward is shown right away.
        if (info.IsComplete())
        {
            info.ShowItemsCompleteReward();
        }
    }

    public Transform GetPiece(int pieceID, Transform newParent = null)
    {
        PointData pointData = new();
        Transform piece = curItems?.GetPiece(pieceID, out pointData);
        if (newParent != null)
        {
            // Keeps the piece's visible size after the parent changes by multiplying its rest
            // scale by the old parent's x scale, which relies on uniform scaling.
            float factor = piece.parent.localScale.x;
            piece.SetParent(newParent);
            piece.localScale = pointData.scale * factor;
        }

        return piece;
    }

    public Vector3 GetPiecePos(Transform piece)
    {
        Vector3 piecePos = piece.position;

        // While the slide-in tween is running, this returns where the piece will be once the model
        // rests at itemsPos.
        Vector3 offset = itemsPos - curItems.transform.position;
        return piecePos + offset;
    }

    public void RecyclePiece(Transform piece)
    {
        curItems?.RecyclePiece(piece);
    }
    #endregion

    private List<Transform> pieceList = new();
    public Vector3 itemsPos = new(0, 0, 7.5F);
    private Vector3 offsetPos = new(20F, 0, 0);
}
