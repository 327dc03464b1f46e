/// <summary>
/// 物体的 Tag 名
/// </summary>
public static class Tags
{
    /// <summary>
    /// Each value must match a tag defined in the project exactly; a typo is not caught at compile
    /// time.
    /// </summary>
    public const string FoodFish = "FoodFish";          //食物鱼
    public const string PlayerFish = "PlayerFish";      //玩家鱼
    public const string EnemyFish = "EnemyFish";        //敌方鱼
    public const string SmallFish = "SmallFish";        //跟随的小鱼
    public const string FishRecovery = "FishRecovery";  //回收垃圾桶
}
