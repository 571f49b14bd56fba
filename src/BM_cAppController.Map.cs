using UnityEngine;

/// <summary>
/// 맵 (타일) 데이터
/// </summary>
public partial class BM_cAppController : MonoSingleton<BM_cAppController>
{
    public void BM_Init_TileData(ref _sTileInfo sTile)
    {
        throw new System.NotImplementedException();
    }

    public void BM_LoadMapData(ref _sTileInfo[,] asTile, int iStageNum)
    {
        throw new System.NotImplementedException();
    }
}
