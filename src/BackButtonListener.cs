using UnityEngine;
using System;

/// <summary>
/// 뒤로 가기 키로 창 닫기
/// </summary>
public class BackButtonListener : MonoBehaviour
{
    Action m_Callback;

    public void Open(Action callback)
    {
        m_Callback = callback;
    }
}
