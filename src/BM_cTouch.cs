/*
 * Turns mouse or touch input on a board cell that carries a BM_cCookie into tile swaps, using
 * flags and coordinates kept on the BM_cGameController singleton. OnMouseDown records the pressed
 * cell in m_ArriDragOriginCkTch and raises the drag and press flags. OnMouseEnter on a different
 * cell either swaps by drag, through BM_Process_MoveCookie, or cancels the tap. OnMouseUp either
 * uses an item on the pressed cell or runs a two-tap selection, showing goTileGuide on the first
 * tap and trying the swap on the second. OnMouseDown must run first, because the other two
 * handlers compare against the origin it writes.
 */
using UnityEngine;

public class BM_cTouch : MonoBehaviour
{
	private void OnMouseEnter()
	{
		// While a tutorial is shown, the cell's world position is projected to screen space with
		// the 3D camera and re-cast from the UI camera against the UI layer only. A hit on a
		// collider named "Col" means a UI element covers the cell, so the input is ignored.
		if (MonoSingleton<TutorialControl>.Instance._Use && MonoSingleton<TutorialControl>.Instance._Show)
		{
			Vector3 v3Screen = MonoSingleton<BM_cGameController>.Instance._3DCamera.WorldToScreenPoint(base.transform.position);
			RaycastHit raycastHit;
			if (Physics.Raycast(MonoSingleton<BM_cUI_Ingame>.Instance._UICamera.ScreenPointToRay(v3Screen), out raycastHit, 1E+07f, 1 << LayerMask.NameToLayer("UI")) && raycastHit.collider.name == "Col")
			{
				return;
			}
		}
		if (!MonoSingleton<BM_cGameController>.Instance.bPlayGame)
		{
			return;
		}
		if (MonoSingleton<BM_cGameController>.Instance.BM_CheckScopeUserTouch(base.GetComponent<BM_cCookie>().iRow, base.GetComponent<BM_cCookie>().iCol))
		{
			return;
		}
		if (MonoSingleton<BM_cGameController>.Instance.BM_CheckDontTouch())
		{
			return;
		}
		// In item state 1, merely hovering moves the origin to this cell, so the checks below see
		// no mismatch and neither clear the press nor start a swap.
		if (MonoSingleton<BM_cGameController>.Instance.m_iItemState == 1)
		{
			MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[0] = base.GetComponent<BM_cCookie>().iRow;
			MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[1] = base.GetComponent<BM_cCookie>().iCol;
		}
		// The pointer has left the pressed cell, so the release can no longer count as a tap. Any
		// pending first-tap selection and its guide are dropped.
		if (MonoSingleton<BM_cGameController>.Instance.m_bTouchPressCkTch)
		{
			BM_cCookie cCookie = base.GetComponent<BM_cCookie>();
			if (MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[0] != cCookie.iRow || MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[1] != cCookie.iCol)
			{
				MonoSingleton<BM_cGameController>.Instance.m_bTouchPressCkTch = false;
				MonoSingleton<BM_cGameController>.Instance.m_iTouchTypeCkTch = 0;
				MonoSingleton<BM_cGameController>.Instance.goTileGuide.SetActive(false);
			}
		}
		// A drag that reaches a different cell swaps origin and this cell once. Clearing the drag
		// flag stops further cells entered in the same press from swapping again.
		if (MonoSingleton<BM_cGameController>.Instance.m_bIsDragCkTch)
		{
			BM_cCookie cCookie = base.GetComponent<BM_cCookie>();
			if (MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[0] != cCookie.iRow || MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[1] != cCookie.iCol)
			{
				MonoSingleton<BM_cGameController>.Instance.BM_Process_MoveCookie(MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[0], MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[1], base.GetComponent<BM_cCookie>().iRow, base.GetComponent<BM_cCookie>().iCol);
				MonoSingleton<BM_cGameController>.Instance.m_bIsDragCkTch = false;
			}
		}
	}
	
	private void OnMouseDown()
	{
		if (MonoSingleton<TutorialControl>.Instance._Use && MonoSingleton<TutorialControl>.Instance._Show)
		{
			Vector3 v3Screen = MonoSingleton<BM_cGameController>.Instance._3DCamera.WorldToScreenPoint(base.transform.position);
			RaycastHit raycastHit;
			if (Physics.Raycast(MonoSingleton<BM_cUI_Ingame>.Instance._UICamera.ScreenPointToRay(v3Screen), out raycastHit, 1E+07f, 1 << LayerMask.NameToLayer("UI")) && raycastHit.collider.name == "Col")
			{
				return;
			}
		}
		if (MonoSingleton<BM_cAppController>.Instance.bWaitTouch)
		{
			return;
		}
		if (!MonoSingleton<BM_cGameController>.Instance.bPlayGame)
		{
			return;
		}
		if (MonoSingleton<BM_cGameController>.Instance.BM_CheckScopeUserTouch(base.GetComponent<BM_cCookie>().iRow, base.GetComponent<BM_cCookie>().iCol))
		{
			return;
		}
		if (MonoSingleton<BM_cGameController>.Instance.BM_CheckDontTouch())
		{
			return;
		}
		if (MonoSingleton<BM_cGameController>.Instance.m_iItemState == 1)
		{
			MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[0] = base.GetComponent<BM_cCookie>().iRow;
			MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[1] = base.GetComponent<BM_cCookie>().iCol;
		}
		// The origin is always overwritten with the pressed cell here, whatever the item state.
		// Both flags are set so OnMouseEnter and OnMouseUp can tell a live press from a stale one.
		MonoSingleton<BM_cGameController>.Instance.Init_CookieHint();
		MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[0] = base.GetComponent<BM_cCookie>().iRow;
		MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[1] = base.GetComponent<BM_cCookie>().iCol;
		MonoSingleton<BM_cGameController>.Instance.m_bIsDragCkTch = true;
		MonoSingleton<BM_cGameController>.Instance.m_bTouchPressCkTch = true;
	}
	
	private void OnMouseUp()
	{
		if (MonoSingleton<TutorialControl>.Instance._Use && MonoSingleton<TutorialControl>.Instance._Show)
		{
			Vector3 v3Screen = MonoSingleton<BM_cGameController>.Instance._3DCamera.WorldToScreenPoint(base.transform.position);
			RaycastHit raycastHit;
			if (Physics.Raycast(MonoSingleton<BM_cUI_Ingame>.Instance._UICamera.ScreenPointToRay(v3Screen), out raycastHit, 1E+07f, 1 << LayerMask.NameToLayer("UI")) && raycastHit.collider.name == "Col")
			{
				return;
			}
		}
		if (!MonoSingleton<BM_cGameController>.Instance.bPlayGame)
		{
			return;
		}
		if (MonoSingleton<BM_cGameController>.Instance.BM_CheckScopeUserTouch(base.GetComponent<BM_cCookie>().iRow, base.GetComponent<BM_cCookie>().iCol))
		{
			return;
		}
		if (MonoSingleton<BM_cGameController>.Instance.BM_CheckDontTouch())
		{
			return;
		}
		// Unity sends OnMouseUp to the collider that received OnMouseDown, so this cookie is the
		// pressed cell. In item state 1, a release on the origin triggers BM_PressItemBlock and
		// ends the press.
		BM_cCookie cCookie = base.GetComponent<BM_cCookie>();
		if (MonoSingleton<BM_cGameController>.Instance.m_iItemState == 1 && MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[0] == cCookie.iRow && MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[1] == cCookie.iCol)
		{
			MonoSingleton<BM_cGameController>.Instance.BM_PressItemBlock(MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[0], MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[1]);
			MonoSingleton<BM_cGameController>.Instance.m_bTouchPressCkTch = false;
			MonoSingleton<BM_cGameController>.Instance.m_bIsDragCkTch = false;
			return;
		}
		// Tap path, reached only if OnMouseEnter did not clear the press flag. m_iTouchTypeCkTch
		// == 1 means an earlier tap stored a selection in m_iTouchYCkTch/m_iTouchXCkTch.
		if (MonoSingleton<BM_cGameController>.Instance.m_bTouchPressCkTch && MonoSingleton<BM_cGameController>.Instance.BM_IsMovingCookieTile(MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[0], MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[1]))
		{
			bool bMoved = true;
			if (MonoSingleton<BM_cGameController>.Instance.m_iTouchTypeCkTch == 1)
			{
				// Tapping the already selected cell again just ends the press. The selection and
				// the guide stay as they were.
				if (MonoSingleton<BM_cGameController>.Instance.m_iTouchYCkTch == base.GetComponent<BM_cCookie>().iRow && MonoSingleton<BM_cGameController>.Instance.m_iTouchXCkTch == base.GetComponent<BM_cCookie>().iCol)
				{
					MonoSingleton<BM_cGameController>.Instance.m_bTouchPressCkTch = false;
					MonoSingleton<BM_cGameController>.Instance.m_bIsDragCkTch = false;
					return;
				}
				MonoSingleton<BM_cGameController>.Instance.m_iTouchTypeCkTch = 0;
				MonoSingleton<BM_cGameController>.Instance.goTileGuide.SetActive(false);
				// Second tap on another cell: the guide is cleared and a swap from the stored
				// selection to this cell is attempted. Its result decides whether this cell
				// becomes the new selection.
				bMoved = MonoSingleton<BM_cGameController>.Instance.BM_Process_MoveCookie(MonoSingleton<BM_cGameController>.Instance.m_iTouchYCkTch, MonoSingleton<BM_cGameController>.Instance.m_iTouchXCkTch, base.GetComponent<BM_cCookie>().iRow, base.GetComponent<BM_cCookie>().iCol);
			}
			else
			{
				bMoved = false;
			}
			// With no swap made and no item active, this cell becomes the selection. For row 2,
			// col 3 the guide moves to (3 * TILE_SIZE, -2 * TILE_SIZE), with rows growing
			// downward.
			if (!bMoved && MonoSingleton<BM_cGameController>.Instance.m_iItemState == 0)
			{
				MonoSingleton<BM_cGameController>.Instance.m_iTouchTypeCkTch = 1;
				MonoSingleton<BM_cGameController>.Instance.m_iTouchYCkTch = MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[0];
				MonoSingleton<BM_cGameController>.Instance.m_iTouchXCkTch = MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[1];
				MonoSingleton<BM_cGameController>.Instance.goTileGuide.transform.localPosition = new Vector3(MonoSingleton<BM_cGameController>.Instance.m_iTouchXCkTch * BM_cGameController.TILE_SIZE, -MonoSingleton<BM_cGameController>.Instance.m_iTouchYCkTch * BM_cGameController.TILE_SIZE, 0f);
				MonoSingleton<BM_cGameController>.Instance.goTileGuide.SetActive(true);
			}
		}
		// Every path that reaches the end of the method clears both flags, so the next OnMouseDown
		// starts fresh.
		MonoSingleton<BM_cGameController>.Instance.m_bTouchPressCkTch = false;
		MonoSingleton<BM_cGameController>.Instance.m_bIsDragCkTch = false;
	}
}
