// Stand-in for NGUI's UISlider (and its progress bar base): holds its value, from 0 to 1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}
