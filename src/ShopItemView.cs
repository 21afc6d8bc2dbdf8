/*
 * Wraps a pooled shop item object. SetData binds a ShopItemInfo and shows the object, and
 * ClearData unbinds it and hides it. A click selects the item in ShopMgr only when its state is
 * CanUse; every other state is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShopItemView
{
    GameObject itemGo;
    ShopItemInfo shopItemInfo;
    Button btnClick;
    public ShopItemView(GameObject _itemGo)
    {
        itemGo = _itemGo;
        btnClick = itemGo.GetComponent<Button>();
        btnClick.onClick.AddListener(OnClick);
    }

    public void SetData(ShopItemInfo itemInfo) {
        shopItemInfo = itemInfo;
        itemGo.SetActive(true);
        Refresh();
    }

    public void ClearData() {
        shopItemInfo = null;
        itemGo.SetActive(false);
    }

    void Refresh() {

    }

    void OnClick()
    {
        switch (shopItemInfo.itemState)
        {
            case ShopItemState.CanUse:
                Singleton<ShopMgr>.Instance.UseItemId = shopItemInfo.refShop.ItemId;
                break;
        }
    }
}
