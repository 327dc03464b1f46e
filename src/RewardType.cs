/// <summary>
/// 奖励类型，数值即 GameRoot.rewardSprites / taskRewardSprites 的下标，也是表里的 rewardType
/// </summary>
public enum RewardType
{
    JinBi = 0,              //金币
    Diamond = 1,            //钻石
    GiftBag = 2,            //礼包
    Rocket = 3,             //火箭加速
    FiveMultipleProfit = 4, //五倍收益
}
