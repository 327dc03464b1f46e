/// <summary>
/// One row of FishData.json. LitJson matches JSON keys to these public field names, so renaming a
/// field stops that value from loading.
/// </summary>
public class FishData
{
    /// <summary>
    /// 鱼的ID
    /// </summary>
    public int id;
    /// <summary>
    /// 鱼的等级
    /// </summary>
    public int level;
    /// <summary>
    /// 名字
    /// </summary>
    public string name;
    /// <summary>
    /// 是否出现轿车
    /// </summary>
    public int runCar;
    /// <summary>
    /// 每秒产出金币
    /// </summary>
    public double profit;
    /// <summary>
    /// 购买初始化价格
    /// </summary>
    public double priceInit;
    /// <summary>
    /// 每次购买单价增长倍数
    /// </summary>
    public double priceRate;
    /// <summary>
    /// 回收固定价格
    /// </summary>
    public int priceRecycle;
    /// <summary>
    /// 描述
    /// </summary>
    public string describe;
    /// <summary>
    /// 解锁鱼花费的钻石
    /// </summary>
    public double diamondsInit;
    /// <summary>
    /// 重力系数
    /// </summary>
    public int gravitation;
    /// <summary>
    /// 游动速度
    /// </summary>
    public int speed;
    /// <summary>
    /// 额外信息的描述
    /// </summary>
    public string additionalInfo;
    /// <summary>
    /// 额外的效果
    /// </summary>
    public double additional;

    /// <summary>
    /// Multi-line dump with one field per line, used by PrintFishDataInfo.
    /// </summary>
    public override string ToString()
    {
        string str=string.Empty;
        str = str + "id: " + this.id + "\n";
        str = str + "level: " + this.level + "\n";
        str = str + "name: " + this.name + "\n";
        str = str + "runCar: " + this.runCar + "\n";
        str = str + "profit: " + this.profit + "\n";
        str = str + "priceInit: " + this.priceInit + "\n";
        str = str + "priceRate: " + this.priceRate + "\n";
        str = str + "priceRecycle: " + this.priceRecycle + "\n";
        str = str + "describe: " + this.describe + "\n";
        str = str + "diamondsInit: " + this.diamondsInit + "\n";
        str = str + "gravitation: " + this.gravitation + "\n";
        str = str + "speed: " + this.speed + "\n";
        str = str + "additionalInfo: " + this.additionalInfo + "\n";
        str = str + "additional: " + this.additional + "\n";

        return str;

    }
}
