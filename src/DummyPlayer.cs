using UnityEngine;

/// <summary>
/// 로컬 테스트용 상대: 받은 패킷을 로그로 남긴다
/// </summary>
public class DummyPlayer
{
    public void SendMessage(JSONObject _packet)
    {
        Debug.Log("DummyPlayer " + _packet.Print());
    }
}
