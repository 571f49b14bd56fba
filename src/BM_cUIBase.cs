/*
 * A base for popup windows that open and close with animation clips. OnEnable makes sure an
 * Animation component holds both clips. In the lobby it moves the window to y -1200, and in the
 * lobby and in-game it runs openWindow when bOpenedByButton is set. openWindow runs the subclass
 * hook BM_OpenWndAction, plays the open clip, waits its length plus 0.1 s, then calls
 * OnOpenAction. Outside in-game it also sets the camera drag flag, locates the modal, sets the
 * current mode and refreshes language sprites. closeWindow plays the close clip and waits per
 * scene; for a lobby PVP result with an empty stack it fades out and hides the modal background.
 */
using UnityEngine;
using System.Collections;


public class BM_cUIBase : MonoBehaviour
{
	/// <summary>
	/// Of these values, only eLOBBYORWORLDMAP is checked, in openWindow, where it makes the window
	/// set the controller's eCurrentMode.
	/// </summary>
	public enum _eUILoadedScene
	{
		eNONE		= 0,
		eLOBBYORWORLDMAP= 1,
		eINGAME			= 2
	}
	
	public BM_eWindowMode	eUIMode;
	public _eUILoadedScene	eLoadScene;
	public AnimationClip	aclWndOpen;
	public AnimationClip	aclWndClose;
	/// <summary>
	/// When false, OnEnable skips openWindow, so no open clip plays and OnOpenAction is not called.
	/// </summary>
	public bool				bOpenedByButton = true;

	protected virtual void Awake()
	{

	}
	
	/// <summary>
	/// Cached in OnEnable and cleared in OnDisable.
	/// </summary>
	Transform 				trThis;

	/// <summary>
	/// Kept out of Unity serialization; OnEnable fetches it again each time.
	/// </summary>
	[System.NonSerialized]
	public Animation 		cUIAnim;

	public GameObject modalCancel;

	public virtual void OnEnable()
	{
		if( trThis == null )
			trThis = transform;
		
		// Both clips must be assigned. Each is added only when missing by name, so enabling the
		// window again adds no duplicates.
		if( GetComponent<Animation>() == null )
			gameObject.AddComponent<Animation>();

		cUIAnim = GetComponent<Animation>();
		
		if( cUIAnim.GetClip(aclWndOpen.name) == null )
			cUIAnim.AddClip(aclWndOpen, aclWndOpen.name);
		if( cUIAnim.GetClip(aclWndClose.name) == null )
			cUIAnim.AddClip(aclWndClose, aclWndClose.name);

		// The clips then play only when openWindow or closeWindow call Play.
		cUIAnim.playAutomatically = false;
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_Lobby":
                // Only the lobby resets the position; scenes other than the two listed never open
                // automatically.
                trThis.localPosition = new Vector3(0f, -1200, 0);
                if (bOpenedByButton)
			        StartCoroutine(openWindow());
                break;
            case "0_InGame":
                if (bOpenedByButton)
                    StartCoroutine(openWindow());
                break;
        }
	}

    public GameObject goBookL;
    public GameObject goBookR;

	public GameObject goModal;

	public virtual void OnDisable()
	{
		trThis = null;
		cUIAnim = null;
	}

	public bool bLinkeUI;
	public IEnumerator openWindow()
	{
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_InGame":

                // An early return here also skips OnOpenAction.
                if (cUIAnim.isPlaying == true)
                    yield break;

                // The subclass hook finishes before the open clip starts.
                yield return StartCoroutine(BM_OpenWndAction());

                cUIAnim.Play(aclWndOpen.name);
                yield return new WaitForSeconds(aclWndOpen.length + 0.1f);
                break;
            default:
                if (cUIAnim.isPlaying == true)
                    yield break;

                // 강제로 월드맵으로 고정
                MonoSingleton<BM_cUIController>.Instance.bCamDragMoveValid = true;
                
                // Falls back to the controller's ModalStack when no modal is assigned.
                if (goModal == null)
                    goModal = MonoSingleton<BM_cUIController>.Instance.transform.Find("ModalStackPanel/ModalStack").gameObject;

                TweenAlpha twModal = goModal.GetComponent<TweenAlpha>();

                if (eLoadScene == _eUILoadedScene.eLOBBYORWORLDMAP)
                    MonoSingleton<BM_cUIController>.Instance.eCurrentMode = eUIMode;

                yield return StartCoroutine(BM_OpenWndAction());

                // Refreshes language sprites only on selectors that are active and enabled.
                for (int i = 0; i < BM_cAtlasSelector.lAtlasSelect.Count; i++)
                {
                    if (BM_cAtlasSelector.lAtlasSelect[i].isActiveAndEnabled)
                        BM_cAtlasSelector.lAtlasSelect[i].SetSpriteByLang();
                }


                cUIAnim.Play(aclWndOpen.name);
                yield return new WaitForSeconds(aclWndOpen.length + 0.1f);
                // Reset only on this branch, after the open clip has had time to finish.
                bLinkeUI = false;
                break;
        }

        // Reached only after the open clip's wait; the early returns above skip it.
        OnOpenAction();
	}

    public virtual void OnOpenAction()
    {
    }

    public virtual IEnumerator BM_OpenWndAction()
    {
        yield return null;
    }

	public virtual IEnumerator closeWindow()
	{
		// Returns without playing the close clip if any clip is still playing.
		if(cUIAnim.isPlaying)
			yield break;
		cUIAnim.Play(aclWndClose.name);
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_Lobby": 
                // A lobby PVP result waits twice: length minus 0.1 s here, then length plus 0.1 s
                // below; e.g. a 0.5 s clip waits 0.4 s, then 0.6 s.
                yield return new WaitForSeconds(aclWndClose.length - 0.1f);
                if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode == BM_eWindowMode.ePVP_RESULT)
                {
                    // 강제로 월드맵으로 고정시켜 둔 PVP UI 이므로 처리
                    MonoSingleton<BM_cUIController>.Instance.bCamDragMoveValid = false;
                    // The modal background fades and hides only when stkBase is empty; each branch
                    // hides it once the reverse tween finishes.
                    if (MonoSingleton<BM_cAppController>.Instance.stkBase.Count < 1)
                    {
                        if (this is BM_cShopUI)
                        {
                            MonoSingleton<BM_cUIController>.Instance.goModalBG.GetComponent<TweenAlpha>().PlayReverse();
                            EventDelegate.Add(MonoSingleton<BM_cUIController>.Instance.goModalBG.GetComponent<TweenAlpha>().onFinished, () =>
                            {
                                MonoSingleton<BM_cUIController>.Instance.goModalBG.SetActive(false);
                            });
                        }
                        else
                        {
                            MonoSingleton<BM_cUIController>.Instance.goModalBG.GetComponent<TweenAlpha>().PlayReverse();
                            EventDelegate.Add(MonoSingleton<BM_cUIController>.Instance.goModalBG.GetComponent<TweenAlpha>().onFinished, () =>
                            {
                                MonoSingleton<BM_cUIController>.Instance.goModalBG.SetActive(false);
                            });
                        }
                    }
                    yield return new WaitForSeconds(aclWndClose.length + 0.1f);
                }
                break;
            case "0_InGame":
                yield return new WaitForSeconds(aclWndClose.length + 0.1f);
                break; 
            default:
                break;
        }

	}
}
