/*
 * Keeps each enabled label in a static list. On enable, a label without a TrueType font may get
 * the app controller's fontAtlas as its bitmap font; reassigning the text and calling SetDirty
 * then makes the label rebuild with the current font.
 */
using System.Collections.Generic;
using UnityEngine;

public class BM_cFontSelector : MonoBehaviour {
    public static List<BM_cFontSelector> lFontSelect = new List<BM_cFontSelector>();

    UILabel label;

    void OnDisable() {
        lFontSelect.Remove(this);
    }

    void OnEnable() {
        lFontSelect.Add(this);
        label = GetComponent<UILabel>();

        SetFontByLang();
    }

    public void SetFontByLang() {
        if (label == null) {
            return;
        }

        if (label.trueTypeFont != null) {
            return;
        }

        if (MonoSingleton<BM_cAppController>.Instance.fontAtlas.spriteName.CompareTo("qwer_0") == 0) {
        }
        else {
            label.bitmapFont = MonoSingleton<BM_cAppController>.Instance.fontAtlas;
        }

        label.text = label.text;
        label.SetDirty();
    }
}
