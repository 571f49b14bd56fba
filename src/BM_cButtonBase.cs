/*
 * Base for NGUI buttons that turns OnPress and OnClick messages into virtual hooks: a press plays
 * Button_Ani on goButtonImg when it has an Animation component, and a click starts clickAction as
 * a coroutine for subclasses to override.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// NGUI 버튼 공통 (누름, 뗌, 클릭)
/// </summary>
public class BM_cButtonBase : MonoBehaviour
{
    public BM_eWindowMode eActivateState;
    public BM_cUIBase cConnectedUI;
    public GameObject goButtonImg;

    public virtual void OnPress(bool bPress)
    {
        if (bPress)
            pressButton();
        else
            leaveButton();
    }

    void OnClick()
    {
        StartCoroutine(clickAction());
    }

    public virtual IEnumerator clickAction()
    {
        yield return null;
    }

    protected virtual void pressButton()
    {
        if (goButtonImg != null && goButtonImg.GetComponent<Animation>() != null)
            goButtonImg.GetComponent<Animation>().Play("Button_Ani");
    }

    protected virtual void leaveButton()
    {
    }
}
