using UnityEngine;

/// <summary>
/// 스테이지 튜토리얼
/// </summary>
public class TutorialControl : MonoSingleton<TutorialControl>
{
    public bool _Use;
    public bool _Show;

    public void Check()
    {
        throw new System.NotImplementedException();
    }

    public void Process()
    {
        throw new System.NotImplementedException();
    }
}
