using UnityEngine;
using Xunit;

public class BootTest : Play
{
    [Fact]
    public void Boot_reaches_the_menu()
    {
        Start();
        Do("wait 8");
        Assert.Equal("MainMenu", EngineHost.LoadedLevelName);
    }
}
