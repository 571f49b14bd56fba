/*
 * Modal popup that shows a title and message, enables one set of buttons for its BM_eMsgboxType,
 * and fires caller callbacks from those buttons or from dismissal. BM_OpenMsgBox needs the labels
 * Awake has cached; it registers the popup in the app controller's lMsgBox list and raises
 * bOpenMsgBox. Each Click method sets bInvokedYes where relevant, runs its delegate, nulls it and
 * goes to CloseMsgBox. CloseMsgBox resumes play in the game scene and calls ClosePopup unless
 * bWaitClose is set. ClosePopup fires the dismissal callbacks only if no positive choice was made,
 * unregisters the popup and destroys it after its closing animations.
 */
using UnityEngine;

/// <summary>
/// 메세지 박스
/// </summary>
public class BM_cMessageBox : MonoBehaviour
{
	/// <summary>
	/// Each callback collects the caller's delegate plus a button sound, and every path that
	/// invokes one nulls it afterward.
	/// </summary>
	private ButtonCallback Yes; 
	private ButtonCallback No;
	private ButtonCallback Accept;
	private ButtonCallback Refuse;
	private ButtonCallback Check;

	public GameObject goBtnYes, goBtnNo;
	public GameObject goBtnAccept, goBtnRefuse;
	public GameObject goBtnCheck;
	public GameObject goBtnClose;

	public BM_eMsgboxType eMsgType;

	/// <summary>
	/// When true, buttons and the back key still run their callbacks but the popup stays open and
	/// registered, because ClosePopup is skipped.
	/// </summary>
	private bool bWaitClose = false;
	
	public GameObject thisObject;

	private UILabel lbTitle;
	public UILabel lbMsg;

	/// <summary>
	/// Set by Yes, Accept and Check clicks so that a later dismissal does not also fire No or
	/// Refuse.
	/// </summary>
	bool bInvokedYes = false;

	public int iMsgIndex = 0;
	
	protected virtual void Awake()
	{
		lbTitle = transform.Find("Popup_BG/MsgText_Title").GetComponent<UILabel>();
		lbMsg = transform.Find("Popup_BG/MsgText").GetComponent<UILabel>();

		// Opening in the game scene pauses play; CloseMsgBox sets bPlayGame back to true.
		if (MonoSingleton<BM_cAppController>.Instance.strSceneName == "0_InGame")
		{
			MonoSingleton<BM_cGameController>.Instance.bPlayGame = false;
		}

		goBtnYes.transform.GetChild(0).GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.GetLangString(6);
		goBtnNo.transform.GetChild(0).GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.GetLangString(5);

		goBtnAccept.transform.GetChild(0).GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.GetLangString(6);
		goBtnRefuse.transform.GetChild(0).GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.GetLangString(5);

		goBtnCheck.transform.GetChild(0).GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.COMMON_CONFIRM_OK);

		// The back key is routed to Close, so it acts as a dismissal and fires Check, or No and
		// Refuse, depending on the type.
		if(GetComponent<BackButtonListener>() != null)
		{
			GetComponent<BackButtonListener>().Open(Close);
		}
	}

	/// <summary>
	/// 초기화
	/// </summary>
	/// <param name="eMsgType">메세지 박스 타입</param>
	public void BM_OpenMsgBox(string strTitle, string strMsg, BM_eMsgboxType eMsgType, ButtonCallback param1 = null, ButtonCallback param2 = null, bool bNetworkPopup = false, bool bWaitClose = false)
	{
		// A network popup is drawn one depth and sorting step above its authored values, so it
		// sits over popups left at the base values.
		if (bNetworkPopup)
		{
			UIPanel panel = GetComponent<UIPanel>();
			panel.depth += 1;
			panel.sortingOrder += 1;
		}
		
		MonoSingleton<BM_cAppController>.Instance.lMsgBox.Add(this.gameObject);
		
		if (!MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox)
		{
			MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox = true;
		}

		transform.Find("Modal").GetComponent<TweenAlpha>().PlayForward();
		transform.Find("Popup_BG").GetComponent<Animation>().Play("Popup_open");

		//팝업 정보 초기화
		this.eMsgType = eMsgType;

		goBtnYes.SetActive(false); goBtnNo.SetActive(false);

		goBtnAccept.SetActive(false);
		goBtnRefuse.SetActive(false);

		goBtnCheck.SetActive(false);

		// These two types hide the close button, so they are left only through their own buttons
		// or the back key.
		if(eMsgType.Equals(BM_eMsgboxType.eMSG_ONLYOK) || eMsgType.Equals(BM_eMsgboxType.eMSG_SERVERCLOSE))
		{
			goBtnClose.SetActive(false);
		}

		switch (this.eMsgType)
		{
			case BM_eMsgboxType.eMSG_YESNO :
				goBtnYes.SetActive(true);
				goBtnNo.SetActive(true);

				// Combining a null param leaves only the sound delegate, so Yes and No are never
				// null here and the click methods always go on to close.
				Yes += param1;
				No += param2;
				Yes += delegate { MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON); };
				No += delegate { MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON); };
				break;

			case BM_eMsgboxType.eMSG_ACCEPTREFUSE:
			case BM_eMsgboxType.eMSG_SERVERCLOSE:
				goBtnAccept.SetActive(true);
				goBtnRefuse.SetActive(true);
				if (this.eMsgType == BM_eMsgboxType.eMSG_ACCEPTREFUSE)
				{
					goBtnAccept.transform.GetChild(0).GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.GetLangString(6);
					goBtnRefuse.transform.GetChild(0).GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.GetLangString(5);
				}
				else
				{
					goBtnAccept.transform.GetChild(0).GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.GetLangString(6);
					goBtnRefuse.transform.GetChild(0).GetComponent<UILabel>().text = MonoSingleton<BM_cAppController>.Instance.GetLangString(5);
				}
				Accept += param1;
				Refuse += param2;

				Accept += delegate { MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON); };
				Refuse += delegate { MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON); };
				break;

			case BM_eMsgboxType.eMSG_OK:
			case BM_eMsgboxType.eMSG_ONLYOK:
			case BM_eMsgboxType.eMSG_OKNO:
				goBtnCheck.SetActive(true);
				Check += param1;
				// For eMSG_OKNO the dismissal paths fire No, so param2 runs when the popup is
				// closed without a check click.
				No += param2;

				Check += delegate { MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON); };
				No += delegate { MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON); };
				break;

            // eMSG_NONE enables no buttons and binds no callbacks, so it is closed only through
            // Close (the back key) or a direct ClosePopup call.
            case BM_eMsgboxType.eMSG_NONE:
                goBtnClose.SetActive(false);
                break;
            case BM_eMsgboxType.eMSG_CANCEL:
                goBtnClose.SetActive(true);
                No += param1;
                No += delegate { MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON); };
                break;
        }

		lbTitle.text = strTitle;
		lbMsg.text = strMsg;

		this.bWaitClose = bWaitClose;

		thisObject = this.gameObject;
	}

	public void ClosePopup()
	{
		transform.Find("Popup_BG").GetComponent<Animation>().Play("Popup_closed");
		transform.Find("Modal").GetComponent<TweenAlpha>().PlayReverse();

		// Destruction waits for the longer of the close clip and the modal fade; for example, a
		// 0.3 s clip and a 0.5 s fade give 0.5 s.
		float fTimeDelay = transform.Find("Popup_BG").GetComponent<Animation>()["Popup_closed"].length > transform.Find("Modal").GetComponent<TweenAlpha>().duration ? transform.Find("Popup_BG").GetComponent<Animation>()["Popup_closed"].length : transform.Find("Modal").GetComponent<TweenAlpha>().duration;

		if (!bWaitClose)
		{
			// OK types fire Check, and the rest fire No and Refuse unless a positive click already
			// ran. When Close or a Click method got here first, these are already null, so nothing
			// fires twice.
			switch (eMsgType)
			{
				case BM_eMsgboxType.eMSG_OK:
				case BM_eMsgboxType.eMSG_ONLYOK:
					if (Check != null)
					{
						Check();
					}
					Check = null;
					break;

				case BM_eMsgboxType.eMSG_YESNO:
				case BM_eMsgboxType.eMSG_ACCEPTREFUSE:
                case BM_eMsgboxType.eMSG_CANCEL:
				case BM_eMsgboxType.eMSG_OKNO:
				case BM_eMsgboxType.eMSG_SERVERCLOSE:
					
					if (!bInvokedYes)
					{
						if (No != null)
						{
							No();
						}
						No = null;
						if (Refuse != null)
						{
							Refuse();
						}
						Refuse = null;
					}
					break;
			}
		}
		
		MonoSingleton<BM_cAppController>.Instance.lMsgBox.Remove(this.gameObject);

		// bOpenMsgBox stays true while any other popup is still registered.
		if (MonoSingleton<BM_cAppController>.Instance.lMsgBox.Count < 1 && MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox)
		{
			MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox = false;
		}
		
		thisObject = null;
		
		Destroy(this.gameObject, fTimeDelay);
	}

	public void ButtonAni(GameObject goBtn)
	{
		goBtn.GetComponent<Animation>().Play("Button_Ani");
	}

	public void Close()
	{
		// Runs the dismissal callbacks and nulls them before closing, so the later ClosePopup
		// finds nothing left to fire.
		switch (eMsgType)
		{
			case BM_eMsgboxType.eMSG_OK:
			case BM_eMsgboxType.eMSG_ONLYOK:
				if (Check != null)
				{
					Check();
				}
				Check = null;
				break;

			case BM_eMsgboxType.eMSG_YESNO:
			case BM_eMsgboxType.eMSG_ACCEPTREFUSE:
            case BM_eMsgboxType.eMSG_CANCEL:
			case BM_eMsgboxType.eMSG_OKNO:
			case BM_eMsgboxType.eMSG_SERVERCLOSE:
				if (!bInvokedYes)
				{
					if (No != null)
					{
						No();
					}
					No = null;
					if (Refuse != null)
					{
						Refuse();
					}
					Refuse = null;
				}
				break;
		}

		if (!bWaitClose)
		{
			CloseMsgBox();
		}
	}

	public void CloseMsgBox()
	{
		if (MonoSingleton<BM_cAppController>.Instance.strSceneName == "0_InGame")
		{
			MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;
		}

		
		// ClosePopup is skipped while bWaitClose is set, although play has already been resumed
		// above.
		if (!bWaitClose)
		{
			ClosePopup();
		}
	}

	/// <summary>
	/// When No is null, as for the accept/refuse types, the click does nothing, not even close the
	/// popup.
	/// </summary>
	public void ClickNo()
	{
		if (No != null)
		{
			No();
			No = null;
			CloseMsgBox();
		}
	}

	public void ClickYes()
	{
		// Set before the null check, so a later dismissal will not fire No or Refuse even if Yes
		// is empty.
		bInvokedYes = true;
		
		if (Yes != null)
		{
			Yes();
			Yes = null;
			CloseMsgBox();
		}
	}

	public void ClickAccept()
	{
		bInvokedYes = true;
		
		if (Accept != null)
		{
			Accept();
			Accept = null;
			CloseMsgBox();
		}
	}

	public void ClickRefusal()
	{
		if (Refuse != null)
		{
			Refuse();
			Refuse = null;
			CloseMsgBox();
		}
	}

	public void ClickCheck()
	{
		bInvokedYes = true;
		
		if (Check != null)
		{
			Check();
			Check = null;
			CloseMsgBox();
		}
	}
}
