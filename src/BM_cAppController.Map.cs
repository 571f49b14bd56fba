using UnityEngine;
using System.Reflection;

/// <summary>
/// 맵 (타일) 데이터
/// </summary>
public partial class BM_cAppController : MonoSingleton<BM_cAppController>
{
    public const string MAP_DATA_PATH = "data/Map/Stage";
    public const string PVP_MAP_DATA_PATH = "data/Map/PVP";

    // 빈 칸: 모든 층이 0 (BM_SettingMapData 는 다 0 인 칸을 그리지 않고, BM_IsBlockTile 은 i1W_1 == 0 을 막힌 칸으로 본다)
    public void BM_Init_TileData(ref _sTileInfo sTile)
    {
        sTile = new _sTileInfo();
    }

    // 스테이지 맵: Resources/data/Map/Stage{스테이지 번호 1부터}.csv 를 BM_cFileManager.BM_CSVFileReader 로 읽는다.
    // PVP 는 iStageNum 이 m_asPVPGameManager 의 줄: 그 줄의 맵 번호 (iMapNum) 의 Map/PVP{n}.csv (여러 줄이 한 맵을 쓸 수 있다).
    // 형식: _sTileInfo 의 필드 이름 한 줄 (예 "i1W_1,"), 그 밑에 맵 세로 줄 수만큼 한 줄에 가로 칸 수의 값 (y 0 부터, x 0 부터).
    // 필드마다 이 묶음을 되풀이하고, 적지 않은 필드는 0 (BM_Init_TileData). '#' 로 시작하는 줄은 설명.
    public void BM_LoadMapData(ref _sTileInfo[,] asTile, int iStageNum)
    {
        string[,] astrData;
        if (MonoSingleton<BM_cGameController>.Instance._PVPMode)
            BM_cFileManager.BM_CSVFileReader(out astrData, StrbString(PVP_MAP_DATA_PATH, m_asPVPGameManager[iStageNum].iMapNum));
        else
            BM_cFileManager.BM_CSVFileReader(out astrData, StrbString(MAP_DATA_PATH, iStageNum + 1));
        if (astrData == null)
        {
            Debug.Log("에러!!!! 맵 데이터 없음 : " + (iStageNum + 1));
            return;
        }

        int iMapH = asTile.GetLength(0);
        int iMapW = asTile.GetLength(1);
        FieldInfo fiField = null;
        int iRow = 0;

        for (int i = 0; i <= astrData.GetUpperBound(0); i++)
        {
            string strHead = astrData[i, 0].Trim();
            if (strHead.Length == 0 || strHead.StartsWith("#"))
                continue;

            int iValue;
            if (!int.TryParse(strHead, out iValue))
            {
                fiField = typeof(_sTileInfo).GetField(strHead);
                if (fiField == null)
                    Debug.Log("에러!!!! 맵 데이터 필드 이름 : " + strHead);
                iRow = 0;
                continue;
            }

            if (fiField != null && iRow < iMapH)
            {
                for (int iCol = 0; iCol < iMapW && iCol <= astrData.GetUpperBound(1); iCol++)
                {
                    if (!int.TryParse(astrData[i, iCol].Trim(), out iValue) || iValue == 0)
                        continue;

                    object objTile = asTile[iRow, iCol];
                    fiField.SetValue(objTile, iValue);
                    asTile[iRow, iCol] = (_sTileInfo)objTile;
                }
            }
            iRow++;
        }
    }
}
