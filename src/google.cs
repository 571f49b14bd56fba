using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 구글 플레이 게임 서비스 (로그인, 업적, 리더보드, 저장)
/// </summary>
public class google : MonoSingleton<google>
{
    public bool bLogin;

    public void LoginGPGS(Action<bool> callback)
    {
        throw new System.NotImplementedException();
    }

    public void LogoutGPGS()
    {
        throw new System.NotImplementedException();
    }

    public string GoogleName()
    {
        throw new System.NotImplementedException();
    }

    public string GooglePicUrl()
    {
        throw new System.NotImplementedException();
    }

    public IEnumerator GetUserPic(string url, Action<Texture2D> callback)
    {
        throw new System.NotImplementedException();
    }

    public void SummitAchievement(int iStage)
    {
        throw new System.NotImplementedException();
    }

    public void SummitLeaderBoard(long lScore)
    {
        throw new System.NotImplementedException();
    }

    public void SummitBattleRank(int iWinCount)
    {
        throw new System.NotImplementedException();
    }

    public void GetBattleRanking(Action<int> callback)
    {
        throw new System.NotImplementedException();
    }

    public void ShowAchievement()
    {
        throw new System.NotImplementedException();
    }

    public void ShowLeaderboard()
    {
        throw new System.NotImplementedException();
    }

    public void Save()
    {
        throw new System.NotImplementedException();
    }

    public void Load()
    {
        throw new System.NotImplementedException();
    }
}
