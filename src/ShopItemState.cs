/// <summary>
/// 商品状态; Lock is the default.
/// </summary>
public enum ShopItemState
{
    Lock, CanUse
}
