/*
 * Shows a stage's scripted dialogue. BM_StartTalk loads the talk table once, then BM_CoTalk walks
 * the stage's lines, placing portraits, typing text through TalkTween and waiting for a tap. The
 * button handlers only set flags that these coroutines poll, and OnDisable clears the flags so
 * each opening starts fresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using DG.Tweening;

public class BM_cIngameTalk : MonoBehaviour
{

	private bool bSkipText;
	private bool bSkipTalk;
	private bool bNextTalk;
	private bool bEndTalk;
	
	private Vector2 v2LeftImgDefault;
	private Vector2 v2RightImgDefault;
	/// <summary>
	/// Not serialized, so the Inspector cannot change these. The speaker uses depth 2 and the
	/// waiting portrait depth 0 unless code sets them.
	/// </summary>
	[System.NonSerialized]
	public int iTalkDepth = 2, iWaitDepth;

	public GameObject goModal;
	public UITexture cLeftImg;
	public UITexture cRightImg;
	public GameObject goFingerNextText;
	public UILabel lbName;
	public UILabel lbText;
	public float fUpPos = 30.0f;
    
    public List<_sScnarioTalk>[] lTalkList;
    private List<int>[] lTalkData;
    private List<_sScnarioTalk> lTalkWorldList;

    /// <summary>
    /// iPos 0 makes the left portrait the speaker, and any other value the right one. The speaker
    /// gets iTalkDepth and is raised by fUpPos from its default; the other side drops to iWaitDepth
    /// and returns to its default position, keeping its previous texture.
    /// </summary>
    private void SetTalkCharImage( int iPos, int iTeam, int iCharIndex, int iTalkIndex = 0, int iBossStageNum = -1, int iBossMapNum = 0 )
    {
        if( iPos == 0 )
		{
			cLeftImg.depth = iTalkDepth;

			// Team 0 uses the character sprite at iCharIndex and team 1 the boss sprite; any other
			// team leaves the texture unchanged.
			switch( iTeam )
			{
                case 0:
					cLeftImg.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[iCharIndex].texture;
					break;

				case 1:
					cLeftImg.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharBoss.texture;
					break;
			}
			
            cLeftImg.transform.localPosition = new Vector3(v2LeftImgDefault.x, v2LeftImgDefault.y + fUpPos, 0.0f);

            cRightImg.depth = iWaitDepth;
			cRightImg.transform.localPosition = v2RightImgDefault;
		}
		else
		{
			cLeftImg.depth = iWaitDepth;
			cLeftImg.transform.localPosition = v2LeftImgDefault;

			cRightImg.depth = iTalkDepth;

			switch( iTeam )
			{
                case 0:
					cRightImg.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[iCharIndex].texture;
					break;

				case 1:
                    cRightImg.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharBoss.texture;
					break;
			}

            cRightImg.transform.localPosition = new Vector3(v2RightImgDefault.x, v2RightImgDefault.y + fUpPos, 0.0f);
        }
    }

	/// <summary>
	/// Ends the whole dialogue: TalkTween, FingerAnimation and the BM_CoTalk loop all stop when
	/// they see bSkipTalk.
	/// </summary>
	public void BTN_SKIP()
	{
		bSkipTalk = true;
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf( (int)BM_eSFXkind.eBUTTON, 0.0f );
	}

	/// <summary>
	/// One tap has two meanings: while text is still typing it reveals the rest, and once a line is
	/// complete it advances.
	/// </summary>
	public void BTN_SKIPTEXT()
	{
        if (bEndTalk)
        {
            bNextTalk = true;
        }
        else
        {
            bSkipText = true;
        }
	}

    /// <summary>
    /// Types one step every 0.02 s. A tag starting with '[' is copied whole, 3 characters for "[-"
    /// and 8 otherwise, so the label never shows half a tag. The label itself is only updated on
    /// plain characters.
    /// </summary>
    private IEnumerator TalkTween(string strTalk)
	{
		char[] arCharTalk = strTalk.ToCharArray();
		int iStringIdx = 0;
		StringBuilder strText = new StringBuilder();

		while( iStringIdx < arCharTalk.Length )
		{
            if (bSkipTalk)
            {
                yield break;
            }

			// Skipping appends the rest in one go, and the label is set after the loop.
			if( bSkipText == true )
			{
				for( int i = iStringIdx; i < arCharTalk.Length; ++i )
				{
					strText.Append( arCharTalk[ i ] );
				}

				break;
			}

			if( arCharTalk[ iStringIdx ] == '[' )
			{
				if( arCharTalk[ iStringIdx + 1 ] == '-' )
				{
					for( int i = iStringIdx; i < iStringIdx + 3; ++i )
					{
						strText.Append( arCharTalk[ i ] );
					}

					iStringIdx += 3;
				}
				else
				{
					for( int i = iStringIdx; i < iStringIdx + 8; ++i )
					{
						strText.Append( arCharTalk[ i ] );
					}

					iStringIdx += 8;
				}
			}
			else
			{
				strText.Append( arCharTalk[ iStringIdx ] );
				lbText.text = strText.ToString();

				iStringIdx++;
			}

			yield return new WaitForSeconds( 0.02f );
		}

		if( bSkipText == true )
		{
			lbText.text = strText.ToString();
		}
	}
	
	/// <summary>
	/// Alternates finger frames 0 and 1, showing 0 for 0.2 s and 1 for 0.4 s, until the finger is
	/// hidden or the line is advanced or skipped.
	/// </summary>
	private IEnumerator FingerAnimation()
	{
		int iAnimIndex = 0;
		float fWatiSec = 0.0f;

		while( goFingerNextText.activeInHierarchy )
		{
            if( bNextTalk || bSkipTalk )
            {
                yield break;
            }

			goFingerNextText.GetComponent<UISprite>().spriteName = MonoSingleton<BM_cAppController>.Instance.StrbString( new object[] { "UI_Ingame_Finger_", iAnimIndex } );
			
			if( iAnimIndex == 0 )
			{
				fWatiSec = 0.2f;
			}
			else
			{
				fWatiSec = 0.4f;
			}

			yield return new WaitForSeconds( fWatiSec );

			iAnimIndex++;

			if( iAnimIndex > 1 )
			{
				iAnimIndex = 0;
			}
		}
	}

	/// <summary>
	/// Default positions are captured before any talk so that raised portraits can be reset to
	/// them.
	/// </summary>
	void Awake()
	{
		v2LeftImgDefault = cLeftImg.transform.localPosition;
		v2RightImgDefault = cRightImg.transform.localPosition;
	}

	// 스테이지의 대화 (data/Talk: 한 줄에 한 마디 STAGE, POS, TEAM, CHAR, NAME, TEXT) 가 있으면 창을 열어 차례로 보여 준다.
	// 다 보거나 건너뛰면 (BTN_SKIP) 창을 닫고 BM_cUI_Ingame.EndTalkEvent 로 돌아간다. 대화가 없으면 (PVP 스테이지도) false
	public bool BM_StartTalk(int iStageNum)
	{
		if (MonoSingleton<BM_cGameController>.Instance._PVPMode)
			return false;

		// Parsed only on first use. Row 0 is skipped as a header, and the 1-based stage column
		// becomes the 0-based index that iStageNum is used as.
		if (lTalkList == null)
		{
			string[,] astrData;
			BM_cFileManager.BM_CSVFileReader(out astrData, "data/Talk");
			lTalkList = new List<_sScnarioTalk>[BM_cGameController.eC_MaxStage];
			for (int i = 1; i <= astrData.GetUpperBound(0); i++)
			{
				int iStage = int.Parse(astrData[i, 0]) - 1;
				_sScnarioTalk sTalk = new _sScnarioTalk();
				sTalk.iPos = int.Parse(astrData[i, 1]);
				sTalk.iTeam = int.Parse(astrData[i, 2]);
				sTalk.iCharIndex = int.Parse(astrData[i, 3]);
				sTalk.iName = int.Parse(astrData[i, 4]);
				sTalk.iText = int.Parse(astrData[i, 5]);
				if (lTalkList[iStage] == null)
					lTalkList[iStage] = new List<_sScnarioTalk>();
				lTalkList[iStage].Add(sTalk);
			}
		}

		if (lTalkList[iStageNum] == null)
			return false;

		gameObject.SetActive(true);
		StartCoroutine(BM_CoTalk(lTalkList[iStageNum]));
		return true;
	}

	private IEnumerator BM_CoTalk(List<_sScnarioTalk> lTalk)
	{
		for (int i = 0; i < lTalk.Count && !bSkipTalk; i++)
		{
			bSkipText = false;
			bNextTalk = false;
			bEndTalk = false;
			SetTalkCharImage(lTalk[i].iPos, lTalk[i].iTeam, lTalk[i].iCharIndex);
			lbName.text = MonoSingleton<BM_cAppController>.Instance.GetLangString(lTalk[i].iName);
			lbText.text = string.Empty;
			yield return StartCoroutine(TalkTween(MonoSingleton<BM_cAppController>.Instance.GetLangString(lTalk[i].iText)));

			// From here on, BTN_SKIPTEXT advances to the next line instead of revealing text.
			bEndTalk = true;
			goFingerNextText.SetActive(true);
			Coroutine coFinger = StartCoroutine(FingerAnimation());
			while (!bNextTalk && !bSkipTalk)
				yield return null;
			StopCoroutine(coFinger);
			goFingerNextText.SetActive(false);
		}

		// EndTalkEvent is called before the object is deactivated; deactivation then triggers
		// OnDisable, which clears the flags.
		MonoSingleton<BM_cUI_Ingame>.Instance.EndTalkEvent();
		gameObject.SetActive(false);
	}

	void OnEnable()
	{
        goFingerNextText.SetActive(false);
        goModal.GetComponent<TweenAlpha>().PlayForward();
    }

	void OnDisable()
	{
        bEndTalk = false;
        bSkipText = false;
        bSkipTalk = false;
        bNextTalk = false;
	}

}
