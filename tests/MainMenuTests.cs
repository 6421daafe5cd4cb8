using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
    [Fact]
    public void WalkingIntoTheStartGateLoadsTheTutorial()
    {
        Host.Load("Mainmenu");

        Hold(KeyCode.RightArrow, 40);

        Assert.Equal("tutorial", Host.Scene);
    }
}
