using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }

    static UI_StageButton[] Buttons()
    {
        return Object.FindObjectsOfType<UI_StageButton>().OrderBy(b => b._StageIndex).ToArray();
    }

    [Fact]
    public void TheMapShowsStarsAndLocksFromTheProgressAndOpensTheNextStage()
    {
        using (Game game = new Game())
        {
            game.Run("wait 10");
            App.sUserInfo.ArrsStageProgress[0].iGetStar = 3;
            App.SaveFile();
            game.Restart();
            game.Run("wait 10");

            UI_StageButton[] buttons = Buttons();
            Assert.Equal(App.m_asGameManager.Length, buttons.Length);
            Assert.All(buttons[0]._StarImg, star => Assert.True(star.activeSelf));
            Assert.False(buttons[1]._LockImg.activeSelf);
            Assert.True(buttons[2]._LockImg.activeSelf);

            game.Run("click StageButton(Clone) 3\nwait 2");
            Assert.Equal("0_Lobby", Host.ActiveScene);
            game.Run("click StageButton(Clone) 2\nwait 2");
            Assert.Equal("0_InGame", Host.ActiveScene);
            Assert.Equal(1, App.iSelStageNum);
        }
    }

    [Fact]
    public void TheDailyRewardOpensOnceADayAndItsItemIsSaved()
    {
        using (Game game = new Game())
        {
            game.Run("wait 10");
            UI_DayReward reward = Object.FindObjectOfType<UI_DayReward>();
            Assert.NotNull(reward);
            // a second press while it closes gives nothing more
            game.Run("call UI_DayReward.Close\ncall UI_DayReward.Close\nwait 2");
            Assert.Null(Object.FindObjectOfType<UI_DayReward>());
            Assert.Equal(1, App.sUserInfo.iSingleItem);

            game.Restart();
            game.Run("wait 10");
            Assert.Null(Object.FindObjectOfType<UI_DayReward>());
            Assert.Equal(1, App.sUserInfo.iSingleItem);
        }
    }
}
