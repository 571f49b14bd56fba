/*
 * Loads the lobby or in-game scene, optionally fading out first, and keeps the fade level in the
 * public fFadeAlpha. BM_GoLoading sets the app controller's bLoadingScene flag before its
 * coroutine starts, so any further request while that flag is set returns without loading;
 * ReverseFade fades the level back to zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// 씬 전환 (페이드, 로딩)
/// </summary>
public class BM_cSceneController : MonoSingleton<BM_cSceneController>
{
    public enum BM_eSceneState
    {
        eLOBBY,
        eINGAME
    }

    public enum eWorldMapSetType
    {
        eNONE,
        eINGAME
    }

    public const float FADE_TIME = 0.5f;

    public eWorldMapSetType eWorldmapType;
    public bool _NoLodingImage;
    public bool bReplayNoheart;
    public float fFadeAlpha;

    public void ReverseFade()
    {
        StartCoroutine(BM_CoFade(0f));
    }

    public void BM_GoLoading(BM_eSceneState eScene, bool bFade = false)
    {
        if (MonoSingleton<BM_cAppController>.Instance.bLoadingScene)
            return;

        MonoSingleton<BM_cAppController>.Instance.bLoadingScene = true;
        StartCoroutine(BM_CoGoLoading(eScene, bFade));
    }

    IEnumerator BM_CoGoLoading(BM_eSceneState eScene, bool bFade)
    {
        if (bFade)
            yield return StartCoroutine(BM_CoFade(1f));

        string strScene = eScene == BM_eSceneState.eINGAME ? "0_InGame" : "0_Lobby";
        MonoSingleton<BM_cAppController>.Instance.strSceneName = strScene;
        _NoLodingImage = false;
        SceneManager.LoadScene(strScene);
    }

    IEnumerator BM_CoFade(float fTarget)
    {
        float fFrom = fFadeAlpha;
        // Starts from wherever the last fade left the alpha, so a fade begun midway continues from
        // that level; going 0 to 1, a frame at fTime 0.25 gives 0.5.
        for (float fTime = 0f; fTime < FADE_TIME; fTime += Time.deltaTime)
        {
            fFadeAlpha = Mathf.Lerp(fFrom, fTarget, fTime / FADE_TIME);
            yield return null;
        }
        // The loop exits before fTime reaches FADE_TIME, so this sets the exact target.
        fFadeAlpha = fTarget;
    }
}
