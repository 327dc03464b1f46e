/// <summary>
/// Serializable flags for debug and money modes, read through ExternalDataManager.Config.
/// </summary>
[System.Serializable]
public class Config
{
    //是否为测试模式
    public bool isDebugMode;
    //是否为挣钱模式
    public bool isMoneyMode;
}
