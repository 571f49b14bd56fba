/*
 * Plays a click-triggered cannon firing sequence. Awake finds the body, its first child (the
 * flower) and the fire sprite object, and OnEnable starts the idle clip. OnClick runs one
 * coroutine at a time, guarded by bPlayTouch. That coroutine steps through the fire sprites, plays
 * the body and flower clips, and parents a particle to the flower for the flower clip's length. It
 * then restores the first fire sprite and idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CannonAnimation : MonoBehaviour
{
    bool bPlayTouch;

    private float fFireAnimSpeed = 0.1f;

    public Sprite[] sprCannonFireAnim;
    public Sprite[] sprFire;
    public GameObject goTouchParticle;

    private GameObject goAnimBody;
    private GameObject goAnimFlower;
    private GameObject goSpriteAnimFire;
    private GameObject goTouchEffect;

    private Animation animBody;
    private Animation animFlower;

    void Awake()
    {
        goAnimBody = transform.Find("Thema_3_Canon_body").gameObject;
        goAnimFlower = goAnimBody.transform.GetChild(0).gameObject;
        goSpriteAnimFire = transform.Find("Thema_3_Canon_fire").gameObject;
    }

    void OnEnable()
    {
        animBody = goAnimBody.GetComponent<Animation>();
        animFlower = goAnimFlower.GetComponent<Animation>();

        animBody.Play("Thema_3_Canon_idle");

        bPlayTouch = false;
        // Deactivating the object stops its coroutine mid-sequence, so the flag and any leftover
        // particle are cleared here.
        if (goTouchEffect != null)
            Destroy(goTouchEffect);
    }

    void OnClick()
    {
        if (bPlayTouch == true)
            return;

        StartCoroutine(PlayTouchAnimation());
    }

    IEnumerator PlayTouchAnimation()
    {
        bPlayTouch = true;

        SpriteRenderer sprAnimRenderer = goSpriteAnimFire.GetComponent<SpriteRenderer>();
        int iSpriteCount = 0;
        while (sprFire.Length > iSpriteCount)
        {
            sprAnimRenderer.sprite = sprFire[iSpriteCount];
            yield return new WaitForSeconds(fFireAnimSpeed);
            iSpriteCount++;
        }

        animBody.Stop("Thema_3_Canon_idle");
        animBody.Play("Thema_3_Canon_body");
        animFlower.Play("Thema_3_Canon_flower");
        yield return new WaitForSeconds(fFireAnimSpeed);

        goTouchEffect = GameObject.Instantiate(goTouchParticle);
        goTouchEffect.transform.parent = goAnimFlower.transform;
        goTouchEffect.transform.localScale = new Vector3(1, 1, 1);
        goTouchEffect.transform.localPosition = Vector3.zero;

        yield return new WaitForSeconds(animFlower["Thema_3_Canon_flower"].clip.length);

        if (goTouchEffect != null)
            Destroy(goTouchEffect);

        // After the loop iSpriteCount equals sprFire.Length (for example 5 - 5), so this shows
        // frame 0 again.
        sprAnimRenderer.sprite = sprFire[iSpriteCount - sprFire.Length];
        animBody.Play("Thema_3_Canon_idle");

        bPlayTouch = false;
    }
}
