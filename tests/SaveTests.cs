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

        // A save from a build with more ships loads with this build's count, and asking past the
        // end grows the array.
        int ships = GameObject.Find("Menu").GetComponent<ShipManager>().ships.Length;
        pm.player = new Player(ships + 10);
        pm.GetPlayer().SetUnlocked(ships - 1);
        pm.PlayerSave();
        pm.PlayerLoad();
        Assert.True(pm.GetPlayer().GetUnlocked(ships - 1));
        Assert.False(pm.GetPlayer().GetUnlocked(ships));
    }
}
