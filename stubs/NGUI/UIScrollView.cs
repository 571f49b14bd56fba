// Stand-in for NGUI's UIScrollView: holds its vertical scroll bar. There is no content to drag
// or measure, so the content and the bar keep the positions they are given.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public UIScrollBar verticalScrollBar;

	// Moves the content to the bars' values (no content here).
	public void UpdatePosition() { }

	// Sets the bars from the content's position (no content here: the bars keep their values).
	public void UpdateScrollbars() { }
}
