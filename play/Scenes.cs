// The scenes the code names, as the root objects and components each one holds. What the scene's
// art and layout would have held is left to the stand-in's blanks (stubs/UnityEngine/Engine.cs);
// what a scene holds inactive until the code opens it is made here, inactive.
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("0_CI", () => Host.SceneObject("CI").AddComponent<BM_cCIScene>());
        Host.RegisterScene("0_Intro", BuildIntro);
        Host.RegisterScene("0_Lobby", BuildLobby);
    }

    static GameObject Inactive(string name, Transform parent)
    {
        GameObject go = Host.SceneObject(name, parent);
        go.SetActive(false);
        return go;
    }

    static void BuildIntro()
    {
        GameObject root = Host.SceneObject("UI Root");
        BM_cLogo logo = root.AddComponent<BM_cLogo>();
        logo.goKakaoObject = Inactive("Kakao", root.transform);
        logo.goKakao_Agreement = Host.SceneObject("Kakao_Agreement", logo.goKakaoObject.transform);
        foreach (string term in new[] { "Kakao_Yakgwan", "Kakao_PersonalInfo" })
        {
            Transform t = Host.SceneObject(term, logo.goKakao_Agreement.transform).transform;
            Host.SceneObject("Agree", t);
            Host.SceneObject("DisAgree", t);
        }
        logo.goKakaoTermPage = Inactive("Kakao_TermPage", logo.goKakaoObject.transform);
        logo.m_goLogoLoadingBar = Inactive("LoadingBar", root.transform);
    }

    static void BuildLobby()
    {
        GameObject root = Host.SceneObject("UI Root");
        BM_cUIController ui = root.AddComponent<BM_cUIController>();
        ui.cShopUI = Inactive("Shop", root.transform).AddComponent<BM_cShopUI>();
        ui.cSettingUI = Inactive("Setting", root.transform).AddComponent<BM_cSettingUI>();
        ui.cSettingUI.m_SelectLanguagePopup = Inactive("SelectLanguage", ui.cSettingUI.transform);
        ui.cSettingUI.m_SelectLanguagePopup.AddComponent<UI_SelectLanguage>();
        ui.cSettingUI.m_HelpScreen = Inactive("HelpScreen", ui.cSettingUI.transform);
        ui.cSettingUI.m_HelpScreen.AddComponent<UI_HelpScreen>().m_SettingPopup = ui.cSettingUI;
        Host.SceneObject("Button_Option", root.transform).AddComponent<BM_cOptionButton>().cConnectedUI = ui.cSettingUI;
        ui._PVPPopup = Inactive("PVPPopup", root.transform);
        ui.goDailyGift = Inactive("DailyGift", root.transform);
        ui.SaveScreen = Inactive("SaveScreen", root.transform);
    }
}
