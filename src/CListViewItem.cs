/*
 * Holds an integer index paired with a GameObject, with no behavior.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class CListViewItem {
	public int m_Index;

	public GameObject m_GameObject;

	public CListViewItem() {
	}
}
