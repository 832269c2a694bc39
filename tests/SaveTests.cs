using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void PlayerSaveLoadsBackWithGoldAndUnlocks()
    {
        PlayerManager pm = GameObject.Find("Menu").GetComponent<PlayerManager>();
        pm.GetPlayer().SetGold(1234);
        pm.GetPlayer().SetUnlocked(7);
        pm.PlayerSave();
        pm.player = null;
        pm.PlayerLoad();
        Assert.Equal(1234, pm.GetPlayer().GetGold());
        Assert.True(pm.GetPlayer().GetUnlocked(7));
        Assert.False(pm.GetPlayer().GetUnlocked(8));
    }
}
