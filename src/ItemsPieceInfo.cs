/// <summary>
/// 物品片信息; a new piece is free to be taken.
/// </summary>
public class ItemsPieceInfo
{
    public bool canUse = true;
}
