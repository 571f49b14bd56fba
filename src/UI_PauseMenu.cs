using UnityEngine;

/// <summary>
/// Back button does the same as the resume button.
/// </summary>
public class UI_PauseMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (GetComponent<BackButtonListener>() != null)
            GetComponent<BackButtonListener>().Open(Close);
    }

    public void Close()
    {
       MonoSingleton<BM_cUI_Ingame>.Instance.BTN_Resume();
    }
}
