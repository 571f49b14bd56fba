// Stand-in for NGUI's UIGrid (horizontal, one line): Reposition lays the children out in their
// order, one every cellWidth along x from the first. Like NGUI's default (hideInactive off), the
// inactive children keep their cell too: the game lays out slots before it shows them.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	public void Reposition()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			child.localPosition = new Vector3(cellWidth * i, 0f, child.localPosition.z);
		}
	}
}
