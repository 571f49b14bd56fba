using UnityEngine;

/// <summary>
/// Fills the stage-success labels from language strings each time the object is enabled.
/// </summary>
public class UI_StageSuccess : MonoBehaviour
{
	public UILabel m_lbStageText;
	public UILabel m_lbNextStage;
	public UILabel m_lbRetryStage;

	void OnEnable()
	{
		m_lbStageText.text = MonoSingleton<BM_cAppController>.Instance.GetLangString(41);
		m_lbNextStage.text = MonoSingleton<BM_cAppController>.Instance.GetLangString(40);
		m_lbRetryStage.text = MonoSingleton<BM_cAppController>.Instance.GetLangString(57);
	}
}
