/// <summary>
/// Plain data pair naming the killer and the killed player.
/// </summary>
public class KillNameInfo
{
    public string killerName;
    public string deatherName;
}
