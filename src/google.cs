/*
 * Connects the game to Google Play Games for sign-in, the player's name and picture, stage
 * achievements, two leaderboards and a cloud copy of the app controller's user info. Save and Load
 * show the save screen before the platform call and hide it inside the callback, so it stays up
 * until the platform answers. The user info is stored as UTF-8 JSON bytes under one save name,
 * written and parsed with the same options.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text.Json;
using GooglePlayGames;

/// <summary>
/// 구글 플레이 게임 서비스 (로그인, 업적, 리더보드, 저장)
/// </summary>
public class google : MonoSingleton<google>
{
    public bool bLogin;

    /// <summary>
    /// The stage number is appended, so stage 3 reports to achievement_stage_3.
    /// </summary>
    const string ACHIEVEMENT_STAGE = "achievement_stage_";             ///< + 스테이지 번호
    const string LEADERBOARD_TOTAL_SCORE = "leaderboard_total_score";
    const string LEADERBOARD_BATTLE_WIN = "leaderboard_battle_win";
    const string SAVE_NAME = "UserInfo";
    /// <summary>
    /// Fields are included so the user info's public fields are written and read; by default
    /// System.Text.Json handles only properties.
    /// </summary>
    static readonly JsonSerializerOptions s_JsonOpt = new JsonSerializerOptions { IncludeFields = true };

    public void LoginGPGS(Action<bool> callback)
    {
        PlayGamesPlatform.Instance.Authenticate(callback);
    }

    public void LogoutGPGS()
    {
        PlayGamesPlatform.Instance.SignOut();
        bLogin = false;
    }

    public string GoogleName()
    {
        return PlayGamesPlatform.Instance.GetUserDisplayName();
    }

    public string GooglePicUrl()
    {
        return PlayGamesPlatform.Instance.GetUserImageUrl();
    }

    public IEnumerator GetUserPic(string url, Action<Texture2D> callback)
    {
        using (WWW www = new WWW(url))
        {
            yield return www;
            callback(www.texture);
        }
    }

    // 클리어한 스테이지 업적 (iStage: 1부터)
    public void SummitAchievement(int iStage)
    {
        // Progress 100 fully unlocks the achievement, and the null callback ignores the result.
        PlayGamesPlatform.Instance.ReportProgress(ACHIEVEMENT_STAGE + iStage, 100.0, null);
    }

    // 클리어한 스테이지 점수 합계
    public void SummitLeaderBoard(long lScore)
    {
        PlayGamesPlatform.Instance.ReportScore(lScore, LEADERBOARD_TOTAL_SCORE, null);
    }

    public void SummitBattleRank(int iWinCount)
    {
        PlayGamesPlatform.Instance.ReportScore(iWinCount, LEADERBOARD_BATTLE_WIN, null);
    }

    // 배틀 순위 (없으면 0)
    public void GetBattleRanking(Action<int> callback)
    {
        PlayGamesPlatform.Instance.LoadPlayerRank(LEADERBOARD_BATTLE_WIN, callback);
    }

    public void ShowAchievement()
    {
        PlayGamesPlatform.Instance.ShowAchievementsUI();
    }

    public void ShowLeaderboard()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }

    // 유저 정보를 클라우드에 저장
    public void Save()
    {
        MonoSingleton<BM_cUIController>.Instance.SaveScreen.SetActive(true);
        byte[] data = JsonSerializer.SerializeToUtf8Bytes(MonoSingleton<BM_cAppController>.Instance.sUserInfo, s_JsonOpt);
        PlayGamesPlatform.Instance.SavedGame.Write(SAVE_NAME, data, delegate(bool bSuccess)
        {
            // The save screen is hidden whether or not the write succeeded.
            MonoSingleton<BM_cUIController>.Instance.SaveScreen.SetActive(false);
            Debug.Log("[google] Save " + bSuccess);
        });
    }

    // 클라우드의 유저 정보로 바꾸고 저장, 로비 스테이지 버튼 갱신
    public void Load()
    {
        MonoSingleton<BM_cUIController>.Instance.SaveScreen.SetActive(true);
        PlayGamesPlatform.Instance.SavedGame.Read(SAVE_NAME, delegate(bool bSuccess, byte[] data)
        {
            MonoSingleton<BM_cUIController>.Instance.SaveScreen.SetActive(false);
            Debug.Log("[google] Load " + bSuccess);
            // On a failed read the local user info stays as it was.
            if (!bSuccess)
            {
                return;
            }

            MonoSingleton<BM_cAppController>.Instance.sUserInfo = JsonSerializer.Deserialize<BM_sUserInfo>(data, s_JsonOpt);
            // The local file is written before it is reloaded, so the reload picks up the cloud
            // copy; the stage buttons are then refreshed to show it.
            MonoSingleton<BM_cAppController>.Instance.SaveFile();
            MonoSingleton<BM_cAppController>.Instance.BM_LoadUserFile();

            foreach (UI_StageButton button in FindObjectsOfType<UI_StageButton>())
            {
                button.UpdateItem();
            }
        });
    }
}
