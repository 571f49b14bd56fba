/*
 * Runs one board piece: it resets the piece when enabled, plays its wobble and squash animations,
 * and moves it between grid cells. Moves happen either frame by frame in Update (falling) or in
 * coroutines (swaps, hint nudges, special-event moves, shuffles). A cell maps to a local position
 * of x = column * tile size and y = -row * tile size, so rows grow downward. BM_AutoMoveCookie
 * arms bAutoMove. Update then steps the piece each frame and calls IsMoveNextTileCookie at every
 * reached cell until no free cell follows, then writes the piece into the controller's grid and
 * flags it for matching. Shared state (grid, moving list, spawn speeds, hint flags) lives on the
 * BM_cGameController singleton, and iTarIdx1/iTarIdx2 hold the pending target column/row, or -1
 * when idle.
 */
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;
public class BM_cCookie : MonoBehaviour {
	public Transform trCookie;
	public Transform trCookieSprite;
	public SpriteRenderer sprrdrCookie;
	
	public float fCurrentSpeed;

	/// <summary>
	/// Effect objects attached to this piece. Init destroys the first three and hands go18Ef back
	/// to the controller's pool, so a reused piece starts with no leftover effects.
	/// </summary>
	public GameObject goRainbowHit;
	public GameObject goRainbowEf;
	public GameObject goBoomEf;
	public GameObject go18Ef;

	public BM_eCookieKind eMyKind;
	public BM_eCookieKind eMyShuffleKind;
	public BM_eCookieKind eChangeCookie;
	
	public int iSpawnIndex;

	/// <summary>
	/// Extra data for ShowtimeCookie. It reads both after its delay and then resets them to 0.
	/// </summary>
	public int m_iShowListType;
	public int m_iShowListIdx;
	public int iRainbowShowListIdx;
	
	public int iRow;
	public int iCol;

	public int iDieHow;							
	public bool bUsingClipImg;
	
	/// <summary>
	/// Matching state as set in this class: 0 when cleared, 1 right after a fall lands, 2 once the
	/// 0.2 s delay in BM_InvStartMatching or ShowtimeMatching fires, or at once when a touch move
	/// starts.
	/// </summary>
	public int iMatching;
	public bool bDontMove;
	public bool bShowtime;
	public bool bDying;

	public int iScoreBouns;					
	public int iScoreAutoMatchingCnt;			

	public bool bPlayOcill;
	public bool bPlayScale;
	
	public float fCurOcilTime;
	public float fCurScaleTime;
	
	public bool bOcilFoward;
	public bool bScaleForward;

	/// <summary>
	/// bMoving is true while any move routine runs. bIsBack, when set, stops BM_TouchMoveCookie
	/// from setting iMatching to 2.
	/// </summary>
	public bool bMoving;
	public bool bIsBack;
	/// <summary>
	/// Pending target cell, iTarIdx1 = column and iTarIdx2 = row, with -1 meaning none.
	/// IsMoveNextTileCookie overwrites both with the next cell of a fall.
	/// </summary>
	public int iTarIdx1;
	public int iTarIdx2;
	
	/// <summary>
	/// cScale is passed to every BM_cTweenScale call, and cTweenScale itself is built once in
	/// Awake.
	/// </summary>
	public TweenScale cScale;
	public BM_cTweenScale cTweenScale;
	
	/// <summary>
	/// Fall speed model: the step per frame is (fMoveSpeedCookie + fSumAccSpeed) * deltaTime * 20,
	/// and fSumAccSpeed grows by fAccSpeed * 30 * deltaTime each frame. At 60 fps the first step is
	/// 10 * 0.0167 * 20 ≈ 3.3 units, and the sum then grows by 1 per frame.
	/// </summary>
	public float fMoveSpeedCookie;

	const float ACCSPEED_VALUE = 2f;
	const float MAX_SPEED = 40f;
	public float fAccSpeed;
	public float fSumAccSpeed=0f;

	public int iTileSize;
	
	public float fShowtimeMoveSpeedCookie;
	public float fShowtimeAccSpeed;
	public float fShowtimeSumAccSpeed;
	
	/// <summary>
	/// Created here and not in Init, so the scale helper survives pooling and re-enabling.
	/// </summary>
	void Awake()
	{
		cTweenScale = new BM_cTweenScale();
	}
	/// <summary>
	/// Used by Update as the half-cycle time of the rotation wobble.
	/// </summary>
	public const float TIME_DIE = 0.1f;
	
	public const float START_SPEED = 10f;
	
	/// <summary>
	/// Each enable resets the piece, so pooled objects come back in an idle state.
	/// </summary>
	void OnEnable() 
	{
		Init();
	}
	
	/// <summary>
	/// Fetches the renderer from child 0 only when none is cached, so the piece's first child must
	/// carry the SpriteRenderer.
	/// </summary>
	public void SetSpriteRendererValue()
	{
		if(sprrdrCookie == null)
		{
			sprrdrCookie = gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>();
		}
	}
	
	/// <summary>
	/// Resets transform, effects, kinds, grid position, animation and movement state to idle
	/// values. Both the root and the child 0 sprite move to the TILE layer with identity
	/// transforms.
	/// </summary>
	public void Init() 
	{
		trCookie = gameObject.transform;
		SetSpriteRendererValue();
		gameObject.layer = (int)BM_eLayer.TILE;
		trCookie.localPosition = Vector3.zero;
		trCookie.localScale = Vector3.one;
		trCookie.localRotation = Quaternion.Euler(Vector3.zero);
		trCookieSprite = gameObject.transform.GetChild(0);
		trCookieSprite.gameObject.layer = (int)BM_eLayer.TILE;
		trCookieSprite.localPosition = Vector3.zero;
		trCookieSprite.localScale = Vector3.one;
		trCookieSprite.localRotation = Quaternion.Euler(Vector3.zero);
		sprrdrCookie.color = Color.white;
		
		fCurrentSpeed = 0;

		if(goRainbowHit != null) Destroy(goRainbowHit);
		if(goRainbowEf != null) Destroy(goRainbowEf);
		if(goBoomEf != null) Destroy(goBoomEf);
		// This effect is returned to the controller's pool rather than destroyed.
		if(go18Ef != null)
		{
			BM_cGameController.Instance.m_opIngame18Ef.OPool_RemoveItem(go18Ef);
			go18Ef = null;
		}
		
		eMyKind = BM_eCookieKind.eCOOKIE_NONE;
		eMyShuffleKind = BM_eCookieKind.eCOOKIE_NONE;
		eChangeCookie = BM_eCookieKind.eCOOKIE_NONE;
		
		iSpawnIndex = 0;
		
		m_iShowListType = 0;
		m_iShowListIdx = 0;
		iRainbowShowListIdx = 0;

		iRow = 0;
		iCol = 0;
		
		iMatching = 0;
		
		bDontMove = false;
		bShowtime = false;
		bDying = false;

		iScoreBouns = 0;
		iScoreAutoMatchingCnt = 0;

		bPlayOcill = false;
		bPlayScale = false;
		
		fCurOcilTime = 0f;
		fCurScaleTime = 0f;
		bOcilFoward = false;
		bScaleForward = false;

		bMoving = false;
		bIsBack = false;
		
		iTarIdx1 = -1;
		iTarIdx2 = -1;

		// Fall speed restarts at START_SPEED with no accumulated acceleration.
		fMoveSpeedCookie = START_SPEED;
		fAccSpeed =ACCSPEED_VALUE;
		fSumAccSpeed=0f;

		iTileSize = BM_cGameController.TILE_SIZE;

		fShowtimeMoveSpeedCookie = SHOWTIME_START_SPEED;
		fShowtimeAccSpeed = SHOWTIME_ACCSPEED_VALUE;
		fShowtimeSumAccSpeed = 0f;
		
		bAutoMove = false;

		v3MovePos = Vector3.zero;
		v3Direction = Vector3.zero;
		
		fDistance = 0f;
		fLeftDist = 0f;
		
		bHintMove = false;
		iHintProcessCnt = 0;
		
		v3HintMovePos = Vector3.zero;
		v3Direction = Vector3.zero;

		// The piece points at itself. Update moves cMoveCookie's transform, so the pointer must be
		// set before any fall.
		cMoveCookie = this;
	}
	
	void Update () 
	{
		// Wobble settings: scale swings ±0.05 with a 0.2 s half-cycle, and rotation swings ±6
		// degrees with a TIME_DIE (0.1 s) half-cycle.
		if(bPlayOcill || bPlayScale)
		{
			BM_CookieAnim(0.05f, 6f,0.2f,TIME_DIE);
		}
		// Keeps the rainbow effect at the piece's local position every frame.
		if(goRainbowEf != null)
		{
			goRainbowEf.transform.localPosition = this.transform.localPosition;
		}

		if(bAutoMove)
		{
			if(cMoveCookie != null && cMoveCookie.gameObject != null)
			{
			
				// Copies the current target because IsMoveNextTileCookie overwrites
				// iTarIdx1/iTarIdx2 with the following cell.
				int iReserveTarIdx1 = iTarIdx1;
				int iReserveTarIdx2 = iTarIdx2;
				
				fDistance = (fMoveSpeedCookie + fSumAccSpeed) * Time.deltaTime * 20f;
					
				v3Direction = (v3MovePos - cMoveCookie.trCookie.localPosition).normalized;
				// The piece arrives when the remaining gap fits within this frame's step.
				// Otherwise it moves by the full step along v3Direction.
				if((v3MovePos - cMoveCookie.trCookie.localPosition).magnitude <= fDistance)
				{

					BM_cGameController.Instance.bShowCookieHint = false;
					BM_cGameController.Instance.fShowCookieHintTime = 0f;
					// In CLEAR missions, a piece reaching a block tile goes back to the cookie
					// pool and this frame's processing stops.
					if(BM_cGameController.Instance.m_iMissionKind == (int)BM_eMISSION_KIND.CLEAR && BM_cGameController.Instance.BM_IsBlockTile(iReserveTarIdx2,iReserveTarIdx1))
					{
						BM_cGameController.Instance.m_opCookie.OPool_RemoveCookieItem(cMoveCookie.gameObject);
						return;
					}
						
					
					// When a free cell follows, the fall continues without stopping at the reached
					// cell.
					if(IsMoveNextTileCookie(iReserveTarIdx2,iReserveTarIdx1) == true)
					{
						// On a spawn line the current speed is stored under this piece's spawn
						// index. BM_AutoMoveCookie reads it back, so the next piece from that
						// spawn starts at the same speed.
						if(BM_cGameController.Instance.IsSpawnTileLine(iReserveTarIdx2,iReserveTarIdx1) == 1)
						{
							BM_cGameController.Instance.afSpawnSpeeds[cMoveCookie.iSpawnIndex,0] = fMoveSpeedCookie;
							BM_cGameController.Instance.afSpawnSpeeds[cMoveCookie.iSpawnIndex,1] = fSumAccSpeed;
						}
						
						// Vertical falls use the (0.9, 1.1) scale pair and horizontal ones the
						// reversed pair.
						int iBlockDir = BM_cGameController.Instance.BM_GetBlockDir(iReserveTarIdx2,iReserveTarIdx1);
						if(iBlockDir == (int)BM_eDIR.DOWN || iBlockDir == (int)BM_eDIR.UP)			
						{
							cTweenScale.BM_AddScale(cScale,gameObject , 0.9f,1.1f,0.05f, null);
						}
						else
						{
							cTweenScale.BM_AddScale(cScale,gameObject ,1.1f,0.9f,0.05f, null);
						}
												
						// The overshoot past the reached cell carries into the next segment, so
						// speed is not lost at cell borders. For example, a step of 5 with a gap
						// of 2 leaves 3 units applied toward the next cell.
						fLeftDist = fDistance - (v3MovePos - cMoveCookie.trCookie.localPosition).magnitude;
	
						// The piece is snapped onto the reached cell only when
						// BM_CheckPipeMoveCookie returns false. When it returns true, the position
						// is not set here.
						if(BM_cGameController.Instance.BM_CheckPipeMoveCookie(cMoveCookie, iReserveTarIdx2,iReserveTarIdx1,iTarIdx2,iTarIdx1) == false)
						{
							cMoveCookie.trCookie.localPosition = v3MovePos;
						}

						// Builds the new target from the cell that IsMoveNextTileCookie just
						// chose.
						v3MovePos.x = iTarIdx1 * BM_cGameController.TILE_SIZE;
						v3MovePos.y = -iTarIdx2 * BM_cGameController.TILE_SIZE;
						v3MovePos.z = 0f;
						v3Direction = (v3MovePos - cMoveCookie.trCookie.localPosition).normalized;
						cMoveCookie.trCookie.localPosition = cMoveCookie.trCookie.localPosition + (v3Direction * fLeftDist);
					}
					else
					{
						// No free cell follows, so the piece settles: it snaps to the cell, takes
						// its row/column, and resets speed and target to idle values.
						cTweenScale.BM_AddScale(cScale,gameObject ,1f,1f,0.01f, null);
						cMoveCookie.trCookie.localPosition = v3MovePos;
						bMoving = false;
						bIsBack = false;
						cMoveCookie.iCol = iReserveTarIdx1;
						cMoveCookie.iRow = iReserveTarIdx2;
						iTarIdx1 = -1;
						iTarIdx2 = -1;
						fSumAccSpeed = 0;
						fAccSpeed =ACCSPEED_VALUE;
						fMoveSpeedCookie = START_SPEED;

						
						// Renames the object after its new cell through the controller's shared
						// StringBuilder, which is cleared first.
						if(cMoveCookie.bUsingClipImg == false)
						{
							StringBuilder strbTemp = BM_cGameController.Instance.m_strbIngameString;
							strbTemp.Remove(0, strbTemp.Length);
							strbTemp.Append("Cookie[");
							strbTemp.Append(cMoveCookie.iRow);
							strbTemp.Append(",");
							strbTemp.Append(cMoveCookie.iCol);
							strbTemp.Append("]");
							cMoveCookie.gameObject.name = strbTemp.ToString();
						}
						
						// Runs after the speed reset, so a spawn line where a piece settles stores
						// START_SPEED and 0 again.
						if(BM_cGameController.Instance.IsSpawnTileLine(iReserveTarIdx2,iReserveTarIdx1) == 1)
						{
							BM_cGameController.Instance.afSpawnSpeeds[cMoveCookie.iSpawnIndex,0] = fMoveSpeedCookie;
							BM_cGameController.Instance.afSpawnSpeeds[cMoveCookie.iSpawnIndex,1] = fSumAccSpeed;
						}

						BM_cGameController.Instance.m_acCookie[iReserveTarIdx2,iReserveTarIdx1] = cMoveCookie;
												
						// bMoving was just cleared, so only showtime or dying pieces skip the
						// landing clip. The clip plays on the child named "Sprite".
						if(!bMoving && !bShowtime && !bDying)
						{
							int iBlockDir = BM_cGameController.Instance.BM_GetBlockDir(iReserveTarIdx2,iReserveTarIdx1);
							BM_DropEndAnimation((BM_cGameController.Instance.m_acCookie[iReserveTarIdx2,iReserveTarIdx1].transform.Find("Sprite")).gameObject,iBlockDir);		
						}

						BM_cGameController.Instance.bCookieWaitMatching = true;
						// Sets iMatching to 2 after 0.2 s. Until then it holds the value 1 set
						// just below.
						Invoke("BM_InvStartMatching",0.2f);
						
						fSumAccSpeed = 0;
						
						iMatching = 1;
						BM_cGameController.Instance.bCookieWaitMatching = false;
						
						BM_cGameController.Instance.lMovingCookie.Remove(cMoveCookie);
						
						bAutoMove = false;

						// Landing a WATERDROP on a cell registered in _WaterDropGate reports it to
						// the controller. PosKey takes (column, row).
						if(this.eMyKind == BM_eCookieKind.WATERDROP)
						{
							var pos = new BM_cGameController.PosKey(iReserveTarIdx1, iReserveTarIdx2);
							if(BM_cGameController.Instance._WaterDropGate.ContainsKey(pos))
							{
								BM_cGameController.Instance.OnCheckedWaterDrop(iReserveTarIdx1, iReserveTarIdx2, this);
							}
						}
						return;
					}
				}
				else
				{
					cMoveCookie.trCookie.localPosition = cMoveCookie.trCookie.localPosition + (v3Direction * fDistance);
				}
		
				// The cap compares the per-frame distance with MAX_SPEED. Past it, speed and sum
				// are both 40 and acceleration is 0, so the fall keeps a constant rate.
				if(fDistance > MAX_SPEED)
				{
					fMoveSpeedCookie = MAX_SPEED;
	
					fSumAccSpeed = MAX_SPEED;
	
					fAccSpeed = 0f;
				}
				else
				{
					fSumAccSpeed = fSumAccSpeed + (fAccSpeed * 30f * Time.deltaTime);
				}
			}
		}
	}
	
	/// <summary>
	/// Called by name through Invoke, so renaming it breaks the delayed call.
	/// </summary>
	void BM_InvStartMatching()
	{
		iMatching = 2;
	}
	
	/// <summary>
	/// Fades the sprite from its current color to cTarColor over dTime seconds and always ends
	/// exactly on the target. If the colors already match, the loop is skipped. With dTime of 0,
	/// the first frame reaches the target and exits.
	/// </summary>
	public IEnumerator BM_ChangeColor(Color cTarColor, float dTime)
	{
		if(gameObject == null) yield break;
		
		float fTime = 0f;

		SetSpriteRendererValue();
		Color cStartColor = sprrdrCookie.color;
		
		while(cStartColor != cTarColor)
		{
			if(gameObject == null) yield break;
			
			fTime = fTime + Time.deltaTime;
			Color currentColor = Color.Lerp(cStartColor, cTarColor, fTime / dTime);

			sprrdrCookie.color = currentColor;
			
			if(fTime > dTime)
			{
				break;
			}

			yield return null;
		}
		
		sprrdrCookie.color = cTarColor;
	}

	/// <summary>
	/// Locks movement and clears matching, then ShowtimeMatching unlocks and sets iMatching to 2
	/// after 0.2 s.
	/// </summary>
	public void Invoke_ShowtimeMatching()
	{
		bDontMove = true;
		iMatching = 0;
		Invoke("ShowtimeMatching",0.2f);
	}
	/// <summary>
	/// Invoked by name from Invoke_ShowtimeMatching.
	/// </summary>
	void ShowtimeMatching()
	{
		bDontMove = false;
		iMatching = 2;
	}
	
	/// <summary>
	/// After waiting fTime seconds, applies action iType to whatever piece the grid holds at this
	/// piece's iRow/iCol. It stops early if the piece is dying or that cell is empty. The list
	/// fields are read after the wait, so values set during the delay are used.
	/// </summary>
	public IEnumerator ShowtimeCookie(int iType, float fTime)
	{
		int iListIdx = 0;
		int iListType = 0;

		if(gameObject == null) yield break;
		
		if(bDying == true) yield break;
		
		bShowtime = true;

		// Captures the index before the wait. If it is still above zero afterward, it is read
		// again and then cleared.
		if(m_iShowListIdx > 0)
		{
			iListIdx = m_iShowListIdx;
		}

		if(fTime > 0f)
			yield return new WaitForSeconds(fTime);
		
		bShowtime = false;

		if(m_iShowListIdx > 0)
		{
			iListIdx = m_iShowListIdx;
			m_iShowListIdx = 0;
		}
		iListType = m_iShowListType;
		m_iShowListType = 0;

		if(bDying == true) yield break;

		if(BM_cGameController.Instance.m_acCookie[iRow,iCol] == null) yield break;

		if(gameObject == null) yield break;
		
		switch(iType)
		{
			case 0:// matching cookie
				BM_cGameController.Instance.DieCookie(1,BM_cGameController.Instance.m_acCookie[iRow,iCol],1,1);
				break;
				
			case 1:// color cookie
				// Recolors the cell's piece using the stored list type, then picks an effect id
				// from the resulting color, with any other color falling to the default id.
				BM_cGameController.Instance.ChangeColorCookie(iRow, iCol, iListType);
				BM_eCookieColor eCookieColor = BM_cGameController.Instance.GetCookieColor(BM_cGameController.Instance.m_acCookie[iRow,iCol].eMyKind);
				
				// StartCoroutine fails on an inactive object, so the effects are skipped if this
				// object was deactivated.
				if(gameObject.activeInHierarchy == false) yield break;
				
				switch(eCookieColor)
				{
				case BM_eCookieColor.eCOOKIE_RED:
					StartCoroutine(BM_cGameController.Instance.BM_CoStartInGameEf(30,BM_cGameController.Instance.m_acCookie[iRow,iCol]));
					break;
				case BM_eCookieColor.eCOOKIE_ORANGE:
					StartCoroutine(BM_cGameController.Instance.BM_CoStartInGameEf(34,BM_cGameController.Instance.m_acCookie[iRow,iCol]));
					break;
				case BM_eCookieColor.eCOOKIE_YELLOW:
					StartCoroutine(BM_cGameController.Instance.BM_CoStartInGameEf(32,BM_cGameController.Instance.m_acCookie[iRow,iCol]));
					break;
				case BM_eCookieColor.eCOOKIE_GREEN:
					StartCoroutine(BM_cGameController.Instance.BM_CoStartInGameEf(24,BM_cGameController.Instance.m_acCookie[iRow,iCol]));
					break;
				case BM_eCookieColor.eCOOKIE_BLUE:
					StartCoroutine(BM_cGameController.Instance.BM_CoStartInGameEf(22,BM_cGameController.Instance.m_acCookie[iRow,iCol]));
					break;
				case BM_eCookieColor.eCOOKIE_DARKBLUE:
					StartCoroutine(BM_cGameController.Instance.BM_CoStartInGameEf(28,BM_cGameController.Instance.m_acCookie[iRow,iCol]));
					break;
				case BM_eCookieColor.eCOOKIE_PINK:
					StartCoroutine(BM_cGameController.Instance.BM_CoStartInGameEf(26,BM_cGameController.Instance.m_acCookie[iRow,iCol]));
					break;
				default:
					StartCoroutine(BM_cGameController.Instance.BM_CoStartInGameEf(66,BM_cGameController.Instance.m_acCookie[iRow,iCol]));
					break;
				}
				// After the effect starts, the recolored piece locks and re-enters matching 0.2 s
				// later.
				BM_cGameController.Instance.m_acCookie[iRow,iCol].Invoke_ShowtimeMatching();
				break;
				
			case 2:// die
				BM_cGameController.Instance.DieCookie(1,BM_cGameController.Instance.m_acCookie[iRow,iCol],1,1);
				break;

			case 3:// NO ef Die
				BM_cGameController.Instance.DieCookie(0,BM_cGameController.Instance.m_acCookie[iRow,iCol],1,0);
				break;
				
			case 4://change cookie for Banana
				BM_cGameController.Instance.ChangeCookie(BM_cGameController.Instance.m_acCookie[iRow,iCol],iListIdx);
				break;

			case 5:// NO ef Die
				BM_cGameController.Instance.DieCookie(3,BM_cGameController.Instance.m_acCookie[iRow,iCol],1,0);
				break;

			case 6:// OverLab NO ef Die
				BM_cGameController.Instance.DieCookie(1,BM_cGameController.Instance.m_acCookie[iRow,iCol],1,0);
				break;
		
		}
	}
	
	/// <summary>
	/// Turns both wobble parts on or off together. Turning off also resets rotation and scale, but
	/// the phase timers keep their values.
	/// </summary>
	public void BM_OcilScale(bool bStart)
	{
		bPlayOcill = bStart;
		bPlayScale = bStart;
		
		if(!bStart)
		{
			this.transform.localRotation= Quaternion.Euler(Vector3.zero);
			this.transform.localScale = new Vector3(1f,	1f,1f); 
		}
	}
	
	
	/// <summary>
	/// Ping-pongs rotation and uniform scale: each timer drives a lerp across its range and flips
	/// direction after its period. With Update's values, rotation runs from -6 to 6 degrees over
	/// 0.1 s and back, and scale from 0.95 to 1.05 over 0.2 s and back.
	/// </summary>
	public void BM_CookieAnim(float fScalePercent = 1f,float fRotateAngle = 1f, float fScaleSpeed = 0, float fRotateSpeed = 0)
	{	
		if(bPlayOcill)
			fCurOcilTime += Time.deltaTime;
		
		if(bPlayScale)
			fCurScaleTime += Time.deltaTime;
		
		if(bPlayOcill && bOcilFoward)
		{
			this.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,Mathf.LerpAngle(-fRotateAngle,fRotateAngle,(fCurOcilTime / fRotateSpeed))));
		}
		else if (bPlayOcill && !bOcilFoward)
		{
			this.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,Mathf.LerpAngle(fRotateAngle,-fRotateAngle,(fCurOcilTime / fRotateSpeed))));
		}
		else if(!bPlayOcill)
		{
			this.transform.localRotation = Quaternion.Euler(Vector3.zero);
		}
		
		// The flip test runs even when oscillation is off, but the timer only advances while it is
		// on.
		if(fCurOcilTime > fRotateSpeed)
		{
			bOcilFoward = !bOcilFoward;
			fCurOcilTime = 0f;
		}
		
		if(bPlayScale && bScaleForward)
		{
			this.transform.localScale = new Vector3(Mathf.Lerp(1f - fScalePercent,1f + fScalePercent,(fCurScaleTime / fScaleSpeed)),Mathf.Lerp(1f - fScalePercent,1f + fScalePercent,(fCurScaleTime / fScaleSpeed)),Mathf.Lerp(1f - fScalePercent,1f + fScalePercent,(fCurScaleTime / fScaleSpeed)));
		}
		else if(bPlayScale && !bScaleForward)
		{
			this.transform.localScale = new Vector3(Mathf.Lerp(1f + fScalePercent,1f -  fScalePercent,(fCurScaleTime / fScaleSpeed)),Mathf.Lerp(1f + fScalePercent,1f -  fScalePercent,(fCurScaleTime / fScaleSpeed)),Mathf.Lerp(1f + fScalePercent,1f -  fScalePercent,(fCurScaleTime / fScaleSpeed)));
		}
		else if(!bPlayScale)
		{
			this.transform.localScale = new Vector3(1f,1f,1f);
		}
		
		if(fCurScaleTime > fScaleSpeed)
		{
			bScaleForward = !bScaleForward;
			fCurScaleTime = 0f;
		}
	}
	
	
	
	/// <summary>
	/// Scratch buffer for IsMoveNextTileCookie: slot 0 holds the straight direction and slots 1 and
	/// 2 the two side directions.
	/// </summary>
	int[] iDir = new int[3];
	
	public bool bAutoMove;
	public Vector3 v3MovePos;
	public Vector3 v3Direction;
	
	public float fDistance;
	public float fLeftDist;
	
	public bool bHintMove;
	public int iHintProcessCnt;
	/// <summary>
	/// The hint step is 4 * deltaTime * 20, about 80 units per second.
	/// </summary>
	private const float HINT_SPEED = 4f;
	public Vector3 v3HintMovePos;
	
	public BM_cCookie cMoveCookie;
	
	/// <summary>
	/// Showtime moves start at 40 with no acceleration and are capped at 50.
	/// </summary>
	private const float SHOWTIME_START_SPEED = 40f;
	private const float SHOWTIME_ACCSPEED_VALUE = 0f;
	private const float SHOWTIME_MAX_SPEED = 50f;
	/// <summary>
	/// Nudges the hinted piece toward its swap partner, stopping 65 units short, and back.
	/// iHintProcessCnt sequences the loop: 1 turns home, 2 goes out again, 3 turns home. From 4 the
	/// piece sits at home and the count rises once per frame until it passes 50, then it resets to
	/// -1 and goes out. Counts 0 and 1 bring it home, so the cycle is two nudges followed by a
	/// pause of about 47 frames.
	/// </summary>
	public IEnumerator BM_HintMoveCookie()
	{
		BM_cCookie cSelCookie = GetComponent<BM_cCookie>();
		bHintMove = true;
		iHintProcessCnt = 1;

		int iHintMvX = BM_cGameController.Instance.m_sCookieHint.iCookieHintMvX;
		int iHintMvY = BM_cGameController.Instance.m_sCookieHint.iCookieHintMvY;
		int iHintX = BM_cGameController.Instance.m_sCookieHint.iCookieHintX;
		int iHintY = BM_cGameController.Instance.m_sCookieHint.iCookieHintY;

		v3HintMovePos.x = iHintMvX * iTileSize;
		v3HintMovePos.y = -iHintMvY * iTileSize;
		v3HintMovePos.z = 0f;
		v3Direction = (v3HintMovePos - cSelCookie.trCookie.localPosition).normalized;
		// Pulls the target back 65 units toward the piece, so the nudge never reaches the neighbor
		// cell.
		v3HintMovePos = v3HintMovePos - (v3Direction * 65f);
		
		while(true)
		{
			if(!cSelCookie) yield break;
			if(gameObject == null) yield break;
						
			// When bHintMove is cleared elsewhere, the piece snaps back onto its own cell and the
			// routine ends.
			if(!bHintMove)
			{
				v3HintMovePos.x = iHintX * iTileSize;
				v3HintMovePos.y = -iHintY * iTileSize;
				v3HintMovePos.z = 0f;
				cSelCookie.trCookie.localPosition = v3HintMovePos;
				yield break;
			}
			
			fDistance = HINT_SPEED * Time.deltaTime * 20f;
			
			v3Direction = (v3HintMovePos - cSelCookie.trCookie.localPosition).normalized;
			if((v3HintMovePos - cSelCookie.trCookie.localPosition).magnitude <= fDistance)
			{
				cSelCookie.trCookie.localPosition = v3HintMovePos;
					
				if(iHintProcessCnt == 1 || iHintProcessCnt == 3)
				{
					v3HintMovePos.x = iHintX * iTileSize;
					v3HintMovePos.y = -iHintY * iTileSize;
					v3HintMovePos.z = 0f;
					v3Direction = (v3HintMovePos - cSelCookie.trCookie.localPosition).normalized;
				}
				else if(iHintProcessCnt == 2)
				{
					v3HintMovePos.x = iHintMvX * iTileSize;
					v3HintMovePos.y = -iHintMvY * iTileSize;
					v3HintMovePos.z = 0f;
					v3Direction = (v3HintMovePos - cSelCookie.trCookie.localPosition).normalized;
					v3HintMovePos = v3HintMovePos - (v3Direction * 65f);
				}
				else if(iHintProcessCnt > 3 && iHintProcessCnt > 50)
				{
					iHintProcessCnt = -1;
					
					v3HintMovePos.x = iHintMvX * iTileSize;
					v3HintMovePos.y = -iHintMvY * iTileSize;
					v3HintMovePos.z = 0f;
					v3Direction = (v3HintMovePos - cSelCookie.trCookie.localPosition).normalized;
					v3HintMovePos = v3HintMovePos - (v3Direction * 65f);
				}
				
				iHintProcessCnt++;
			}
			else
			{
				cSelCookie.trCookie.localPosition = cSelCookie.trCookie.localPosition + (v3Direction * fDistance);
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// Runs the same water-drop gate check as a landing fall, using the piece's current cell.
	/// </summary>
	public void CheckWaterDrop()
	{
		if(this.eMyKind != BM_eCookieKind.WATERDROP) return;

		var pos = new BM_cGameController.PosKey(iCol, iRow);
		if(BM_cGameController.Instance._WaterDropGate.ContainsKey(pos))
		{
			BM_cGameController.Instance.OnCheckedWaterDrop(iCol, iRow, this);
		}
	}

	/// <summary>
	/// Tweens the piece to the target cell for a swap, then updates the grid. The target occupant
	/// is read before the tween starts. If the target was empty, the piece takes that cell and the
	/// source cell becomes null. If it was occupied, only the source cell is written here, and it
	/// receives the other piece with its row/column set to the source.
	/// </summary>
	public IEnumerator BM_TouchMoveCookie(int nSelIdx2, int nSelIdx1, int nTarIdx2, int nTarIdx1, bool bUserTouch, bool bscalePingpong)
	{
		Vector3 v3Pos = Vector3.zero;
		
		SetSpriteRendererValue();
		
		BM_cCookie cSelCookie = GetComponent<BM_cCookie>();
		BM_cCookie cTarCookie;
		if(BM_cGameController.Instance.m_acCookie[nTarIdx2,nTarIdx1] == null)
		{
			cTarCookie = null;
		}
		else
		{
			cTarCookie = BM_cGameController.Instance.m_acCookie[nTarIdx2,nTarIdx1];
		}

		v3Pos.x = nTarIdx1*iTileSize;
		v3Pos.y = -nTarIdx2*iTileSize;
		v3Pos.z = 0;
		
		// Touch moves use a fixed tween speed of MAX_SPEED / 2 = 20.
		BM_cTweener tween = new BM_cTweener(cSelCookie.trCookie,v3Pos,MAX_SPEED/2);

		if(bscalePingpong)
		{
			cTweenScale.BM_AddScalePingpong(cScale,gameObject,1f,1f,1.5f,1.5f,0.2f,false);
		}
		// While a touched piece moves, sortingOrder -7498 is used. It is restored to
		// COOKIE_SORTINGORDER_S once the move ends.
		if(bUserTouch)
			cSelCookie.sprrdrCookie.sortingOrder = -7498;

		iTarIdx1 = nTarIdx1;
		iTarIdx2 = nTarIdx2;
		bMoving = true;

		if(!bIsBack)
		{
			cSelCookie.iMatching = 2;
		}
		
		BM_cGameController.Instance.lMovingCookie.Add(cSelCookie);
		
		while (!tween.BM_Finished)
		{
			if(!cSelCookie) yield break;
			
			tween.Update();
			yield return null;
		}
		
		// Grid updates wait while the tutorial is shown.
		while (TutorialControl.Instance._Show == true)
		{
			yield return null;
		}
		
		tween = null;
		
		BM_cGameController.Instance.bShowCookieHint = false;
		BM_cGameController.Instance.fShowCookieHintTime = 0f;
		if(bUserTouch)
			cSelCookie.sprrdrCookie.sortingOrder = BM_cGameController.COOKIE_SORTINGORDER_S;
		
		bMoving = false;
		bIsBack = false;
		
		iTarIdx1 = -1;
		iTarIdx2 = -1;

		if(cTarCookie == null)
		{
			cSelCookie.iCol = nTarIdx1;
			cSelCookie.iRow = nTarIdx2;
			BM_cGameController.Instance.m_acCookie[nTarIdx2,nTarIdx1] = cSelCookie;
			cSelCookie = cTarCookie;
		}
		else
		{
			cSelCookie = cTarCookie;
			
			cSelCookie.iCol = nSelIdx1;
			cSelCookie.iRow = nSelIdx2;
		}
		BM_cGameController.Instance.m_acCookie[nSelIdx2,nSelIdx1] = cSelCookie;
		
		if(cSelCookie != null)
		{
			StringBuilder strbTemp = BM_cGameController.Instance.m_strbIngameString;
			strbTemp.Remove(0 , strbTemp.Length);
			strbTemp.Append("Cookie[");
			strbTemp.Append(cSelCookie.iRow);
			strbTemp.Append(",");
			strbTemp.Append(cSelCookie.iCol);
			strbTemp.Append("]");
			BM_cGameController.Instance.m_acCookie[nSelIdx2,nSelIdx1].gameObject.name = strbTemp.ToString();
		}
		
		// Removes this component from the moving list and raises _CheckBlock for the controller.
		BM_cGameController.Instance.lMovingCookie.Remove(GetComponent<BM_cCookie>());
		
		BM_cGameController.Instance._CheckBlock = true;
	}
	
	/// <summary>
	/// Starts a fall from the selected cell to the target and hands it to Update by setting
	/// bAutoMove. Entering a spawn line restores that spawn's stored speed, and the squash axis
	/// comes from the block direction at the source cell.
	/// </summary>
	public void BM_AutoMoveCookie(int nSelIdx2, int nSelIdx1, int nTarIdx2, int nTarIdx1)
	{
		BM_cCookie cSelCookie = GetComponent<BM_cCookie>();
		bMoving = true;

		BM_cGameController.Instance.BM_CheckPipeMoveCookie(cSelCookie, nSelIdx2,nSelIdx1,nTarIdx2,nTarIdx1);

		if(BM_cGameController.Instance.IsSpawnTileLine(nTarIdx2,nTarIdx1) == 1)
		{
			fMoveSpeedCookie = BM_cGameController.Instance.afSpawnSpeeds[cSelCookie.iSpawnIndex,0];
			fSumAccSpeed = BM_cGameController.Instance.afSpawnSpeeds[cSelCookie.iSpawnIndex,1];
		}
		
		v3MovePos.x = nTarIdx1 * iTileSize;
		v3MovePos.y = -nTarIdx2 * iTileSize;
		v3MovePos.z = 0f;
	
		int iBlockDir = BM_cGameController.Instance.BM_GetBlockDir(nSelIdx2,nSelIdx1);
		if(iBlockDir == (int)BM_eDIR.DOWN || iBlockDir == (int)BM_eDIR.UP)			
		{
			cTweenScale.BM_AddScale(cScale,gameObject , 0.9f,1.1f,0.05f, null);
		}
		else
		{
			cTweenScale.BM_AddScale(cScale,gameObject ,1.1f,0.9f,0.05f, null);
		}

		iTarIdx1 = nTarIdx1;
		iTarIdx2 = nTarIdx2;
		bAutoMove = true;
	}
	
	/// <summary>
	/// Moves the piece with an accelerating tween to an arbitrary local position, then gives it the
	/// selected cell's row/column and applies iType: 0 kills it, 1 deactivates it, and 2 only
	/// clears bMoving. Each tween step runs after a yield, so the first one happens on the next
	/// frame.
	/// </summary>
	public IEnumerator BM_ShowtimeMoveCookie(int iType, int nSelIdx2, int nSelIdx1, float fX, float fY)
	{
		Vector3 v3Pos = Vector3.zero;
		
		BM_cCookie cSelCookie = GetComponent<BM_cCookie>();
		v3Pos.x = fX;
		v3Pos.y = fY;
		v3Pos.z = 0;
		
		BM_cTweener_acc tween = new BM_cTweener_acc(cSelCookie.trCookie,v3Pos,fShowtimeMoveSpeedCookie,fShowtimeAccSpeed,fShowtimeSumAccSpeed, SHOWTIME_MAX_SPEED, 0f);
	
		bMoving = true;
		
		while (!tween.BM_Finished)
		{
			if(!cSelCookie) yield break;
			if(gameObject == null) yield break;
			
			yield return null;
			tween.Update();
		}
		
		while (TutorialControl.Instance._Show == true)
		{
			yield return null;
		}
		
		tween = null;
		
		BM_cGameController.Instance.bShowCookieHint = false;
		BM_cGameController.Instance.fShowCookieHintTime = 0f;
		
		if(cSelCookie != null)
		{
			cSelCookie.iCol = nSelIdx1;
			cSelCookie.iRow = nSelIdx2;
			
			StringBuilder strbTemp = BM_cGameController.Instance.m_strbIngameString;
			strbTemp.Remove(0 , strbTemp.Length);
			strbTemp.Append("Cookie[");
			strbTemp.Append(cSelCookie.iRow);
			strbTemp.Append(",");
			strbTemp.Append(cSelCookie.iCol);
			strbTemp.Append("]");
			cSelCookie.gameObject.name = strbTemp.ToString();
			
			if(cSelCookie)
			{
				switch(iType)
				{
				case 0:
					BM_cGameController.Instance.DieCookie(2,cSelCookie,1,0);
					break;
				case 1:
					cSelCookie.gameObject.SetActive(false);
					break;
				case 2:
					bMoving = false;
					break;
				}
			}
		}
		BM_cGameController.Instance._CheckBlock = true;
	}
	
	/// <summary>
	/// Tweens the piece to (fX, fY) at speed 15 and starts an endless shake between that point and
	/// a point one sixth of the way back toward its cell. For example, with a tile size of 100,
	/// column 2 and fX = 500, the cell x is 200 and fTempX = 500 - 300 / 6 = 450.
	/// </summary>
	public IEnumerator BM_MixMoveCookie(int nSelIdx2, int nSelIdx1, float fX, float fY)
	{
		Vector3 v3Pos = Vector3.zero;
		
		BM_cCookie cSelCookie = GetComponent<BM_cCookie>();
		v3Pos.x = fX;
		v3Pos.y = fY;
		v3Pos.z = 0;
		
		BM_cTweener_acc tween = new BM_cTweener_acc(cSelCookie.trCookie,v3Pos,15f,0f,0f, SHOWTIME_MAX_SPEED, 0f);
	
		bMoving = true;
		
		while (!tween.BM_Finished)
		{
			if(!cSelCookie) yield break;
			if(gameObject == null) yield break;
			
			yield return null;
			tween.Update();
		}
		
		while (TutorialControl.Instance._Show == true)
		{
			yield return null;
		}
		
		tween = null;
		
		BM_cGameController.Instance.bShowCookieHint = false;
		BM_cGameController.Instance.fShowCookieHintTime = 0f;
		
		if(cSelCookie != null)
		{
			float fTempX = fX - ((fX - (nSelIdx1 * iTileSize)) / 6f);
			float fTempY = fY - ((fY + (nSelIdx2 * iTileSize)) / 6f);
			StartCoroutine(cSelCookie.BM_shakeMoveCookie(fX,fY,fTempX,fTempY));
		}
		
		BM_cGameController.Instance._CheckBlock = true;
	}
	
	/// <summary>
	/// Tweens to (fX, fY) and then restarts itself with the two points swapped, so the piece keeps
	/// swinging between them for as long as its coroutines keep running.
	/// </summary>
	public IEnumerator BM_shakeMoveCookie(float fX, float fY,float fX2, float fY2)
	{
		Vector3 v3Pos = Vector3.zero;

		BM_cCookie cSelCookie = GetComponent<BM_cCookie>();
		v3Pos.x = fX;
		v3Pos.y = fY;
		v3Pos.z = 0;
		
		BM_cTweener_acc tween = new BM_cTweener_acc(cSelCookie.trCookie,v3Pos,MAX_SPEED/8f,0f,0f, SHOWTIME_MAX_SPEED, 0f);
	
		bMoving = true;
	
		while (!tween.BM_Finished)
		{
			if(!cSelCookie) yield break;
			if(gameObject == null) yield break;
			
			yield return null;
			tween.Update();
		}
		
		tween = null;
		
		BM_cGameController.Instance.bShowCookieHint = false;
		BM_cGameController.Instance.fShowCookieHintTime = 0f;
		
		if(cSelCookie != null)
		{
			StartCoroutine(cSelCookie.BM_shakeMoveCookie(fX2,fY2,fX,fY));
		}
	}
	
	/// <summary>
	/// Picks the next cell of a fall from the current target cell: first the straight cell in the
	/// block direction there, then the two side diagonals. The first candidate that is in bounds,
	/// not a block, a cookie tile, empty and not awaited by another piece is written into
	/// iTarIdx1/iTarIdx2, and the method returns true. For example, falling DOWN at row 3, column 2
	/// tries row 4, column 2, and then diagonals such as BUTTOM_LEFT at row 4, column 1.
	/// </summary>
	bool IsMoveNextTileCookie(int iSelIdx2, int iSelIdx1)
	{
		int iTile = 0;
		int iMax = 0;

		int iTarIdx1 = this.iTarIdx1;
		int iTarIdx2 = this.iTarIdx2;
		
		iDir[0] = BM_cGameController.Instance.BM_GetBlockDir(iTarIdx2, iTarIdx1);
		iDir[1] = BM_cGameController.Instance.GetSideDirMoving(iDir[0], 0);		
		iDir[2] = BM_cGameController.Instance.GetSideDirMoving(iDir[0], 1);
		for(int i = 0; i < 3; i++)
		{                  			
			if(i == 0)
			{                     
				switch(iDir[i])// 아래
				{
				case (int)BM_eDIR.DOWN:
					iTile = iTarIdx1;
					iMax = iTarIdx2 + 1;
					break;
				case (int)BM_eDIR.UP:
					iTile = iTarIdx1;
					iMax = iTarIdx2 - 1;
					break;
				case (int)BM_eDIR.LEFT:
					iTile = iTarIdx1 - 1;
					iMax = iTarIdx2;
					break;
				case (int)BM_eDIR.RIGHT:
					iTile = iTarIdx1 + 1;
					iMax = iTarIdx2;
					break;
				}
			}
			else
			{
				switch (iDir[i])
				{
				case (int)BM_eDIR.BUTTOM_LEFT:
					iTile = iTarIdx1 - 1;
					iMax = iTarIdx2 + 1;
					break;
				case (int)BM_eDIR.BUTTOM_RIGHT:
					iTile = iTarIdx1 + 1;
					iMax = iTarIdx2 + 1;
					break;
				case (int)BM_eDIR.LEFT_UP:
					iTile = iTarIdx1 - 1;
					iMax = iTarIdx2 - 1;
					break;
				case (int)BM_eDIR.RIGHT_UP:
					iTile = iTarIdx1 + 1;
					iMax = iTarIdx2 - 1;
					break;
				}
			}
			
			// Candidates outside the map are skipped. iTile is a column and iMax a row.
			if(iTile < 0 || iTile >= BM_cGameController.Instance.m_iMapSizeW) continue;
			if(iMax < 0 || iMax >= BM_cGameController.Instance.m_iMapSizeH) continue;
			
			// A straight candidate holding a pipe entry is redirected to the cell just past that
			// pipe's exit, in its exit direction.
			if(i == 0 && BM_cGameController.Instance.m_asTile[iMax,iTile].iD1_34 > 0)
			{
				int iPipeOutX = BM_cGameController.Instance.m_asPipeInfo[BM_cGameController.Instance.m_asTile[iMax,iTile].iD1_34].iPipeOutTileX;
				int iPipeOutY = BM_cGameController.Instance.m_asPipeInfo[BM_cGameController.Instance.m_asTile[iMax,iTile].iD1_34].iPipeOutTileY;
				
				switch(BM_cGameController.Instance.m_asPipeInfo[BM_cGameController.Instance.m_asTile[iMax,iTile].iD1_34].iPipeOutDir)
				{
				case (int)BM_eDIR.DOWN:
					iTile = iPipeOutX;
					iMax = iPipeOutY + 1;
					break;
				case (int)BM_eDIR.UP:
					iTile = iPipeOutX;
					iMax = iPipeOutY - 1;
					break;
				case (int)BM_eDIR.LEFT:
					iTile = iPipeOutX - 1;
					iMax = iPipeOutY;
					break;
				case (int)BM_eDIR.RIGHT:
					iTile = iPipeOutX + 1;
					iMax = iPipeOutY;
					break;
				}
			}
			
			if(BM_cGameController.Instance.BM_IsBlockTile(iMax,iTile) == false &&
				BM_cGameController.Instance.BM_IsCookieTile(iMax,iTile) && 
				BM_cGameController.Instance.m_acCookie[iMax,iTile] == null &&
				BM_cGameController.Instance.IsComingCookie(iMax,iTile) == false
			)
			{
				// Side moves into a spawn-line cell also need CanMoveCookieTile to allow the move
				// from the current cell.
				if(i == 0 || BM_cGameController.Instance.IsSpawnTileLine(iMax,iTile) <= 0 ||
					(i > 0 && BM_cGameController.Instance.IsSpawnTileLine(iMax,iTile) > 0 &&
					BM_cGameController.Instance.CanMoveCookieTile(iTarIdx2,iTarIdx1,iMax,iTile) == true))
				{
					this.iTarIdx1 = iTile;
					this.iTarIdx2 = iMax;
				
					return true;
				}
			}
		}
		return false;
	}					

	/// <summary>
	/// Plays the landing clip on goTarget, which needs an Animation component. UP, LEFT and RIGHT
	/// have their own clips, and DOWN and any other value use CookieDrop_D.
	/// </summary>
	public void BM_DropEndAnimation(GameObject goTarget, int iDir)
	{
		switch (iDir)
		{
			case (int)BM_eDIR.UP:
				goTarget.GetComponent<Animation>().Play("CookieDrop_U");
				break;
			case (int)BM_eDIR.LEFT:
				goTarget.GetComponent<Animation>().Play("CookieDrop_L");
				break;
			case (int)BM_eDIR.RIGHT:
				goTarget.GetComponent<Animation>().Play("CookieDrop_R");
				break;
			default:
				goTarget.GetComponent<Animation>().Play("CookieDrop_D");
				break;
		}
	}

}
