using UnityEngine;

public class BM_cBGController : MonoBehaviour {
    TweenAlpha tweener;

    void Awake() {
    }

    void OnEnable() {
        // TweenAlpha must sit on this object; it is looked up once and cached.
        if (tweener == null) {
            tweener = GetComponent<TweenAlpha>();
        }

        //튜너객체를 초기화 하고 기본 투명도를 약간 떨어뜨린다
        tweener.onFinished.Clear();
        tweener.tweenFactor = 0f;
    }

    //비활성화 될때 투명도를 다시 원래대로 돌림
    void OnDisable() {
        tweener.tweenFactor = 1f;
    }
}
