/*
 * Toggle button that unfolds or folds two child buttons, one leading to the lobby and one to PVP.
 * Pressing plays a press animation on the up or down image, chosen by the current state. Clicking
 * flips bIsActivated and swaps which image object is shown. It then runs the open sequence, which
 * activates and animates each child in turn, or the close sequence, which plays each child's scale
 * tween and waits out its duration. goButtonImg is shared between the press, click and swap steps.
 */
using UnityEngine;
using System.Collections;

public class BM_cSwitchMode : BM_cButtonBase {

	public bool bIsActivated;
	
	public GameObject btnDeactive;
	public GameObject btnActive;
	
	public GameObject goMoveLobby;
	public GameObject goMovePVP;

	public float delayTime = .1f;

    bool bTutoTouch = false;



	/// <summary>
	/// When bToggle is true, btnActive is shown and becomes goButtonImg, so later animation calls
	/// act on the visible image.
	/// </summary>
	void BM_SwitchButton(bool bToggle){
		
		if(bToggle) goButtonImg = btnActive;
		else goButtonImg = btnDeactive;
		
		btnActive.SetActive(bToggle);
		btnDeactive.SetActive(!bToggle);
	}
	
	public override void OnPress(bool bPress){
		// Only the press-down edge reacts; release is ignored.
		if(bPress)BM_SwitchImgButton(bIsActivated);
	}
	
	public override IEnumerator  clickAction(){
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
		yield return StartCoroutine(SwitchBtnAction(bIsActivated));
	}
	
	public IEnumerator SwitchBtnAction(bool bActive){
		// Stops a press animation that is still running and restores scale 1, so the swap never
		// leaves the image stuck mid-scale.
		if(goButtonImg.GetComponent<Animation>().IsPlaying("Button_Ani")){
			goButtonImg.GetComponent<Animation>().Stop("Button_Ani");
			goButtonImg.transform.localScale = new Vector3(1,1,1);
		}
		// The new state is the inverse of the argument. clickAction passes the current state, so
		// each click flips it.
		bIsActivated = !bActive;
		
		// After opening (state true), btnDeactive is shown; after closing, btnActive is shown.
		BM_SwitchButton(!bIsActivated);
		
		switch(bIsActivated){
		case(true):
			
			yield return StartCoroutine(OpenSwitch());
			
			break;
			
		case(false):
			
			yield return StartCoroutine(CloseSwitch());
			
			break;	
		}
		yield return null;
	}
	
	IEnumerator OpenSwitch(){
		
		goMoveLobby.SetActive(true);
		goMoveLobby.GetComponent<TweenScale>().ResetToBeginning();
		goMoveLobby.transform.Find("Button_Home_UISprite").GetComponent<Animation>().Play("Button_Ani_chain");
		// Starts the PVP button delayTime after the lobby button. It then waits the full length of
		// the PVP chain clip, so the coroutine ends together with that animation.
		yield return new WaitForSeconds(delayTime);
		
		goMovePVP.SetActive(true);
		goMovePVP.GetComponent<TweenScale>().ResetToBeginning();
		goMovePVP.transform.Find("Button_ToPVP_UISprite").GetComponent<Animation>().Play("Button_Ani_chain");
		yield return new WaitForSeconds(goMovePVP.transform.Find("Button_ToPVP_UISprite").GetComponent<Animation>()["Button_Ani_chain"].clip.length);
	}
	
	IEnumerator CloseSwitch(){

		// Closing runs in reverse order, PVP first and then lobby, and waits out each tween's
		// duration in turn.
		goMovePVP.GetComponent<TweenScale>().PlayForward();	
		yield return new WaitForSeconds(goMovePVP.GetComponent<TweenScale>().duration);
	
		goMoveLobby.GetComponent<TweenScale>().PlayForward();
		yield return new WaitForSeconds(goMoveLobby.GetComponent<TweenScale>().duration);
	}
	
	void BM_SwitchImgButton(bool bActive){
		switch(bActive){
		case(true):
			// True picks the down image and false the up image, matching the state the click is
			// about to leave.
			goButtonImg = transform.Find("Button_Move_Down").gameObject;
			break;
		case(false):
			goButtonImg = transform.Find("Button_Move_Up").gameObject;
			break;
		}

		goButtonImg.GetComponent<Animation>().Play("Button_Ani");
    }
	
	void BM_BacktoLobby(){
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);

		MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eLOBBY);
	}
}
