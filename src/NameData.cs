/// <summary>
/// One NameData.json entry: an id and a name, printed together by ToString.
/// </summary>
public class NameData
{
    public int id;
    public string name;

    public override string ToString()
    {
        string str=string.Empty;
        str = str + "id: " + this.id+"  ";
        str = str + "name: " + this.name + "  ";

        return str;
    }
}
