/// <summary>
/// 面板类型，名字即 Resources/UIPanel/ 下的预制体名
/// </summary>
public enum UIPanelType
{
    /// <summary>
    /// GetPanel uses each member's name, not its number, to build the load path, and caches one
    /// panel per member in panelDict.
    /// </summary>
    MainPanel,
    ChangeNamePanel,
    CommonRewardPanel,
    FenHongPanel,
    FloatingTreasurePanel,
    FreeQuickenPanel,
    GetCoinsPanel,
    GetNewPitPanel,
    LuckyTurntablePanel,
    QianDaoPanel,
    RankPanel,
    SelectFishPanel,
    ShopPanel,
    SpecialFishBoxPanel,
    TaskPanel,
    TiXianPanel,
    TuJianPanel,
    GetInitFishsFtPanel,
    FindPlayersPanel,
    FightPanel,
    AliveSettlementPanel,
    FailedSettlementPanel,
    GameOverGetCoinPanel,
}
