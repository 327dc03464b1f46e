/// <summary>
/// 打点事件编号（ADManager.BuryPoints）
/// </summary>
public static class ReportEvent
{
    /// <summary>
    /// 商店购买鱼
    /// </summary>
    public const int ChuangGuan_GMShengJi = 118;
}
