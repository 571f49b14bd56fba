/*
 * Waits until bLoadScene is true, fades cTa forward, and loads the 0_Intro scene once the tween
 * factor reaches 0.95.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class BM_cCIScene : MonoBehaviour {

    public TweenAlpha cTa;
    bool bLoadScene = true;

    IEnumerator Start ()
    {
        while(!bLoadScene)
        {
            yield return null;
        }
        cTa.PlayForward();
        while (cTa.tweenFactor < 0.95f)
            yield return null;

        SceneManager.LoadScene("0_Intro");
    }
}
