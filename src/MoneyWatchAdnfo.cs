using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of PlayerInfo.moneyWatchAdInfoList; each new save creates six of them with rising ad
/// targets.
/// </summary>
[System.Serializable]
public class MoneyWatchAdnfo  {

    /// <summary>
    /// 是否已经解锁
    /// </summary>
    public bool isUnlock;
    /// <summary>
    /// 看广告记录
    /// </summary>
    public int watchAdCount;
    /// <summary>
    /// 需要观看广告的次数
    /// </summary>
    public int targetWatchAdCount;
    /// <summary>
    /// 解锁所需要的钻石
    /// </summary>
    public double needDiamondCount;
    /// <summary>
    /// 解锁所需要的登录天数
    /// </summary>
    public int needDaysCount;
}
