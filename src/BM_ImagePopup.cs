/*
 * Toggles a dropdown of item GameObjects on tap. Opening springs each item down into a column and
 * grows the background height tween; closing hides the items and reverses the tween. bOpenPopup
 * records the shown state, and taps are ignored while the background tweener is enabled, so a
 * toggle cannot start mid-animation.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public delegate void ClickPopupItem();

[AddComponentMenu("Image PopupList")]
public class BM_ImagePopup : MonoBehaviour {

	public int iItemWidth, iItemHeight;


	public bool bOpenPopup;
	public int iStartValue, iButtonValue;

	//added 180924
	#pragma warning disable 0618
	public ClickPopupItem OnClickItem;
	#pragma warning restore 0618


	public List<GameObject> lGoItems = new List<GameObject>();
	//added 180924
	public UITweener cBgTweener;

	public GameObject goViewState;

	void Awake()
	{
		// Raises the parent panel's depth and sorting order by one so the popup draws one step
		// higher.
		GetComponentInParent<UIPanel>().depth = GetComponentInParent<UIPanel>().depth + 1;
		GetComponentInParent<UIPanel>().sortingOrder = GetComponentInParent<UIPanel>().sortingOrder + 1;
	}

	#pragma warning disable 0618
	public void OpenPopupList()
	{
		
	}

	public void OnClick()
	{
		if (cBgTweener.isActiveAndEnabled == true) return;

		//Sound
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON, 0);
		if (bOpenPopup == true)
		{
			StartCoroutine(Close());
		}
		else
		{
			ShowPopupList();
		}
	}

	public void OnItemClick()
	{
		if (cBgTweener.isActiveAndEnabled == true) return;
		// A null OnClickItem throws here before Close starts, so it must be assigned before items
		// are clicked.
		OnClickItem.Invoke();
		StartCoroutine(Close());
	}

	public void ShowPopupList()
	{
		for (int i = 0; i < lGoItems.Count; i++)
		{
			lGoItems[i].transform.localPosition = new Vector3(0f, -45f, 0f);
			lGoItems[i].SetActive(true);
			// Items start at y -45 and spring to -((i+1)*iItemHeight+45); with iItemHeight 50,
			// item 0 goes to -95 and item 1 to -145.
			SpringPosition.Begin(lGoItems[i], new Vector3(0f, -((i + 1) * iItemHeight + 45), 0f), 15f);
		}

		TweenHeight th = cBgTweener as TweenHeight;
		// The height covers every item plus one extra row and 25 units: two items of height 50
		// give 175.
		th.to = (iItemHeight * (lGoItems.Count + 1) + 25);
		th.PlayForward();

		bOpenPopup = true;
	}

	public IEnumerator Close()
	{
		yield return null;
		for (int i = 0; i < lGoItems.Count; i++)
		{
			lGoItems[i].transform.localPosition = Vector3.zero;
			lGoItems[i].SetActive(false);
		}
		//added 180924
		goViewState.transform.Find("CondText").GetComponent<UISprite>().MakePixelPerfect();

		TweenHeight th = cBgTweener as TweenHeight;
		th.PlayReverse();

		bOpenPopup = false;

		yield return new WaitForSeconds(th.duration);
	}
	#pragma warning restore 0618
}
