/// <summary>
/// One entry of RankData.json, loaded into ExternalDataManager.RankDataInfo. It holds a rank name,
/// a star count, the curMinStarNum and nextMinStarNum values and a sprite index, all printed on one
/// line by ToString.
/// </summary>
public class RankData
{
    public int id;
    public int starNum;
    public string rankName;
    public int curMinStarNum;
    public int nextMinStarNum;
    public int spriteIndex;

    public override string ToString()
    {
        string str=string.Empty;
        str = str + "id: " + this.id + "  ";
        str = str + "starNum: " + this.starNum + "  ";
        str = str + "rankName: " + this.rankName + "  ";
        str = str + "curMinStarNum: " + this.curMinStarNum + "  ";
        str = str + "nextMinStarNum: " + this.nextMinStarNum + "  ";
        str = str + "spriteIndex: " + this.spriteIndex + "  ";

        return str;
    }
}
