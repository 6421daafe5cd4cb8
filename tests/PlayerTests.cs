using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void AtZeroHpThePlayerDiesAndTheDieScreenQuitsAndSaves()
    {
        Player_Origin player = Tutorial();

        player.Damaged(100);
        Host.Step(100);
        Assert.True(player.isDie);
        Assert.False(player.DieCanvas.activeSelf);
        Host.Step(50);
        Assert.True(player.DieCanvas.activeSelf);

        player.DieCanvas.GetComponent<DieCanvas>().GameQuit();
        Assert.True(Host.QuitCalled);
        Assert.Equal("No", PlayerPrefs.GetString("isNew"));
        Assert.Equal(0, PlayerPrefs.GetInt("curMap"));
    }
}
