/*
 * Keeps every selector in a static list from Awake to OnDestroy. Each time the object is enabled,
 * it assigns the app controller's textAtlas to the sprite and resizes it pixel-perfect.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class BM_cAtlasSelector : MonoBehaviour {
    public static List<BM_cAtlasSelector> lAtlasSelect = new List<BM_cAtlasSelector>();

    UISprite sprite;

    void Awake() {
        sprite = GetComponent<UISprite>();
        lAtlasSelect.Add(this);
    }

    void OnDestroy() {
        lAtlasSelect.Remove(this);
    }

    void OnEnable() {
        SetSpriteByLang();
    }

    public void SetSpriteByLang() {
        sprite.atlas = MonoSingleton<BM_cAppController>.Instance.textAtlas;
        sprite.MakePixelPerfect();
    }
}
