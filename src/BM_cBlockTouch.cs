/*
 * Turns pointer input on one board block into game actions, keeping the press state in static
 * fields shared by every block so that a press can be followed from down to up. OnMouseDown
 * records the block's grid coordinates and the pointer position, OnMouseEnter moves that origin to
 * whichever block the pointer enters while pressed, and OnMouseUp acts only if the origin still
 * matches the released block. OnMouseDrag measures pointer movement while a stone is selected.
 */
using UnityEngine;

public class BM_cBlockTouch : MonoBehaviour
{
	private void OnMouseDrag()
	{
		if (BM_cBlockTouch.bIsBlockPress && BM_cGameController.Instance.m_iStoneSelObjIdx > 0)
		{
			// The gap is the movement since the last recorded position, which is then updated. For
			// example, with a last X of 100 and a pointer at 112, the gap is 12 and the next call
			// measures from 112.
			this.iBlockGapX = (int)Input.mousePosition.x - BM_cBlockTouch.iBlockDragX;
			this.iBlockGapY = (int)Input.mousePosition.y - BM_cBlockTouch.iBlockDragY;
			BM_cBlockTouch.iBlockDragX = (int)Input.mousePosition.x;
			BM_cBlockTouch.iBlockDragY = (int)Input.mousePosition.y;
		}
	}

	private void OnMouseEnter()
	{
		// The controller checks take row (Y) first and column (X) second.
		if (BM_cGameController.Instance.BM_CheckScopeUserTouch(this.iBlockBaseY, this.iBlockBaseX))
		{
			return;
		}
		if (BM_cGameController.Instance.BM_CheckDontTouch())
		{
			return;
		}
		if (BM_cBlockTouch.bIsBlockPress)
		{
			// The origin follows the last block entered during a press, so releasing after sliding
			// onto another block no longer matches and presses nothing.
			BM_cBlockTouch.aiBlockToughOrigin[0] = this.iBlockBaseX;
			BM_cBlockTouch.aiBlockToughOrigin[1] = this.iBlockBaseY;
		}
	}

	private void OnMouseDown()
	{
		if (BM_cGameController.Instance.BM_CheckScopeUserTouch(this.iBlockBaseY, this.iBlockBaseX))
		{
			return;
		}
		if (BM_cGameController.Instance.BM_CheckDontTouch())
		{
			return;
		}
		if (!BM_cGameController.Instance.bPlayGame || BM_cGameController.Instance.iGameEnd > 0 || BM_cGameController.Instance.m_bUsingCharSkill || BM_cGameController.Instance.m_bMovingMap)
		{
			return;
		}
		BM_cBlockTouch.aiBlockToughOrigin[0] = this.iBlockBaseX;
		BM_cBlockTouch.aiBlockToughOrigin[1] = this.iBlockBaseY;
		BM_cBlockTouch.bIsBlockPress = true;
		BM_cBlockTouch.iBlockDragX = (int)Input.mousePosition.x;
		BM_cBlockTouch.iBlockDragY = (int)Input.mousePosition.y;
		BM_cGameController.Instance.Init_CookieHint();
	}

	private void OnMouseUp()
	{
		if (BM_cGameController.Instance.BM_CheckScopeUserTouch(this.iBlockBaseY, this.iBlockBaseX))
		{
			return;
		}
		if (BM_cGameController.Instance.BM_CheckDontTouch())
		{
			return;
		}
		if (!BM_cGameController.Instance.bPlayGame || BM_cGameController.Instance.iGameEnd > 0 || BM_cGameController.Instance.m_bUsingCharSkill || BM_cGameController.Instance.m_bMovingMap)
		{
			return;
		}
		if (BM_cGameController.Instance.bChkAutoMoveCookie || BM_cGameController.Instance.bShowtimeMatching || BM_cGameController.Instance.bShowtimePlay || BM_cGameController.Instance.lMovingCookie.size > 0)
		{
			return;
		}
		if (BM_cBlockTouch.bIsBlockPress)
		{
			// With a stone selected, the release clears the stone's selection and movement instead
			// of pressing a block.
			if (BM_cGameController.Instance.m_iStoneSelObjIdx > 0)
			{
				BM_cGameController.Instance.m_iStoneTouchMvX = 0;
				BM_cGameController.Instance.m_iStoneTouchMvY = 0;
				BM_cGameController.Instance.m_iStoneSelObjIdx = 0;
				BM_cGameController.Instance.m_iStoneSelIdx = 0;
				BM_cGameController.Instance.m_bStoneDontTouch = false;
			}
			else if (BM_cBlockTouch.aiBlockToughOrigin[0] == this.iBlockBaseX && BM_cBlockTouch.aiBlockToughOrigin[1] == this.iBlockBaseY && !BM_cGameController.Instance.m_bPuzzleTcMoveAni)
			{
				// An item state of 1 sends the press to the item action instead of a normal block
				// press.
				if (BM_cGameController.Instance.m_iItemState == 1)
				{
					BM_cGameController.Instance.BM_PressItemBlock(this.iBlockBaseY, this.iBlockBaseX);
				}
				else
				{
					BM_cGameController.Instance.BM_PressBlock(this.iBlockBaseY, this.iBlockBaseX);
				}
			}
		}
		// This reset runs after every release that passes the guards. The early returns above skip
		// it and leave the press state set.
		BM_cBlockTouch.aiBlockToughOrigin[0] = -1;
		BM_cBlockTouch.aiBlockToughOrigin[1] = -1;
		BM_cBlockTouch.iBlockDragX = 0;
		BM_cBlockTouch.iBlockDragY = 0;
		BM_cBlockTouch.bIsBlockPress = false;
	}

	private static bool bIsBlockPress;

	private static int iBlockTouchX;

	private static int iBlockTouchY;

	private static int iBlockDragX;

	private static int iBlockDragY;

	public int iBlockBaseX;

	public int iBlockBaseY;

	public int iBlockGapX;

	public int iBlockGapY;

	/// <summary>
	/// Index 0 holds the origin block's X and index 1 its Y. Both are -1 after a release.
	/// </summary>
	private static int[] aiBlockToughOrigin = new int[2];
}
