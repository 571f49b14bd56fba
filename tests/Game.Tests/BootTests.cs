/*
 * Boots a fresh game in the 0_CI scene, runs the command wait 10, and checks that the lobby is
 * active and recorded, every data load counted and no error logged.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void TheBootReachesTheLobby()
    {
        using (Game game = new Game())
        {
            Assert.Equal("0_CI", Host.ActiveScene);
            game.Run("wait 10");
            Assert.Equal("0_Lobby", Host.ActiveScene);
            Assert.Equal("0_Lobby", MonoSingleton<BM_cAppController>.Instance.strSceneName);
            Assert.Equal(BM_cAppController.LOAD_DATA_CNT, MonoSingleton<BM_cAppController>.Instance.m_LoadProcess);
            Assert.Empty(Host.Errors);
        }
    }
}
