// Stand-in for NGUI's UIFont: a bitmap font (the type of UILabel.bitmapFont), holding the name of
// its sprite in its atlas.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public string spriteName = "";
}
