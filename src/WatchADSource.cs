/// <summary>
/// 激励广告的来源，ADManager 按来源找到观看完成后的回调
/// </summary>
public enum WatchADSource
{
    /// <summary>
    /// none is the first member, 0, so a default source is none.
    /// </summary>
    none,                   //不需要回调（插屏等）
    FreeQuicken,            //免费加速
    LuckyTurntable,         //幸运转盘
    ShopGetDiamonds,        //免费钻石
    GetFloatingTreasure,    //浮动宝箱
    GameOverGetCoins,       //战斗结束领金币
    GetCoins,               //金币不足时领5分钟收益
    GetInitFishs,           //战斗开始前带小鱼入场
}
