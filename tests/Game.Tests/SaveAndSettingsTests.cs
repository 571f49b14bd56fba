/*
 * Tests for the save and the settings: the user data kept across restarts, an empty save, the
 * sound toggles, the language switch, the Korean terms pages and the message boxes. Most tests
 * change BM_cAppController's data or UI through Game.Run scripts, restart, and check what the next
 * run loaded from the save. The message box tests pass counting callbacks to OpenMsgBox and check
 * which of them ran.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveAndSettingsTests
{
    static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }

    [Fact]
    public void TheSaveKeepsTheUserAcrossRuns()
    {
        using (Game game = new Game())
        {
            game.Run("wait 10");
            App.sUserInfo.iSingleItem = 2;
            App.sUserInfo.ArrsStageProgress[0].iGetStar = 3;
            // Only BM_SetUserGem comes after the in-memory changes, yet all three values come back
            // after Restart.
            App.BM_SetUserGem(1234);

            game.Restart();
            game.Run("wait 10");
            Assert.Equal(1234, App.sUserInfo.iGem);
            Assert.Equal(2, App.sUserInfo.iSingleItem);
            Assert.Equal(0, App.iProgressStageNum);
            Assert.NotEqual(string.Empty, App.sUserInfo.LastSaveTime);
        }
    }

    [Fact]
    public void AnEmptySaveStartsANewUser()
    {
        using (Game game = new Game())
        {
            // An empty user file leads to a new user in the lobby, with eC_MaxStage progress
            // entries and sound on.
            File.WriteAllText(Path.Combine(game.Data, BM_cAppController.USER_FILE), string.Empty);
            game.Restart();
            game.Run("wait 10");
            Assert.Equal("0_Lobby", Host.ActiveScene);
            Assert.Equal(BM_cGameController.eC_MaxStage, App.sUserInfo.ArrsStageProgress.Length);
            Assert.True(App.sUserInfo.sConfig.bIsPlaySound);
        }
    }

    [Fact]
    public void TheSoundToggleIsSavedAndHonoured()
    {
        using (Game game = new Game())
        {
            // Both the sound and the music toggle are turned off; iPlayingMusic then reads -1.
            game.Run("wait 10\nclick Button_Option\nwait 2\ncall BM_cSettingUI.BTN_SOUND_ON_OFF\ncall BM_cSettingUI.BTN_MUSIC_ON_OFF");
            Assert.False(App.sUserInfo.sConfig.bIsPlaySound);
            Assert.Equal(-1, App.iPlayingMusic);
            // iLastSoundEf is cleared first so the check can show that effect 66 did not play
            // while sound was off.
            App.iLastSoundEf = -1;
            App.BM_PlaySoundEf(66);
            Assert.Equal(-1, App.iLastSoundEf);

            // The back key closes the option window (eNOTOPENED) without undoing the toggle.
            game.Run("back\nwait 2");
            Assert.False(App.sUserInfo.sConfig.bIsPlaySound);
            Assert.Equal(BM_eWindowMode.eNOTOPENED, MonoSingleton<BM_cUIController>.Instance.eCurrentMode);

            game.Restart();
            game.Run("wait 10");
            Assert.False(App.sUserInfo.sConfig.bIsPlaySound);
            Assert.False(App.sUserInfo.sConfig.bIsPlayMusic);
        }
    }

    [Fact]
    public void ALanguageSwitchReloadsTheLobbyInThatLanguage()
    {
        using (Game game = new Game())
        {
            string before = game.Run("wait 10\nshow");
            Assert.Contains("lbBattleTitle: Battle", before);
            // Picking entry 0 in the language list switches to Korean; the lobby is rebuilt and
            // its battle title is shown in Korean.
            string after = game.Run("click Button_Option\nwait 2\ncall BM_cSettingUI.BTN_LANGUAGE\nwait 1\nclick 0\nwait 3\nshow");
            Assert.Contains("lbBattleTitle: 배틀", after);
            Assert.Equal(BM_eLocalizeType.Kor, App.sUserInfo.sConfig.eLanguage);
        }
    }

    [Fact]
    public void AKoreanSaveWaitsOnTheTermsUntilBothAreAgreed()
    {
        using (Game game = new Game())
        {
            game.Run("wait 10");
            App.sUserInfo.sConfig.eLanguage = BM_eLocalizeType.Kor;
            App.SaveFile();

            game.Restart();
            // Opening the view shows the terms page; CloseTermPage removes its text from what show
            // lists.
            string page = game.Run("wait 10\nclick Kakao_Yakgwan/View\nshow");
            Assert.Contains("lbTextTerm: \n이용 약관\n", page);
            Assert.Contains("Title: 이용 약관", page);
            Assert.DoesNotContain("lbTextTerm", game.Run("click CloseTermPage\nshow"));
            // After these three clicks the game is still in 0_Intro; only the fourth click below
            // moves it to 0_Lobby.
            game.Run("click Kakao_Yakgwan/DisAgree\nclick Kakao_Yakgwan/Agree\nclick Kakao_PersonalInfo/DisAgree\nwait 5");
            Assert.Equal("0_Intro", Host.ActiveScene);
            game.Run("click Kakao_Yakgwan/DisAgree\nwait 10");
            Assert.Equal("0_Lobby", Host.ActiveScene);
        }
    }

    [Fact]
    public void AMessageBoxCallsItsAnswerAndCloses()
    {
        using (Game game = new Game())
        {
            game.Run("wait 10");
            int yes = 0, no = 0;
            // The counters record how many times each callback runs.
            App.OpenMsgBox(string.Empty, "?", BM_eMsgboxType.eMSG_YESNO, () => yes++, () => no++);
            Assert.True(App.bOpenMsgBox);
            // ClickYes runs only the yes callback, then the box closes and bOpenMsgBox goes back
            // to false.
            game.Run("call BM_cMessageBox.ClickYes\nwait 2");
            Assert.Equal(1, yes);
            Assert.Equal(0, no);
            Assert.False(App.bOpenMsgBox);
            Assert.Null(Object.FindObjectOfType<BM_cMessageBox>());
        }
    }

    // OK on an OK/No box runs OK alone; closing an accept/refuse box (and a server-close one), as its back key
    // does, refuses
    [Theory]
    [InlineData(BM_eMsgboxType.eMSG_OKNO, "call BM_cMessageBox.ClickCheck", 1, 0)]
    [InlineData(BM_eMsgboxType.eMSG_ACCEPTREFUSE, "call BM_cMessageBox.Close", 0, 1)]
    [InlineData(BM_eMsgboxType.eMSG_SERVERCLOSE, "call BM_cMessageBox.Close", 0, 1)]
    public void AMessageBoxRunsTheAnswerGivenAndOnlyThatOne(BM_eMsgboxType type, string answer, int yesRuns, int noRuns)
    {
        using (Game game = new Game())
        {
            // The daily reward is closed first, and only then is the box under test opened.
            game.Run("wait 10\ncall UI_DayReward.Close\nwait 1");
            int yes = 0, no = 0;
            App.OpenMsgBox(string.Empty, "?", type, () => yes++, () => no++);
            game.Run(answer + "\nwait 2");
            Assert.Equal(yesRuns, yes);
            Assert.Equal(noRuns, no);
            Assert.Null(Object.FindObjectOfType<BM_cMessageBox>());
        }
    }
}
