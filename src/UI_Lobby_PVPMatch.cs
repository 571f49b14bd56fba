/*
 * Runs a two-player gem-stake match panel in two modes. OpenLobby sets both players' stakes to 50
 * gems and calls BattleManager.StartGame. OpenInGame shows a finished game and sends the 100-gem
 * pot to the player whose ID equals BattleManager's winner ID. The panel registers itself as
 * BattleManager._MatchUI, and the flags _ShowLobby, _Show and _EnterIngame steer OnEndClose toward
 * loading the game, spinning the opponent roulette, returning to the lobby or going to the world.
 * A rematch runs through ShowReMatchButton, the ready handlers and CheckReady; once both players
 * are ready, CheckReady charges the fee and flies both stakes into the pot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UI_Lobby_PVPMatch : MonoBehaviour
{
    public TweenAlpha _PannelTween;
    bool _Show;
    public UI_Lobby_PVPPlayer _Player0;
    public UI_Lobby_PVPPlayer _Player1;

    /// <summary>
    /// Set only when every stake gem has reached the pot, so that the next OnEndClose loads the
    /// game scene instead of closing.
    /// </summary>
    bool _EnterIngame;

    /// <summary>
    /// True when opened by OpenLobby and false when opened by OpenInGame; it picks the branch in
    /// OnEndClose and OnReadyPlayer1.
    /// </summary>
    bool _ShowLobby;

    /// <summary>
    /// Stake per player, so the pot is always twice this, 100.
    /// </summary>
    private const int ENTRYFEE = 50;
    /// <summary>
    /// Gems spawned per stream; the stake animation runs two streams, and the reward animation runs
    /// one.
    /// </summary>
    private const int GEMCREATECOUNT = 20;

    /// <summary>
    /// _GemCounter is the number of gems expected to land and _GemEndCounter is the number that
    /// have landed; the landing callbacks compare them to detect the last gem.
    /// </summary>
    private int _GemCounter;
    private int _GemEndCounter;

    public UILabel GemTotalLabel;
    public UILabel WinUserGemLabel;

    public GameObject MoveGemPrefab;

    public GameObject MoveTargetObject;

    public GameObject _WinEffect0;

    public GameObject _WinEffect1;

    public UILabel _WinLabel0;

    public UILabel _WinLabel1;

    public GameObject _LeaveMessageBox;

    bool _SoundChecker;

    /// <summary>
    /// Seconds between spawned gems; with 20 gems, a stream takes about 1 second.
    /// </summary>
    public float _GemCreateTerm = 0.05f;

    public GameObject Player0ReadyButton;
    public GameObject Player1ReadyButton;

    /// <summary>
    /// Amount the pot or the winner's label counts toward as gems land.
    /// </summary>
    private int _FeeTotal = 0;

    void Start()
    {
        _ExitTween.GetComponentInChildren<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.GetLangString(47);
    }

    /// <summary>
    /// Match-search entry point: it hides both rematch buttons, fills only player 0's card and
    /// leaves the opponent card blank until the roulette stops.
    /// </summary>
    public void OpenLobby()
    {
        ISingleton<BattleManager>.Instant._MatchUI = this;

        Player0ReadyButton.SetActive(false);
        Player1ReadyButton.SetActive(false);

        ISingleton<BattleManager>.Instant._Player0.GemCount = ENTRYFEE;
        ISingleton<BattleManager>.Instant._Player1.GemCount = ENTRYFEE;

        _ShowLobby = true;
        _Show = true;
        _PannelTween.ResetToBeginning();
        _PannelTween.PlayForward();
        _Player0.Open();
        _Player0.SetPlayerInfo(ISingleton<BattleManager>.Instant._Player0);
        _Player1.Open();
        // BattleManager is told to start only after this panel is registered as _MatchUI at the
        // top of the method, because later callbacks reach the panel through that field.
        ISingleton<BattleManager>.Instant.StartGame();
    }

    /// <summary>
    /// Result-screen entry point: both cards show 0 gems and the pot shows 100, because the stakes
    /// were already moved into the pot before the game.
    /// </summary>
    public void OpenInGame()
    {
        ISingleton<BattleManager>.Instant._MatchUI = this;

        Player0ReadyButton.SetActive(false);
        Player1ReadyButton.SetActive(false);

        ISingleton<BattleManager>.Instant._Player0.GemCount = 0;
        ISingleton<BattleManager>.Instant._Player1.GemCount = 0;

        _ShowLobby = false;
        _Show = true;
        _PannelTween.ResetToBeginning();
        _PannelTween.PlayForward();
        _Player0.Open();
        _Player0.SetPlayerInfo(ISingleton<BattleManager>.Instant._Player0);
        _Player1.Open();
        _Player1.SetPlayerInfo(ISingleton<BattleManager>.Instant._Player1);
        GemTotalLabel.text = "100";
        // Parks the exit button at y = -1000, off screen, until ShowReMatchButton or OnLeftRoom
        // plays its open tween.
        Vector3 pos = _ExitTween.transform.localPosition;
        pos.y = -1000;
        _ExitTween.transform.localPosition = pos;

        StartRewardGem();
    }
    /// <summary>
    /// Clearing _Show makes the next OnEndClose take its closing branch.
    /// </summary>
    public void Close()
    {
        _Show = false;
        _PannelTween.PlayReverse();
        _Player0.Close();
        _Player1.Close();
    }
    public void ON_CLICK_EXIT()
    {
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
        _ExitTween.gameObject.GetComponent<Animation>().Play("Button_Ani");

        ISingleton<BattleManager>.Instant.LeaveGame();

        Close();
    }
    /// <summary>
    /// Picks a follow-up by flag order. With _EnterIngame set, it loads the game scene. Otherwise,
    /// if the panel is shown in lobby mode, it starts the opponent roulette. Once the panel is
    /// closed, it either shows the lobby UI and destroys the panel, or sends the game UI to the
    /// world.
    /// </summary>
    public void OnEndClose()
    {
        if (_EnterIngame)
        {
            ISingleton<BattleManager>.Instant._State = BattleManager.State.PlayGame;
            MonoSingleton<BM_cAppController>.Instance._PVPPlay = true;
            MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eINGAME, true);
        }
        else if (_Show)
        {
            if (_ShowLobby) StartCoroutine(_Player1.StartRoulette());
        }
        else
        {
            if (_ShowLobby)
            {
                MonoSingleton<BM_cUIController>.Instance.ShowLobbyUI(true);
                Destroy(gameObject);
            }
            else
            {
                MonoSingleton<BM_cUI_Ingame>.Instance.BM_IngameGoWorld();
            }
        }
    }

    /// <summary>
    /// Takes the entry fee from the stored user gems at once, then delays the flying gems by time
    /// seconds.
    /// </summary>
    public void GemMove(float time)
    {
        MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem - ENTRYFEE);

        StartCoroutine(StartGemMove(time));
    }

    /// <summary>
    /// Each iteration spawns one gem at each player's gem icon. Both card labels count down from
    /// the stake: at i = 0 they show 50, at i = 10 they show 25 (50 × 0.5), and at i = 19 they show
    /// 2. After the loop, the labels are forced to 0.
    /// </summary>
    IEnumerator StartGemMove(float time)
    {
        yield return new WaitForSeconds(time);

        _FeeTotal = ENTRYFEE * 2;

        // Two gems land per iteration, so 40 landings are expected.
        _GemCounter = GEMCREATECOUNT * 2;
        _GemEndCounter = 0;

        // Starting above _SoundTerm makes the first landing play the sound.
        _SoundTime = 1.0f;

        for (int i = 0; i < GEMCREATECOUNT; i++)
        {
            float fPercent = 1.0f - ((float)i / GEMCREATECOUNT);
            int nCurGemCount = (int)(ENTRYFEE * fPercent);

            GameObject rObject = Instantiate(MoveGemPrefab, _Player0._GemObject.transform);
            rObject.transform.localPosition = Vector3.zero;
            UI_FlyGem rCmp = rObject.transform.GetChild(0).GetComponent<UI_FlyGem>();
            rCmp.Open(MoveTargetObject.transform.position, OnEndMoveGem,0);

            _Player0._GemLabel.text = nCurGemCount.ToString();

            rObject = Instantiate(MoveGemPrefab, _Player1._GemObject.transform);
            rObject.transform.localPosition = Vector3.zero;
            rCmp = rObject.transform.GetChild(0).GetComponent<UI_FlyGem>();
            rCmp.Open(MoveTargetObject.transform.position, OnEndMoveGem,1);

            _Player1._GemLabel.text = nCurGemCount.ToString();

            yield return new WaitForSeconds(_GemCreateTerm);
        }

        _Player0._GemLabel.text = "0";
        _Player1._GemLabel.text = "0";
    }

    /// <summary>
    /// Each landing raises the pot label in proportion to the gems that have landed: after 10 of 40
    /// it shows 25 (100 × 0.25). The last landing shows the full 100, sets _EnterIngame and closes
    /// the panel 1.5 seconds later.
    /// </summary>
    void OnEndMoveGem(int id)
    {
        _GemEndCounter++;

        if (_GemEndCounter == _GemCounter)
        {
            GemTotalLabel.text = _FeeTotal.ToString();

            _EnterIngame = true;
            Invoke("Close", 1.5f);
        }
        else
        {
            float fRatio = ((float)_GemEndCounter / _GemCounter);
            int nGemCount = (int)(_FeeTotal * fRatio);
            GemTotalLabel.text = nGemCount.ToString();
        }

        GemTotalLabel.transform.parent.GetComponent<Animation>().Rewind();
        GemTotalLabel.transform.parent.GetComponent<Animation>().Play("Button_Ani");

        // Throttles the landing sound: _SoundTime gains one frame's deltaTime per landing, and the
        // sound plays only once the total passes _SoundTerm, after which the total resets to 0.
        _SoundTime += Time.deltaTime;
        if(_SoundTime > _SoundTerm )
        {
            _SoundTime = 0;
            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(95);
        }
    }

    private float _SoundTime;
    private float _SoundTerm = 0.05f;

    public void StartRewardGem()
    {
        StartCoroutine(ProcessRewardGem());
    }

    /// <summary>
    /// After 1 second, it stops the current sound, plays a sound effect chosen by the winning side,
    /// shows that side's win effect and label, and then streams 20 gems from the pot to the winner.
    /// The pot label counts down: at i = 0 it shows 100, at i = 10 it shows 50. The label reads 0
    /// at the end.
    /// </summary>
    IEnumerator ProcessRewardGem()
    {
        yield return new WaitForSeconds(1.0f);

        MonoSingleton<BM_cAppController>.Instance.BM_StopSound(true);

        Transform WinUserPos;


        // Any winner ID that does not match player 0 is treated as a win for player 1.
        if (ISingleton<BattleManager>.Instant._Player0.ID == ISingleton<BattleManager>.Instant._WinPlayerID)
        {
            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(67);
            WinUserPos = _Player0._GemObject.transform;
            // Stores the winner's gem label for OnEndRewardGem to count up.
            WinUserGemLabel = _Player0._GemLabel;

            _WinEffect0.SetActive(true);
            _WinLabel0.gameObject.SetActive(true);
            
        }
        else
        {
            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(74);
            WinUserPos = _Player1._GemObject.transform;
            WinUserGemLabel = _Player1._GemLabel;

            _WinEffect1.SetActive(true);
           _WinLabel1.gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(1.5f);

        _FeeTotal = ENTRYFEE * 2;
        _GemCounter = GEMCREATECOUNT;
        _GemEndCounter = 0;

        _SoundTime = 1.0f;

        for (int i = 0; i < _GemCounter; i++)
        {
            GameObject rObject = Instantiate(MoveGemPrefab, MoveTargetObject.transform);
            rObject.transform.localPosition = Vector3.zero;
            UI_FlyGem rCmp = rObject.transform.GetChild(0).GetComponent<UI_FlyGem>();
            rCmp.Open(WinUserPos.position, OnEndRewardGem,0);

            float fPercent = 1.0f - ((float)i/ _GemCounter);
            int nCurGemCount = (int)(_FeeTotal * fPercent);

            GemTotalLabel.text = nCurGemCount.ToString();

            yield return new WaitForSeconds(_GemCreateTerm);
        }

        GemTotalLabel.text =  "0";
    }

    /// <summary>
    /// Counts the winner's label up in proportion to the landed gems: 5 of 20 gives 25. The last
    /// gem shows 100 and schedules the rematch offer 1 second later.
    /// </summary>
    void OnEndRewardGem(int id)
    {
        _GemEndCounter++;

        if (_GemEndCounter == _GemCounter)
        {
            WinUserGemLabel.text = _FeeTotal.ToString();

            Invoke("ShowReMatchButton", 1.0f);
        }
        else
        {
            float fRatio = ((float)_GemEndCounter / _GemCounter);
            int nGemCount = (int)(_FeeTotal * fRatio);
            WinUserGemLabel.text = nGemCount.ToString();
        }

        WinUserGemLabel.GetComponent<Animation>().Rewind();
        WinUserGemLabel.GetComponent<Animation>().Play("Button_Ani");

        _SoundTime += Time.deltaTime;
        if(_SoundTime > _SoundTerm)
        {
            _SoundTime = 0;
            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(95);
        }
    }

    //Rematch
    public DG.Tweening.DOTweenAnimation _ExitTween;

    /// <summary>
    /// Always shows the exit button first. It then stops if the opponent has left, reports a lost
    /// opponent connection through OnLeftRoom, or, when the user has fewer gems than the fee,
    /// offers the shop or closes the panel. Only after these checks does it reset both ready flags
    /// and open both rematch buttons.
    /// </summary>
    void ShowReMatchButton()
    {
        _ExitTween.DOPlayById("open");

        if (_LeftUser) return;

        if(ISingleton<BattleManager>.Instant._Player1.Connect == false)
        {
            OnLeftRoom(MonoSingleton<BM_cAppController>.Instance.GetLangString(84));
            return;
        }

        if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem < ENTRYFEE)
        {
            MonoSingleton<BM_cAppController>.Instance.OpenMsgBox("보석이 부족합니다.", "보석을 구입하시겠습니까?", BM_eMsgboxType.eMSG_YESNO, delegate ()
            {
                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
                MonoSingleton<BM_cAppController>.Instance.OpenShop(this.gameObject);
            }
           , delegate ()
           {
               Close();
           });

            return;
        }

        ISingleton<BattleManager>.Instant._Player0.Ready = false;
        ISingleton<BattleManager>.Instant._Player1.Ready = false;

        Player0ReadyButton.SetActive(true);
        Player0ReadyButton.GetComponent<UI_PVPRematchButton>().Open(ISingleton<BattleManager>.Instant._Player0);

        Player1ReadyButton.SetActive(true);
        Player1ReadyButton.GetComponent<UI_PVPRematchButton>().Open(ISingleton<BattleManager>.Instant._Player1);
        // Only the opponent's button shows the animated waiting dots.
        Player1ReadyButton.GetComponent<UI_PVPRematchButton>().StartWait();

        Player0ReadyButton.GetComponent<DOTweenAnimation>().DOPlayById("open");
        Player1ReadyButton.GetComponent<DOTweenAnimation>().DOPlayById("open");
    }

    /// <summary>
    /// Local player's rematch click: it clears player 0's win effect, marks the button and
    /// BattleManager ready, and restores the 50-gem stake label before checking whether both
    /// players are ready.
    /// </summary>
    public void OnClickRematchPlayer(GameObject _clickButton)
    {
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
        _clickButton.GetComponent<Animation>().Play("Button_Ani");

        _WinEffect0.SetActive(false);
        _WinLabel0.gameObject.SetActive(false);

        _clickButton.GetComponent<UI_PVPRematchButton>().SetReady();
        ISingleton<BattleManager>.Instant.Ready();
        _Player0._GemLabel.text = "50";

        CheckReady();
    }

    /// <summary>
    /// Opponent-ready notification. In lobby mode, it stops the roulette only when both players are
    /// already ready. In result mode, it mirrors OnClickRematchPlayer for player 1.
    /// </summary>
    public void OnReadyPlayer1()
    {

        if (_ShowLobby)
        {
            if (ISingleton<BattleManager>.Instant._Player0.Ready == false ||
                ISingleton<BattleManager>.Instant._Player1.Ready == false) return;

            _Player1._RouletteStop = true;
        }
        else
        {
            _WinEffect1.SetActive(false);
            _WinLabel1.gameObject.SetActive(false);

            Player1ReadyButton.GetComponent<UI_PVPRematchButton>().SetReady();
            _Player1._GemLabel.text = "50";

            CheckReady();
        }
    }

    /// <summary>
    /// Runs only once both players are ready. It disables and hides the exit button so no one can
    /// leave mid-transfer, closes both rematch buttons and starts the stake flight after 1 second.
    /// </summary>
    void CheckReady()
    {
        if (ISingleton<BattleManager>.Instant._Player0.Ready == false ||
            ISingleton<BattleManager>.Instant._Player1.Ready == false) return;

        _ExitTween.GetComponent<BoxCollider>().enabled = false;
        _ExitTween.DOPlayById("close");

        Player0ReadyButton.GetComponent<DOTweenAnimation>().DOPlayById("close");
        Player1ReadyButton.GetComponent<DOTweenAnimation>().DOPlayById("close");


        GemMove(1.0f);
    }

    /// <summary>
    /// Stops the roulette and shows the search-again dialog 1.5 seconds later; its OK button leaves
    /// the game through ON_CLICK_EXIT.
    /// </summary>
    public void NotFoundUser()
    {
        _Player1._RouletteStop = true;
        Invoke("OpenRefindGameDialog", 1.5f);
    }

    public void OpenRefindGameDialog()
    {
        MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(string.Empty, MonoSingleton<BM_cAppController>.Instance.GetLangString(92), BM_eMsgboxType.eMSG_OK, delegate ()
        {
            ON_CLICK_EXIT();
        }
        , null);
    }


    //Left
    bool _LeftUser;
    /// <summary>
    /// Marks the opponent as gone, so ShowReMatchButton stops early. It clears the opponent card
    /// and hides both rematch buttons.
    /// </summary>
    public void OnLeftRoom(string _Message)
    {
        _LeftUser = true;
        Debug.Log("OnLeftRoom1");
        _Player1.LeftUser();

        // Opens the exit button only while it is still parked off screen below y = -600.
        if(_ExitTween.transform.position.y < -600)
        _ExitTween.DOPlayById("open");

        _LeaveMessageBox.SetActive(true);
        _LeaveMessageBox.GetComponentInChildren<UILabel>().text = _Message;

        Player0ReadyButton.SetActive(false);
        Player1ReadyButton.SetActive(false);
    }
}
