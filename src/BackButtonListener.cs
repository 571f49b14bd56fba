/*
 * Escape closes only the most recently enabled listener that has a callback: listeners join a
 * shared static list on enable and leave it on disable, and each one's Update scans that list from
 * its top.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 뒤로 가기 키로 맨 위의 창 닫기
/// </summary>
public class BackButtonListener : MonoBehaviour
{
    static readonly List<BackButtonListener> s_lOpened = new List<BackButtonListener>();
    static int s_iHandledFrame = -1;

    Action m_Callback;

    public void Open(Action callback)
    {
        m_Callback = callback;
    }

    void OnEnable()
    {
        s_lOpened.Add(this);
    }

    void OnDisable()
    {
        s_lOpened.Remove(this);
    }

    void Update()
    {
        // The frame stamp keeps any other listener from handling the same press in this frame.
        if (!Input.GetKeyDown(KeyCode.Escape) || s_iHandledFrame == Time.frameCount)
            return;

        for (int i = s_lOpened.Count - 1; i >= 0; i--)
        {
            if (s_lOpened[i].m_Callback == null)
                continue;

            if (s_lOpened[i] == this)
            {
                s_iHandledFrame = Time.frameCount;
                m_Callback();
            }
            // The top listener with a callback decides; if it is another one, this one does
            // nothing.
            return;
        }
    }
}
