/// <summary>
/// Names each message that Send keeps a handler list for; UpgradeInfo.LvUp sends UpgradeChange with
/// the world ID and UpgradeType, and WorldInfo.Use sends WorldChange with the world index.
/// </summary>
public enum SendType
{
    // Currency
    AddCash,
    GoldChange,
    PlayCashFx,

    // Ants
    AntMsg,
    SquadAntMsg,
    AntLoading,
    AntLoadPiece,
    AntAddItems,
    AntDoubleSpeed,
    AllSquadAntIdle,
    ClickVip,
    CtrlUp,

    // Items, worlds and upgrades
    ItemsChange,
    ItemsCountChange,
    ItemsComplete,
    CheatComplete,
    WorldChange,
    UpgradeChange,

    // Double rewards
    DoubleReward,
    ShowDoubleReward,

    // Red packets
    HBChange,
    HBTaskValueChange,
    AddHBTaskValue,
    StageItemsRefresh,
    SpawnFlyHB,
    SpinCountChange,
    RefreshUser,
}
