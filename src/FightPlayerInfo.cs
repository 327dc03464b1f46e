/*
 * Holds one player's state during a fight: identity, levels, fish count, kills, death and
 * invincibility flags, and rank star data. Only selectFishLevel has logic, clamping itself to the
 * number of fish levels loaded by ExternalDataManager. The other members are plain public fields.
 */
using UnityEngine;

public class FightPlayerInfo {

    /// <summary>
    /// 玩家ID
    /// </summary>
    public int id;

    /// <summary>
    /// 玩家名称
    /// </summary>
    public string name="";

    /// <summary>
    /// 玩家等级
    /// </summary>
    public int playerLevel = 1;

    /// <summary>
    /// 选择鱼的等级
    /// </summary>
    private int _selectFishLevel = 1;
    public int selectFishLevel {
        get { return _selectFishLevel; }
        // Clamps to the range 1 to FishDataInfo.Count. With 30 entries, setting 0 stores 1 and
        // setting 45 stores 30. Reading FishDataInfo here loads the fish table if it has not been
        // read yet.
        set {
            _selectFishLevel = value;
            if (_selectFishLevel < 1) {
                _selectFishLevel = 1;
            } else if (_selectFishLevel> ExternalDataManager.FishDataInfo.Count) {
                _selectFishLevel = ExternalDataManager.FishDataInfo.Count;
            }
        }
    }

    /// <summary>
    /// 小鱼的数量
    /// </summary>
    public int smallFishCount;

    /// <summary>
    /// 玩家经过倒数计时的等级
    /// </summary>
    public int fightLevel = 1;

    /// <summary>
    /// 击杀数
    /// </summary>
    public int killedCount;
    /// <summary>
    /// 被击杀者的名字
    /// </summary>
    public string byKilledName = "";

    /// <summary>
    /// 是否死亡
    /// </summary>
    public bool isDeath;
    /// <summary>
    /// 是否是无敌状态
    /// </summary>
    public bool isInvincible;
    /// <summary>
    /// 死亡的时间
    /// </summary>
    public double deathTime;
    /// <summary>
    /// 客户端：当前星星数   服务端：过去一段时间的星星数
    /// </summary>
    public int starNum;
    /// <summary>
    /// 当前等级在RankDataInfo中的索引
    /// </summary>
    public int rankDataIndex;



    /// <summary>
    /// Leaves the field initializers in effect: an empty name and both levels at 1.
    /// </summary>
    public FightPlayerInfo() {

    }

    public FightPlayerInfo(int mId,int mPlayerLevel,int mSelectFishLevel, int mSmallFishCount,string mName) {
        id = mId;
        playerLevel = mPlayerLevel;
        // Assigns through the property, so this argument is clamped the same way.
        selectFishLevel = mSelectFishLevel;
        smallFishCount = mSmallFishCount;
        name = mName;
    }


    /// <summary>
    /// Builds one line with fields joined by '_____'. isInvincible, starNum and rankDataIndex are
    /// not included.
    /// </summary>
    public override string ToString() {
        string str = string.Empty;
        str = str + "id: " + this.id + "_____";
        str = str + "name: " + this.name + "_____";
        str = str + "playerLevel: " + this.playerLevel + "_____";
        str = str + "selectFishLevel: " + this.selectFishLevel + "_____";
        str = str + "fightLevel: " + this.fightLevel + "_____";
        str = str + "smallFishCount: " + this.smallFishCount + "_____";
        str = str + "killedCount: " + this.killedCount + "_____";
        str = str + "byKilledName: " + this.byKilledName + "_____";
        str = str + "isDeath: " + this.deathTime + "_____";

        return str;
    }
}
