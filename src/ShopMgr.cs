/// <summary>
/// 商店管理: remembers the item in use.
/// </summary>
public class ShopMgr : Singleton<ShopMgr>
{
    private const string USE_ITEM_ID_KEY = "UseItemId";
    private int m_UseItemId;

    public int UseItemId
    {
        get => m_UseItemId;
        // Each set is written to LocalSave at once and Init reads it back, so the item in use
        // survives a restart; Init fills the field directly and saves nothing.
        set
        {
            m_UseItemId = value;
            LocalSave.SetInt(USE_ITEM_ID_KEY, value);
        }
    }

    public void Init()
    {
        m_UseItemId = LocalSave.GetInt(USE_ITEM_ID_KEY);
        InitMsg();
    }

    public void Clear()
    {
        ClearMsg();
    }

    private void InitMsg()
    {
    }

    private void ClearMsg()
    {
    }
}
