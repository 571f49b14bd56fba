/*
 * Drives the game through the settings window to log in and out of the Google side and checks that
 * the four Google buttons follow the login state. It checks that a cloud save made on one data
 * folder comes back through a cloud load on a fresh one and survives a restart. It also checks
 * that achievement and leaderboard calls made while logged in show in what those buttons print.
 */
using System;
using Object = UnityEngine.Object;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GoogleTests
{
    static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }

    /// <summary>
    /// Holds one found instance of each Google button type, so each must exist in the current scene
    /// or AssertUsable fails on a null entry.
    /// </summary>
    static BM_cButtonBase[] GoogleButtons()
    {
        return new BM_cButtonBase[] { Object.FindObjectOfType<BM_cAchievement>(), Object.FindObjectOfType<BM_cLeaderboard>(),
            Object.FindObjectOfType<BM_cSaveButton>(), Object.FindObjectOfType<BM_cLoadButton>() };
    }

    /// <summary>
    /// A usable button has its collider enabled and a white sprite; an unusable one has a disabled
    /// collider and a gray sprite.
    /// </summary>
    static void AssertUsable(bool usable)
    {
        foreach (BM_cButtonBase button in GoogleButtons())
        {
            Assert.Equal(usable, button.GetComponent<BoxCollider>().enabled);
            Assert.Equal(usable ? Color.white : Color.gray, button.GetComponent<UISprite>().color);
        }
    }

    [Fact]
    public void TheLoginButtonLogsInAndOutAndTheGoogleButtonsFollow()
    {
        using (Game game = new Game())
        {
            // Before login the buttons are greyed out, and a click on one prints untouchable.
            game.Run("wait 10\nclick Button_Option\nwait 2");
            AssertUsable(false);
            Assert.Contains("untouchable", game.Run("click Button_Load"));

            // The same BTN_LOGIN call logs in here and logs out when called again further down.
            game.Run("call BM_cSettingUI.BTN_LOGIN\nwait 3");
            Assert.True(MonoSingleton<google>.Instance.bLogin);
            Assert.True(App.sUserInfo.bGoogleLogin);
            Assert.Equal(GooglePlayGames.PlayGamesPlatform.LocalPlayerName, ISingleton<BattleManager>.Instant._Player0.Name);
            game.Run("click Button_Option\nwait 2");
            Assert.Equal(BM_eWindowMode.eSETTING, MonoSingleton<BM_cUIController>.Instance.eCurrentMode);
            AssertUsable(true);

            game.Run("call BM_cSettingUI.BTN_LOGIN\nwait 3\nclick Button_Option\nwait 2");
            Assert.False(MonoSingleton<google>.Instance.bLogin);
            AssertUsable(false);
        }
    }

    [Fact]
    public void ACloudLoadOnANewDeviceBringsBackTheSavedUserAndTheMapFollows()
    {
        using (Game game = new Game())
        {
            // Opens settings, logs in, then clicks Option again and waits before the cloud buttons
            // are used.
            const string login = "click Button_Option\nwait 2\ncall BM_cSettingUI.BTN_LOGIN\nwait 3\nclick Button_Option\nwait 2";
            game.Run("wait 10");
            // Three stars on the first stage and 500 gems give the load on the new device
            // something to bring back.
            App.sUserInfo.ArrsStageProgress[0].iGetStar = 3;
            App.BM_SetUserGem(500);
            game.Run(login + "\nclick Button_Save\nwait 1");

            // The new data folder starts empty, so the gems read 0 until the cloud load.
            game.NewDevice();
            game.Run("wait 10");
            Assert.Equal(0, App.sUserInfo.iGem);
            game.Run(login + "\nclick Button_Load\nwait 1");
            Assert.Equal(500, App.sUserInfo.iGem);
            Assert.Equal(0, App.iProgressStageNum);
            // Sorted by stage index so the array follows the map's order; with the first stage at
            // three stars, the second is unlocked and the third still locked.
            UI_StageButton[] map = Object.FindObjectsOfType<UI_StageButton>().OrderBy(b => b._StageIndex).ToArray();
            Assert.All(map[0]._StarImg, star => Assert.True(star.activeSelf));
            Assert.False(map[1]._LockImg.activeSelf);
            Assert.True(map[2]._LockImg.activeSelf);

            // Restart keeps the same data folder, so the 500 gems must have been stored locally
            // after the load.
            game.Restart();
            game.Run("wait 10");
            Assert.Equal(500, App.sUserInfo.iGem);
        }
    }

    [Fact]
    public void AStageClearedWhileLoggedInShowsOnTheAchievementAndLeaderboardButtons()
    {
        using (Game game = new Game())
        {
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            game.Run("wait 10\nclick Button_Option\nwait 2\ncall BM_cSettingUI.BTN_LOGIN\nwait 3\nclick Button_Option\nwait 2");
            // what the success popup calls for the 2nd stage and the clear stages' total score
            game.Run("call google.SummitAchievement 2\ncall google.SummitLeaderBoard 900\nwait 1");
            try
            {
                // Only the two clicks are captured, and finally puts the console back even if a
                // command throws.
                Console.SetOut(log);
                game.Run("click Button_Achievement\nclick Button_Leaderboard");
            }
            finally { Console.SetOut(console); }
            Assert.Contains("achievement_stage_2 100%", log.ToString());
            Assert.Contains("leaderboard_total_score #1 " + GooglePlayGames.PlayGamesPlatform.LocalPlayerName + " 900", log.ToString());
        }
    }
}
