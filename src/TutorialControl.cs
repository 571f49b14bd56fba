using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 스테이지 튜토리얼: data/Tutorial 의 단계를 차례로 보여준다.
/// 단계마다 가리키는 두 쿠키 말고는 UI 레이어의 "Col" 로 덮어 터치를 막고 (BM_cTouch),
/// 가리킨 쿠키가 움직이면 그 단계를 닫는다 (BM_cCookie 는 _Show 동안 이동을 멈추고 기다린다).
/// </summary>
public class TutorialControl : MonoSingleton<TutorialControl>
{
    public bool _Use;
    public bool _Show;

    // 한 단계: 글 (GetLangString 번호) 과 가리키는 이동 (iRow1, iCol1) -> (iRow2, iCol2)
    struct _sTutorialStep
    {
        public int iText;
        public int iRow1, iCol1, iRow2, iCol2;
    }

    readonly List<_sTutorialStep> m_lStep = new List<_sTutorialStep>();
    int m_iStep;
    GameObject m_goStep;

    // 이 스테이지가 가르치는 단계가 있고 아직 깨지 않았으면 튜토리얼을 켠다
    public void Check()
    {
        int iStage = MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum;
        string[,] astrData;
        BM_cFileManager.BM_CSVFileReader(out astrData, "data/Tutorial");

        m_lStep.Clear();
        for (int i = 1; i <= astrData.GetUpperBound(0); i++)
        {
            if (int.Parse(astrData[i, 0]) != iStage + 1)
                continue;
            _sTutorialStep sStep = new _sTutorialStep();
            sStep.iText = int.Parse(astrData[i, 1]);
            sStep.iRow1 = int.Parse(astrData[i, 2]);
            sStep.iCol1 = int.Parse(astrData[i, 3]);
            sStep.iRow2 = int.Parse(astrData[i, 4]);
            sStep.iCol2 = int.Parse(astrData[i, 5]);
            m_lStep.Add(sStep);
        }

        m_iStep = 0;
        _Show = false;
        _Use = m_lStep.Count > 0 && MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[iStage].iGetStar == 0;
    }

    // 판이 멈췄을 때: 다음 단계를 보여주고, 단계가 끝났으면 튜토리얼을 끈다
    public void Process()
    {
        if (!_Use || _Show)
            return;

        if (m_iStep >= m_lStep.Count)
        {
            _Use = false;
            return;
        }

        BM_ShowStep(m_lStep[m_iStep]);
    }

    void BM_ShowStep(_sTutorialStep sStep)
    {
        BM_cGameController cGame = MonoSingleton<BM_cGameController>.Instance;
        BM_cUI_Ingame cUI = MonoSingleton<BM_cUI_Ingame>.Instance;

        m_goStep = new GameObject("Tutorial");
        m_goStep.transform.parent = cUI.transform;
        UILabel lbText = new GameObject("TutorialText").AddComponent<UILabel>();
        lbText.transform.parent = m_goStep.transform;
        lbText.text = MonoSingleton<BM_cAppController>.Instance.GetLangString(sStep.iText);

        // 가리키는 두 칸 말고 판의 모든 쿠키를 UI 카메라 쪽에서 덮는다
        for (int iRow = cGame.m_iStartTile2; iRow < cGame.m_iStartTile2 + 9; iRow++)
        {
            for (int iCol = cGame.m_iStartTile1; iCol < cGame.m_iStartTile1 + 9; iCol++)
            {
                if (cGame.m_acCookie[iRow, iCol] == null || (iRow == sStep.iRow1 && iCol == sStep.iCol1) || (iRow == sStep.iRow2 && iCol == sStep.iCol2))
                    continue;

                Vector3 v3Screen = cGame._3DCamera.WorldToScreenPoint(cGame.m_acCookie[iRow, iCol].transform.position);
                GameObject goCol = new GameObject("Col");
                goCol.layer = LayerMask.NameToLayer("UI");
                goCol.transform.parent = m_goStep.transform;
                goCol.transform.position = cUI._UICamera.ScreenToWorldPoint(new Vector3(v3Screen.x, v3Screen.y, 1f));
                goCol.AddComponent<BoxCollider>().size = new Vector3(0.01f, 0.01f, 1f);
            }
        }

        _Show = true;
    }

    void Update()
    {
        if (!_Show)
            return;

        // 스테이지를 떠나 단계 창이 씬과 함께 사라졌거나, 스테이지가 끝났으면 튜토리얼을 닫는다
        if (m_goStep == null || MonoSingleton<BM_cGameController>.Instance.m_bCheckGameEnd || MonoSingleton<BM_cGameController>.Instance.iGameEnd != 0)
        {
            Destroy(m_goStep);
            _Show = false;
            _Use = false;
            return;
        }

        // 가리킨 이동이 시작되면 단계를 닫는다
        _sTutorialStep sStep = m_lStep[m_iStep];
        BM_cCookie cCookie = MonoSingleton<BM_cGameController>.Instance.m_acCookie[sStep.iRow1, sStep.iCol1];
        if (cCookie != null && cCookie.bMoving)
        {
            Destroy(m_goStep);
            m_iStep++;
            _Show = false;
        }
    }
}
