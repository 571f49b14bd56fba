using UnityEngine;

/// <summary>
/// 스테이지 실패시 보여지는 UI
/// </summary>
public class UI_Popup_Stage_Fail : MonoBehaviour
{

    public UILabel m_lbDesc;         ///< Description
    public UILabel m_lbDescMove;     ///< Description 
    public UILabel m_lbDescBuy;      ///< Description

    /// <summary>
    /// 오브젝트 활성화  시에 호출된다.
    /// </summary>
    void OnEnable()
    {
        // The texts are reloaded on every activation, so the popup shows the current language each
        // time it appears.
        m_lbDesc.text       = MonoSingleton<BM_cAppController>.Instance.GetLangString(39);
        m_lbDescMove.text   = MonoSingleton<BM_cAppController>.Instance.GetLangString(48);
        m_lbDescBuy.text    = MonoSingleton<BM_cAppController>.Instance.GetLangString(49);
    }
}
