/// <summary>
/// 商品信息: one shop row and its state.
/// </summary>
public class ShopItemInfo
{
    public ShopItemState itemState;
    public RefShop refShop;
}
