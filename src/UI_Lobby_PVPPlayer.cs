/*
 * Shows one player's card in the match panel: flag, picture, name, win and loss counts and gem
 * label. For the opponent, the card also has a roulette of face sprites that spins while a match
 * is found. Open resets the card and plays its open tween, and SetPlayerInfo fills it in.
 * StartRoulette spins until _RouletteStop is set, or until a 60-second timeout outside friend
 * matches. OnStopRoulette starts the stake animation through BattleManager._MatchUI if the
 * opponent is already ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UI_Lobby_PVPPlayer : MonoBehaviour
{
    public UISprite _Flag;
    public UITexture _UserPic;
    public UILabel _Name;
    public UILabel _WinCount;
    public UILabel _LoseCount;

    public UISprite[] RouletteSprite;

    /// <summary>
    /// Face sprite names p_0 to p_35, built in Start only for cards that have roulette sprites.
    /// </summary>
    private List<string> _SpriteNameTable = new List<string>();

    public UISprite[] DummyFace;

    public AnimationCurve _AccelerateCurve;

    public float _AccelerateTime = 1.0f;

    public float _MaxSpeed = 10.0f;

    public GameObject Roulette;
    public GameObject RouletteResult;

    /// <summary>
    /// Set from outside, by the match panel or LeftUser, to end the StartRoulette loop.
    /// </summary>
    public bool _RouletteStop;

    public float _StartPos = 0;

    public GameObject _GemObject;

    public UILabel _GemLabel;
    
    void Start()
    {
        if(RouletteSprite.Length == 0) return;

        for (int i = 0; i < 36; i++)
        {
            _SpriteNameTable.Add("p_" + i);
        }
    }

    /// <summary>
    /// Snaps the card to x = _StartPos before restarting the open tween, so the tween always starts
    /// from the same place. It shows placeholders until SetPlayerInfo runs.
    /// </summary>
    public void Open()
    {
        Vector3 pos = transform.localPosition;

        pos.x = _StartPos;

        transform.localPosition = pos;
        GetComponent<DOTweenAnimation>().DORestartById("open");

        _WinCount.text = "-";
        _LoseCount.text = "-";
        _Name.text = string.Empty;

        if (Roulette != null)
        {
            Roulette.SetActive(false);
        }

        if (RouletteResult != null)
        {
            RouletteResult.SetActive(true);
        }
    }

    /// <summary>
    /// The flag sprite name is "zz_" followed by the country. A loaded texture is used directly.
    /// Otherwise, a non-empty URL is fetched by coroutine, and the texture is assigned when the
    /// callback fires.
    /// </summary>
    public void SetPlayerInfo(BattleManager.PlayerInfo _info)
    {
        if (_Flag.gameObject.activeSelf == false)
            _Flag.gameObject.SetActive(true);

        _Flag.spriteName = "zz_" + _info.Contry;

        _Name.text = _info.Name;
        _WinCount.text = _info.WinCount.ToString();
        _LoseCount.text = _info.LoseCount.ToString();
        _GemLabel.text = _info.GemCount.ToString();

        Debug.Log("SetPlayerInfo" + _info.PlayerPic);

        if (_info.PlayerPic != null)
        {
            _UserPic.mainTexture = _info.PlayerPic;
        }
        else
        {
            if (_info.PlayerPicUrl.Length > 0)
            {
                StartCoroutine(MonoSingleton<google>.Instance.GetUserPic(_info.PlayerPicUrl, delegate (Texture2D tex)
                {

                    _UserPic.mainTexture = tex;
                }));
            }
        }
    }

    public void Close()
    {
        GetComponent<DOTweenAnimation>().DORestartById("close");
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Sprite 0 keeps its current face at the start; the others get random faces. Random.Range(1,
    /// 36) with integers yields 1 to 35.
    /// </summary>
    public IEnumerator StartRoulette()
    {
        Roulette.SetActive(true);
        RouletteResult.SetActive(false);

        _RouletteStop = false;

        if (RouletteSprite.Length == 0) yield break;

        for (int i = 1; i < RouletteSprite.Length; i++)
        {
            RouletteSprite[i].spriteName = _SpriteNameTable[UnityEngine.Random.Range(1, 36)];
        }

        float fTime = 0;
        float fSpeed = 0;

        float fWaitTime = 0;

        while (_RouletteStop == false)
        {
            // Over _AccelerateTime, the speed follows the curve scaled by _MaxSpeed; after that it
            // holds at _MaxSpeed. The speed is multiplied by deltaTime, so it is in units per
            // second.
            if (fTime < _AccelerateTime)
            {
                fTime += Time.deltaTime;

                fSpeed = _AccelerateCurve.Evaluate(fTime / _AccelerateTime) * _MaxSpeed * Time.deltaTime;
            }
            else
            {
                fSpeed = _MaxSpeed * Time.deltaTime;
            }

            foreach (UISprite obj in RouletteSprite)
            {
                Vector3 pos = obj.transform.localPosition;
                pos.y += fSpeed;

                // Wraps sprites that pass y = 180 back to the bottom and keeps the overshoot: y =
                // 185 gives 185 % 180 = 5, so the new y is -175. Each wrapped sprite gets a new
                // random face.
                if (pos.y > 180)
                {
                    float fOver = pos.y % 180;
                    pos.y = -180 + fOver;
                    obj.spriteName = _SpriteNameTable[UnityEngine.Random.Range(1, 36)];
                }

                obj.transform.localPosition = pos;
            }

            // Outside friend matches, 60 seconds of spinning opens the search-again dialog and
            // ends without showing a result.
            if (ISingleton<BattleManager>.Instant._PVPFriend == false)
            {
                fWaitTime += Time.deltaTime;

                if (fWaitTime > 60.0f)
                {
                    ISingleton<BattleManager>.Instant._MatchUI.OpenRefindGameDialog();
                    yield break;
                }
            }

            yield return null;
        }

        Roulette.SetActive(false);
        RouletteResult.SetActive(true);

        // The result panel starts at y = -720 and its tween moves it in. If the opponent was
        // already ready, the exit button is disabled and hidden.
        Vector3 v3Pos = Vector3.zero;
        v3Pos.y = -720;
        RouletteResult.transform.localPosition = v3Pos;

        RouletteResult.GetComponent<DOTweenAnimation>().DOPlay();

        if (ISingleton<BattleManager>.Instant._Player1.PlayerPic != null)
        {
            _UserPic.mainTexture = ISingleton<BattleManager>.Instant._Player1.PlayerPic;
        }

        foreach (UISprite obj in DummyFace)
        {
            obj.spriteName = _SpriteNameTable[UnityEngine.Random.Range(1, 36)];
        }

        if (ISingleton<BattleManager>.Instant._Player1.Ready)
        {
            ISingleton<BattleManager>.Instant._MatchUI._ExitTween.GetComponent<BoxCollider>().enabled = false;
            ISingleton<BattleManager>.Instant._MatchUI._ExitTween.DOPlayById("close");
        }
    }

    /// <summary>
    /// Starts the stake flight after 0.5 seconds and fills in the opponent's card, but only once
    /// the opponent is ready.
    /// </summary>
    public void OnStopRoulette()
    {
        if (ISingleton<BattleManager>.Instant._Player1.Ready)
        {
            ISingleton<BattleManager>.Instant._MatchUI.GemMove(0.5f);

            SetPlayerInfo(ISingleton<BattleManager>.Instant._Player1);
        }
    }

    /// <summary>
    /// Shows the roulette again and stops it. The sprites after index 0 are set to face p_0 and
    /// stacked downward at y = -180 × i.
    /// </summary>
    public void LeftUser()
    {
        Roulette.SetActive(true);
        RouletteResult.SetActive(false);

        _RouletteStop = true;

        _WinCount.text = "-";
        _LoseCount.text = "-";
        _Name.text = string.Empty;

        for (int i = 1; i < RouletteSprite.Length; i++)
        {
            RouletteSprite[i].spriteName = "p_0";
            Vector3 v3Pos = Vector3.zero;
            v3Pos.y = i * -180;
            RouletteSprite[i].transform.localPosition = v3Pos;
     
        }
    }
}
