using Xunit;

public class StartTests
{
    [Fact]
    public void NewSaveStartsOnTheMainPanel()
    {
        var game = new HostRun();
        string output = game.Play("wait 3", "show AnimInfosRoot/JinBiInfo/Text");
        Assert.Equal("25.22K", HostRun.Text(output, "JinBiInfo/Text"));
    }
}
