/*
 * Drives the running game with scripted commands (wait, click, call, show, drag) and checks the
 * shop, gem packs, the ad-free purchase, rewarded videos and the ads around a stage, reading the
 * results from the app controller's user info and the UI controllers. Each test builds its own
 * Game and disposes of it at the end, and a Restart followed by a wait shows what the save kept.
 * Whether the store answers a purchase as paid is switched through Store.StoreService.AnswerPaid.
 */
using UnityEngine;
using Xunit;

public class ShopAndAdsTests
{
    static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }
    static BM_cShopUI Shop { get { return MonoSingleton<BM_cUIController>.Instance.cShopUI; } }

    [Fact]
    public void TheShopOpensFromTheGemCounterAndTheStoreAnswersUnpaid()
    {
        using (Game game = new Game())
        {
            game.Run("wait 10");
            // The gems are set to 500 first, so an unpaid purchase can be seen to leave them
            // unchanged.
            App.BM_SetUserGem(500);
            game.Run("click Button_Shop\nwait 2");
            Assert.True(Shop.gameObject.activeSelf);
            Assert.Equal(BM_eWindowMode.eSHOP, MonoSingleton<BM_cUIController>.Instance.eCurrentMode);

            // With the unpaid answer, buying a pack and the ad-free changes nothing: the gems stay
            // 500, bFreeAD stays false and its button remains.
            game.Run("click ShopItem2\nclick Button_AdFree\nwait 1");
            Assert.Equal(500, App.sUserInfo.iGem);
            Assert.False(App.sUserInfo.bFreeAD);
            Assert.NotNull(GameObject.Find("Button_AdFree"));

            game.Run("call BM_cShopUI.Close\nwait 2");
            Assert.False(Shop.gameObject.activeSelf);
            Assert.Equal(BM_eWindowMode.eNOTOPENED, MonoSingleton<BM_cUIController>.Instance.eCurrentMode);
            // show lists each label as path and text, so the gem counter still reads 500 once the
            // shop is closed.
            Assert.Contains("Button_Shop/_CashLabel: 500", game.Run("show"));
        }
    }

    [Fact]
    public void APaidAnswerAddsThePacksGemsAndTheAdFreeIsSaved()
    {
        using (Game game = new Game())
        {
            game.Run("wait 10\nclick Button_Shop\nwait 2");
            Store.StoreService.AnswerPaid = true;
            // The finally puts AnswerPaid back to false even if a command fails, so the paid
            // answer cannot carry into another test.
            try { game.Run("click ShopItem2\nclick ShopItem0\nclick Button_AdFree\nwait 1"); }
            finally { Store.StoreService.AnswerPaid = false; }
            // The sum of the two packs bought, 12000 and 1000.
            Assert.Equal(12000 + 1000, App.sUserInfo.iGem);
            Assert.True(App.sUserInfo.bFreeAD);
            Assert.Null(GameObject.Find("Button_AdFree"));

            // Gems and the ad-free flag read after the restart come from the save.
            game.Restart();
            game.Run("wait 10");
            Assert.Equal(13000, App.sUserInfo.iGem);
            Assert.True(App.sUserInfo.bFreeAD);
        }
    }

    [Fact]
    public void AWatchedRewardedVideoAdds200GemsAndOnlyALoadedOneCanBeWatched()
    {
        using (Game game = new Game())
        {
            game.Run("wait 10\nclick Button_Shop\nwait 2");
            BM_cRewardButton button = Object.FindObjectOfType<BM_cRewardButton>();
            Assert.Equal(Color.white, button._Background.color);

            // the second tap comes before the next video has loaded
            game.Run("click Button_Reward\nclick Button_Reward\nwait 3");
            // Only one of the two taps paid out: 200 gems, not 400.
            Assert.Equal(200, App.sUserInfo.iGem);
            Assert.Contains("No video is ready.", game.Run("show"));
            Assert.Equal(Color.white, button._Background.color);

            game.Restart();
            game.Run("wait 10");
            // The reward was saved, since it is still there after the restart.
            Assert.Equal(200, App.sUserInfo.iGem);
        }
    }

    // The ads start after the 22nd stage (iSelStageNum 21): a save with 21 stages cleared plays the 22nd.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AfterAStageTheInterstitialShowsUnlessAdFreeAndTheBannerLowersTheTop(bool bFreeAD)
    {
        using (Game game = new Game())
        {
            game.Run("wait 10");
            App.sUserInfo.bFreeAD = bFreeAD;
            // A star on each of the first 21 stages marks them cleared, and the save and restart
            // let the lobby offer stage 22.
            for (int i = 0; i < 21; i++) App.sUserInfo.ArrsStageProgress[i].iGetStar = 1;
            App.SaveFile();
            game.Restart();
            game.Run("wait 10\nclick StageButton(Clone) 22\nwait 8");
            BM_cUI_Ingame ui = Object.FindObjectOfType<BM_cUI_Ingame>();
            // a 50dp banner at 320 dpi on 720x1280, stretched as the UI is on a screen longer than 1.77
            Assert.Equal(1280f / 2 - 100f * (1280f / 720f / 1.77f), ui.TopAnchor.transform.localPosition.y, 3);

            Assert.Equal(21, MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum);
            game.Run("call BM_cUI_Ingame.BM_IngameGoWorld");
            Assert.Equal(!bFreeAD, ui._StayScene); // the lobby waits until the ad is closed
            game.Run("wait 2");
            Assert.Equal("0_Lobby", Host.ActiveScene);
        }
    }
}
