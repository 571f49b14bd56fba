/*
 * Moves a player's marker and progress bar along a track as the player's stage and flower count
 * change. Open stores the player info, sets the flag and starts ProcessObserver. Every frame,
 * ProcessObserver recomputes the target position; on a change, it restarts the Walk coroutine.
 * Walk animates the marker sprite toward the target over _WalkTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UI_PVPProgress : MonoBehaviour
{
    public UISprite _Bar;
    public UISprite _Char;
    public UISprite _Flag;

    private BattleManager.PlayerInfo _PlayerInfo;

    private const int StartBarSize = 40;
    private const int MaxBarSize = 588;

    private const int BarStageSize = 172;

    public float _MovePos;

    private int _CurPos;

    public float _WalkTime = 2f;
    public float _WalkFrameTime = 0.25f;

    public List<string> _SpriteList = new List<string>();

    public void Open(BattleManager.PlayerInfo _info)
    {
        _PlayerInfo = _info;
        _Flag.spriteName = "zz_" + _PlayerInfo.Contry;

        StartCoroutine(ProcessObserver());
    }

    /// <summary>
    /// Each stage spans 172 units, and flowers fill the current stage: stage 1 with 5 of 10 flowers
    /// gives 172 + 86 = 258.
    /// </summary>
    int GetCurrentPos()
    {
        return _PlayerInfo.PlayStage * BarStageSize +
        (int)(BarStageSize * ((float)_PlayerInfo.CurFlower / _PlayerInfo.MaxFlower));
    }

    void Update()
    {

    }

    IEnumerator ProcessObserver()
    {
        while (true)
        {
            int nNewPos = GetCurrentPos();

            if (_CurPos != nNewPos)
            {
                // Walk is stopped and started by its string name, because Unity's
                // StopCoroutine(string) only stops coroutines started by name.
                StopCoroutine("Walk");
                _CurPos = nNewPos;
                _MovePos = nNewPos;
                StartCoroutine("Walk");
            }

            yield return null;
        }
    }

    /// <summary>
    /// Interpolates both marker x and bar width from their current values. The bar target is the
    /// position plus 40. The marker's walking frames step every _WalkFrameTime, so at t = 0.6 it
    /// shows frame 2. At the end, it restores the marker's sprite and snaps to the target. Reaching
    /// stage 3 triggers the game controller's win showtime.
    /// </summary>
    IEnumerator Walk()
    {
        float fTime = 0.0f;
        string strName = _Char.spriteName;
        float StartPos = _Char.transform.localPosition.x;
        int StarBarPos = _Bar.width;
        int BarMovePos = (int)_MovePos + StartBarSize;

        while (fTime < _WalkTime)
        {
            fTime += Time.deltaTime;

            int nFrame = Mathf.FloorToInt(fTime / _WalkFrameTime);
             _Char.spriteName = _SpriteList[nFrame % _SpriteList.Count];

            float fRatio = fTime / _WalkTime;
            Vector3 rPos = _Char.transform.localPosition;
            rPos.x = Mathf.Lerp(StartPos, _MovePos, fRatio);
            _Char.transform.localPosition = rPos;
            _Bar.width = (int)Mathf.Lerp(StarBarPos, BarMovePos, fRatio);
            yield return null;
        }

        _Char.spriteName = strName;
        Vector3 v3Pos = _Char.transform.localPosition;
        v3Pos.x = _MovePos;
        _Char.transform.localPosition = v3Pos;

        _Bar.width = BarMovePos;

        if(_PlayerInfo.PlayStage == 3)
        {
            MonoSingleton<BM_cGameController>.Instance.BM_SetShowtime(BM_MIENUM.BOSSCALLSEX.WIN, true);
        }
    }
}
