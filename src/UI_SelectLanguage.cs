/*
 * Shows a language picker. OnEnable builds one button per language from the atlas, and a click
 * sets the language and reloads the lobby scene. Close plays the panel tween backward, and
 * OnTweenComplete deactivates the panel only after a close.
 */
using UnityEngine;

public class UI_SelectLanguage : MonoBehaviour
{
    public GameObject _ButtonPrefab;
    public UISprite _Title;
    public GameObject _GridGroup;
    public UIAtlas m_LanguageAtlas;

    private bool m_isClose;

    // Use this for initialization
    void Start()
    {
        if (GetComponent<BackButtonListener>() != null)
            GetComponent<BackButtonListener>().Open(Close);
    }

	void OnEnable()
    {
        // The atlas sprite order must match the language enum, because the enum value indexes the
        // atlas list.
        _Title.spriteName = m_LanguageAtlas.spriteList[(int)MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.eLanguage].name;

       m_isClose = false;

        // Builds 17 buttons named by index, so OnClickButton can parse the name back into the
        // language enum. Press runs the shared button animation, and click passes the button
        // object itself.
        for (int i = 0; i < 17; i++)
        {
            GameObject rObject = Instantiate(_ButtonPrefab, _GridGroup.transform);
            rObject.name = i.ToString();
            UISprite sprite = rObject.transform.GetChild(0).GetChild(0).GetComponent<UISprite>();
            sprite.atlas = m_LanguageAtlas;
            sprite.spriteName = m_LanguageAtlas.spriteList[i].name;
            sprite.MakePixelPerfect();

            UIEventTrigger sTrigger = rObject.GetComponent<UIEventTrigger>();
            EventDelegate sPressDelegate = new EventDelegate(MonoSingleton<BM_cUIController>.Instance, "UIButtonAni");
            sPressDelegate.parameters[0].obj = rObject;
            sTrigger.onPress.Add(sPressDelegate);

            EventDelegate sClickDelegate = new EventDelegate(this, "OnClickButton");
            sClickDelegate.parameters[0].obj = rObject;
            sTrigger.onClick.Add(sClickDelegate);
        }

        _GridGroup.GetComponent<UIGrid>().Reposition();
        
        GetComponent<DG.Tweening.DOTweenAnimation>().DORestart(false);
    }

    /// <summary>
    /// Destroys the generated buttons so that the next OnEnable does not add a second set.
    /// </summary>
    void OnDisable()
    {
        for (int i = 0; i < _GridGroup.transform.childCount; i++ )
        {
            Destroy(_GridGroup.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Button name 3, for example, selects language enum value 3.
    /// </summary>
    public void OnClickButton(GameObject i_rButton)
    {
        int nLanguage = int.Parse(i_rButton.name);

        MonoSingleton<BM_cAppController>.Instance.BM_SetLanguage((BM_eLocalizeType)nLanguage);
        MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eLOBBY, true);
    }

    public void Close()
    {
        m_isClose = true;
        GetComponent<DG.Tweening.DOTweenAnimation>().DOPlayBackwards();
    }

    /// <summary>
    /// m_isClose keeps the finished open tween from hiding the panel.
    /// </summary>
    public void OnTweenComplete()
    {
        if(m_isClose)
            gameObject.SetActive(false);
    }
}
