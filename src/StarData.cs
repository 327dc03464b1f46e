/// <summary>
/// One entry of StarData.json, loaded into ExternalDataManager.StarDataInfo. It pairs a star count
/// and rank name with a rankDataIndex; ToString prints all four fields.
/// </summary>
public class StarData
{
    public int id;
    public int starNum;
    public string rankName;
    public int rankDataIndex;
    

    public override string ToString() {
        string str = string.Empty;
        str = str + "id: " + this.id + "  ";
        str = str + "starNum: " + this.starNum + "  ";
        str = str + "rankName: " + this.rankName + "  ";
        str = str + "rankDataIndex: " + this.rankDataIndex + "  ";

        return str;
    }
}
