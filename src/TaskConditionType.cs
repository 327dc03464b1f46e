/// <summary>
/// 任务条件类型，数值即任务表里的 conditionType
/// </summary>
public enum TaskConditionType
{
    /// <summary>
    /// Values are stored in the task table, so renumbering changes what existing rows mean.
    /// </summary>
    ComposeFishCount = 0,       //合成鱼次数
    EnterFightGameCount = 1,    //进入战斗次数
    WatchADCount = 2,           //观看广告次数
    UnlockFishTroughCount = 3,  //解锁鱼槽数
    RankUp = 4,                 //段位提升
    FishLevelUp = 5,            //鱼的最高等级
}
