/*
 * Builds a short-lived number display from sprite digits: a ScoreFont root, a FontParent child
 * used for alignment, and one SpriteRenderer object per character. It then optionally attaches
 * fade, scale and move tweens, plus a self-destroy timer. Digit sprites come from the app
 * controller's sprScoreFont, with indices 0–9 for digits and 10 for the comma.
 */
using System.Collections;
using System;
using UnityEngine;

public static class BM_cScoreFont {
    //scorefont draw method
    public static void BM_DrawScoreFont(Transform parent, int iLayer, int iValue, BM_eFontSort eSortType, float fPadding, BM_eNumberStyle eNumStyle
        , float fDestroyTime = 0.01f
        , Vector2? v2Position = null, Vector2? v2TargetPosition = null, float fMoveDur = 0f
        , Vector2? v2StartScale = null, Vector2? v2MidScale = null, float fMidScaleDur = 0f, Vector2? v2EndScale = null, float fEndScaleDur = 0f
        , float fStartAlpha = 1f, float fTargetAlpha = 0f, float fAlphaDur = 0f
    ) {
        GameObject goScoreFont = new GameObject("ScoreFont");
        GameObject goFontParent = new GameObject("FontParent");

        string strTemp = string.Empty;

        goFontParent.transform.parent = goScoreFont.transform;
        goFontParent.layer = iLayer;

        goScoreFont.transform.parent = parent;
        goScoreFont.layer = iLayer;

        //원하는 형태로 숫자 변경하기
        switch (eNumStyle) {
            case BM_eNumberStyle.eUSECOMMA: {
                    strTemp = BM_FormatString(iValue.ToString(), ",", 3);
                }
                break;
            case BM_eNumberStyle.eUSESPACE: {
                    strTemp = BM_FormatString(iValue.ToString(), " ", 3);
                }
                break;
            case BM_eNumberStyle.eUSENONE: {
                    strTemp = iValue.ToString();
                }
                break;
        }

        char[] cScore = strTemp.ToCharArray();
        GameObject[] goFonts = new GameObject[cScore.Length];


        Vector2 v2AddPosition = Vector2.zero;
        // v2AddPosition grows by each glyph's width plus fPadding before being assigned, so even
        // the first glyph sits one width right of FontParent's origin.
        for (int i = 0; i < goFonts.Length; i++) {
            goFonts[i] = new GameObject("score");

            goFonts[i].transform.parent = goFontParent.transform;
            goFonts[i].layer = iLayer;

            SpriteRenderer sprRend = goFonts[i].AddComponent<SpriteRenderer>();

            //컴마는 이미지 크기만큼 건너뛰기
            if (cScore[i] == ',') {
                sprRend.sprite = MonoSingleton<BM_cAppController>.Instance.sprScoreFont[10];
                v2AddPosition = v2AddPosition + new Vector2(sprRend.sprite.bounds.size.x + fPadding, 0);

            } else if (cScore[i] == ' ') {
                // A space gets no sprite and advances a fixed 8 units.
                v2AddPosition = v2AddPosition + new Vector2(8, 0);
            } else {
                sprRend.sprite = MonoSingleton<BM_cAppController>.Instance.sprScoreFont[Int32.Parse(cScore[i].ToString())];
                v2AddPosition = v2AddPosition + new Vector2(sprRend.sprite.bounds.size.x + fPadding, 0);
            }

            if (sprRend != null) {
                sprRend.sortingOrder = 999;
                sprRend.color = new Color(1f, 1f, 1f, fStartAlpha);

                goFonts[i].transform.localPosition = v2AddPosition;

                if (fAlphaDur > 0f) {
                    // Each glyph fades through its own BM_cChangeSpriteAlpha, since colours are
                    // set per object.
                    goFonts[i].AddComponent<BM_cChangeSpriteAlpha>().BM_ColorChange(goFonts[i], new Color(1f, 1f, 1f, fTargetAlpha), fAlphaDur);
                }
            }

        }

        //초기값 반영하기
        if (v2Position == null) v2Position = Vector2.zero;
        goScoreFont.transform.localPosition = v2Position.Value;
        if (v2StartScale == null) v2StartScale = new Vector2(1f, 1f);
        goScoreFont.transform.localScale = v2StartScale.Value;
        // Alignment shifts FontParent by fixed units per character, not by measured widths; for 3
        // characters, centre gives -9 × 4 = -36 and right gives -54.
        switch (eSortType) {
            //font의 정렬방향 반영
            case BM_eFontSort.eCENTER: {
                    goFontParent.transform.localPosition = new Vector2(-9 * (cScore.Length + 1), 0);

                }
                break;
            case BM_eFontSort.eLEFT: {
                    goFontParent.transform.localPosition = new Vector2(-18, 0);
                }
                break;
            case BM_eFontSort.eRIGHT: {
                    goFontParent.transform.localPosition = new Vector2(-18 * (cScore.Length), 0);
                }
                break;
        }

        //확대 축소 애니메이션 추가및 제거
        if (fEndScaleDur > 0f) {
            // When a duration is positive, v2MidScale (for scaling) and v2TargetPosition (for
            // moving) must be given, since .Value is read without a null check.
            TweenScale tweenScale = goScoreFont.AddComponent<TweenScale>();
            tweenScale.from = v2StartScale.Value;
            tweenScale.to = v2MidScale.Value;
            tweenScale.duration = fMidScaleDur;
            tweenScale.PlayForward();
            tweenScale.StartCoroutine(BM_CoMidScale(tweenScale, fMidScaleDur, v2MidScale, v2EndScale, fEndScaleDur));
        }

        //움직임 추가
        if (fMoveDur > 0f) {
            TweenPosition tweenPosition = goScoreFont.AddComponent<TweenPosition>();
            tweenPosition.from = v2Position.Value;
            // The target is an offset added to the start position.
            tweenPosition.to = v2Position.Value + v2TargetPosition.Value;
            tweenPosition.duration = fMoveDur;
            tweenPosition.PlayForward();
        }

        //fMoveDur + fEndScaleDur + fAlphaDur 보다 다소 길게 대기하면 완료될 것임
        goScoreFont.AddComponent<BM_cSelfDestroy>().BM_SelfDestroy(fDestroyTime);

    }

    //확대 축소
    public static IEnumerator BM_CoMidScale(TweenScale cTWScale, float fTime, Vector2? v2MidScale = null, Vector2? v2EndScale = null, float fEndScaleDur = 0f) {
        // After the grow phase, setting from to the end scale and playing in reverse moves the
        // tween from the mid scale to v2EndScale; with no end scale given, it returns to the start
        // scale.
        yield return new WaitForSeconds(fTime);

        cTWScale.duration = fEndScaleDur;
        if (v2EndScale != null) cTWScale.from = v2EndScale.Value;
        cTWScale.PlayReverse();

        yield break;
    }

    //원하는 형태로 숫자 출력하기
    public static string BM_FormatString(string strInput, string strInsert, int iInsertCount) {
        // Walks from the end, inserting the separator before every iInsertCount-th character
        // counted from the right: "1234567" with 3 gets inserts at index 4 then 1, giving
        // "1,234,567".
        System.Text.StringBuilder sb = new System.Text.StringBuilder(strInput);
        int i = sb.Length;
        int iCount = 0;
        while (i > 0) {
            if (iCount != 0 && iCount % iInsertCount == 0) {
                sb.Insert(i, strInsert);
            }
            i--;
            iCount++;
        }
        return sb.ToString();
    }

}
