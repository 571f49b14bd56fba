/*
 * A stage-select button showing the stage number, earned stars and a lock. Open assigns the index
 * and sets the lock and tween state; UpdateItem refreshes the display. A press on an unlocked
 * button plays an animation and particles, and a click stores the selection and loads the in-game
 * scene.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class UI_StageButton : BM_cButtonBase
{
	public int _StageIndex;
	public GameObject[] _StarImg;
	public GameObject _LockImg;
	public UILabel _Label;
    public DOTweenAnimation m_TweenAni;

    /// <summary>
    /// A stage with no stars is locked unless it is iProgressStageNum + 1. E.g. with progress 4,
    /// index 5 stays unlocked and its tween restarts.
    /// </summary>
    public void Open(int index)
    {
        _StageIndex = index;
        _Label.text = (_StageIndex + 1).ToString();

        foreach (GameObject star in _StarImg)
            star.SetActive(false);

        BM_sStageInfo StageInfo = MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[_StageIndex];

        if (StageInfo.iGetStar <= 0)
        {
            if (_StageIndex != MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 1)
            {
                _LockImg.SetActive(true);

                m_TweenAni.DOPause();
            }
            else
            {
                _LockImg.SetActive(false);

                m_TweenAni.DORestart();
            }
        }
        else
        {
            _LockImg.SetActive(false);

            m_TweenAni.DOPause();

            // iGetStar must not exceed the length of _StarImg.
            for (int i = 0; i < StageInfo.iGetStar; i++)
                _StarImg[i].SetActive(true);
        }
    }

    /// <summary>
    /// Applies the same lock and star rules as Open but leaves the tween untouched.
    /// </summary>
    public void UpdateItem()
    {
        _LockImg.SetActive(false);
        foreach (GameObject go in _StarImg)
            go.SetActive(false);

        BM_sStageInfo StageInfo = MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[_StageIndex];

        if (StageInfo.iGetStar <= 0)
        {
            if (_StageIndex != MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 1)
                _LockImg.SetActive(true);
        }
        else
        {
            for (int i = 0; i < StageInfo.iGetStar; i++)
                _StarImg[i].SetActive(true);
        }
    }

    protected override void pressButton()
    {
        // Locked buttons ignore presses; clickAction checks the lock again.
        if(_LockImg.activeSelf)
            return;

        GetComponent<Animation>().Play("Button_Ani");
        
        StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_CreateUIParticle(2, transform, 0f, 0f, 0f, 30, 5, 5));
    }

    public override IEnumerator clickAction()
    {
		if (_LockImg.activeSelf)
			yield break;
		
		MonoSingleton<BM_cAppController>.Instance.iSelStageNum = _StageIndex;
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(403);
        // Records the stage's stars and score as they stood before this play.
        MonoSingleton<BM_cAppController>.Instance.iSaveBeforePlayStar = MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[MonoSingleton<BM_cAppController>.Instance.iSelStageNum].iGetStar;
        MonoSingleton<BM_cAppController>.Instance.iSaveBeforeScore = MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[MonoSingleton<BM_cAppController>.Instance.iSelStageNum].iGetScore;
        StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_CreateUIParticle(3, transform, 0f, 0f, 0f, 100, 1f, 5));
        // Marks the run as non-PVP before loading the in-game scene.
        MonoSingleton<BM_cAppController>.Instance._PVPPlay = false;
        MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eINGAME, true);        
    }
}
