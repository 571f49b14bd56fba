using UnityEngine;

public class UI_Lobby_PVPDrag : MonoBehaviour
{
    public float _RangeMin;
    public float _RangeMax;

    public float _Pos0;
    public float _Pos1;

    int nPos = 0;

    bool _Open = false;
    bool _CallMatchUI = false;

    public GameObject _PVPMatchPrefab;
    GameObject _PVPMatchUI;

    public UILabel _PrizeLabel;
    public UILabel _WinLabel;
    public UILabel _LoseLabel;
    public UILabel _FeeLabel;
    public UILabel _BattleLabel;
    public UILabel _FriendLabel;
    public UILabel _RankLabel;
    public UILabel _RankValueLabel;

    public UIPanel _ScrollPannel;

    void Start()
    {
        if (GetComponent<BackButtonListener>() != null)
        {
            GetComponent<BackButtonListener>().Open(Close);
        }

        _ScrollPannel.transform.localPosition = Vector3.zero;
    }

    void Close()
    {
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
        _Open = false;

        transform.parent.GetComponent<TweenAlpha>().PlayReverse();

        DG.Tweening.DOTweenAnimation[] anis = GetComponentsInChildren<DG.Tweening.DOTweenAnimation>();

        foreach (DG.Tweening.DOTweenAnimation ani in anis)
        {
            ani.DOPlayById("close");
        }
    }

    bool _bMove = false;

    public void OnCloseEnd()
    {
        _ScrollPannel.transform.localPosition = Vector3.zero;

        Vector2 tmpOffSet = _ScrollPannel.clipOffset;
        tmpOffSet.x = 0f;
        _ScrollPannel.clipOffset = tmpOffSet;

        if (_CallMatchUI)
        {
            _PVPMatchUI = Instantiate(Resources.Load<GameObject>("Prefab/Popup_PVPMatch"));
            _PVPMatchUI.transform.parent = transform.parent.parent.parent;
            _PVPMatchUI.GetComponent<UI_Lobby_PVPMatch>().OpenLobby();
        }

        if (!_Open)
        {
            transform.parent.parent.gameObject.SetActive(false);
            MonoSingleton<BM_cAppController>.Instance._PVPPlay = false;
        }
    }

    public void OnEnable()
    {
        _PrizeLabel.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.PVP_DRAG_PRIZE);
        _WinLabel.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.PVP_DRAG_WIN);
        _LoseLabel.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.PVP_DRAG_LOSE);
        _FeeLabel.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.PVP_DRAG_FEE);
        _BattleLabel.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.PVP_DRAG_BATTLE);
        _FriendLabel.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.PVP_DRAG_FRIEND);

        _RankLabel.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.PVP_DRAG_RANK);

		#if UNITY_ANDROID
		google.Instance.GetBattleRanking((int rank)=>
		{
			if(rank == 0)
			{
				_RankValueLabel.text = "-";
			}
			else
			{
				_RankValueLabel.text = rank.ToString();
			}
		});
		#endif

        _CallMatchUI = false;

        _Open = true;

        transform.parent.GetComponent<TweenAlpha>().ResetToBeginning();
        transform.parent.GetComponent<TweenAlpha>().PlayForward();
    }

    void OnDisable()
    {
        transform.localPosition = Vector3.zero;
    }

    public void ShowMatchUI()
    {
        _CallMatchUI = true;
        MonoSingleton<BM_cUIController>.Instance.ShowLobbyUI(false);
        Close();
    }
}
