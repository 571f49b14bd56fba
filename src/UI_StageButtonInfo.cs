using UnityEngine;

/// <summary>
/// Shows a stage's number, stars and lock, using the same rules as the stage button but with no
/// input, tween or scene change.
/// </summary>
public class UI_StageButtonInfo : MonoBehaviour
{
	public GameObject[] 	_StarImg;
	public GameObject 		_LockImg;
	public UILabel 			_Label;

	/// <summary>
	/// Remembered so UpdateItem can refresh without an index.
	/// </summary>
	int m_Stage;
	public void Open(int _stage)
	{
		m_Stage = _stage;
		_Label.text = (_stage+1).ToString();
		_LockImg.SetActive(false);
		
		foreach(GameObject go in _StarImg)
			go.SetActive(false);
		
		BM_sStageInfo StageInfo = MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[_stage];
		if(StageInfo.iGetStar <= 0)
		{
			// With no stars, only the stage after iProgressStageNum stays unlocked.
			if(_stage != MonoSingleton<BM_cAppController>.Instance.iProgressStageNum+1)
				_LockImg.SetActive(true);
		}
		else
		{
			// The star count must not exceed the length of _StarImg.
			for(int i = 0; i < StageInfo.iGetStar; i++)
				_StarImg[i].SetActive(true);
		}		
	}
    
    public void UpdateItem()
    {
        _LockImg.SetActive(false);
        foreach (GameObject go in _StarImg)
            go.SetActive(false);


        var _stage = m_Stage;
        BM_sStageInfo StageInfo = MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[_stage];

        if (StageInfo.iGetStar <= 0)
        {
            if (_stage != MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 1)
                _LockImg.SetActive(true);
        }
        else
        {
            for (int i = 0; i < StageInfo.iGetStar; i++)
                _StarImg[i].SetActive(true);
        }

    }
}
