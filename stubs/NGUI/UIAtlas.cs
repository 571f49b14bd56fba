// Stand-in for NGUI's UIAtlas and its sprite list. The art is not here, so an atlas is blank:
// like the placeholders of DESIGN.md, its spriteList holds blank square sprites enough for the
// indexes the game uses, and GetSprite answers a name it lacks with a new blank, which it keeps.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	internal const int BlankCount = 32;

	public readonly List<UISpriteData> spriteList = new List<UISpriteData>();

	public UIAtlas()
	{
		for (int i = 0; i < BlankCount; i++) spriteList.Add(new UISpriteData("Sprite" + i));
	}

	/// <summary>
	/// NGUI returns null for a missing name.
	/// </summary>
	public UISpriteData GetSprite(string name)
	{
		foreach (UISpriteData s in spriteList) if (s.name == name) return s;
		UISpriteData blank = new UISpriteData(name);
		spriteList.Add(blank);
		return blank;
	}
}
