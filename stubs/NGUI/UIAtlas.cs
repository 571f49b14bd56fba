// Stand-in for NGUI's UIAtlas and its sprite list. The art is not here, so an atlas is blank:
// like the placeholders of DESIGN.md, it answers each sprite asked for (by index in spriteList,
// or by name in GetSprite) with a blank square sprite, which it then keeps.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public readonly UISpriteList spriteList = new UISpriteList();

	public UISpriteData GetSprite(string name)
	{
		return spriteList.Named(name);
	}
}

// NGUI's spriteList is a List<UISpriteData>; the code only indexes it.
public class UISpriteList
{
	readonly List<UISpriteData> mSprites = new List<UISpriteData>();

	public UISpriteData this[int index]
	{
		get
		{
			while (mSprites.Count <= index) mSprites.Add(new UISpriteData("Sprite" + mSprites.Count));
			return mSprites[index];
		}
	}

	internal UISpriteData Named(string name)
	{
		foreach (UISpriteData s in mSprites) if (s.name == name) return s;
		UISpriteData blank = new UISpriteData(name);
		mSprites.Add(blank);
		return blank;
	}
}
