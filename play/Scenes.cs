// The scenes the code names, as the root objects and components each one holds. What the scene's
// art and layout would have held is left to the stand-in's blanks (stubs/UnityEngine/Engine.cs);
// what a scene holds inactive until the code opens it is made here, inactive.
using System.Reflection;
using DG.Tweening;
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("0_CI", () => Host.SceneObject("CI").AddComponent<BM_cCIScene>());
        Host.RegisterScene("0_Intro", BuildIntro);
        Host.RegisterScene("0_Lobby", BuildLobby);
        Host.RegisterScene("0_InGame", BuildInGame);
        Host.RegisterPrefab("Prefab/StageButton", BuildStageButton);
        Host.RegisterPrefab("Prefab/CookieObject", BuildCookie);
        Host.RegisterPrefab("Prefab/Popup_PVPMatch", BuildPVPMatch);
        Host.RegisterPrefab("Prefab/FlyGem", BuildFlyGem);
        Host.RegisterPrefab("CharAnim/AnimChar/C000_1", go => BuildBoss(go, typeof(BM_cAnimCharacter_C000_1)));
        Host.RegisterPrefab("CharAnim/AnimChar/C003", go => BuildBoss(go, typeof(BM_cAnimCharacter)));
    }

    // A boss character as its art holds it: "AnimObject" with its texture, its animation (the appear clip calls
    // BM_BossAppear as it ends) and its script, serialized as an in-game boss (the C000_1 art is the grade 1 boss).
    static void BuildBoss(GameObject go, System.Type script)
    {
        GameObject anim = Host.SceneObject("AnimObject", go.transform);
        anim.AddComponent<UITexture>();
        AnimationClip appear = new AnimationClip { name = "appear_01", length = 1f };
        appear.AddEvent(new AnimationEvent { functionName = "BM_BossAppear", time = 1f });
        anim.AddComponent<Animation>().AddClip(appear, appear.name);
        BM_cAnimCharacter character = (BM_cAnimCharacter)anim.AddComponent(script);
        typeof(BM_cAnimCharacter).GetField("_eCharType", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(character, BM_eCharacterType.eBOSSINGAME);
        if (character is BM_cAnimCharacter_C000_1 boss) boss._BossGrade = 1;
    }

    static GameObject[] Children(string name, int count, Transform parent)
    {
        GameObject[] gos = new GameObject[count];
        for (int i = 0; i < count; i++) gos[i] = Host.SceneObject(name + i, parent);
        return gos;
    }

    static void BuildStageButton(GameObject go)
    {
        UI_StageButton button = go.AddComponent<UI_StageButton>();
        button._StarImg = Children("Star", 3, go.transform);
        button._LockImg = Host.SceneObject("Lock", go.transform);
        button._Label = Host.SceneObject("Label", go.transform).AddComponent<UILabel>();
        button.m_TweenAni = go.AddComponent<DOTweenAnimation>();
    }

    static void BuildCookie(GameObject go)
    {
        Host.SceneObject("Sprite", go.transform).AddComponent<SpriteRenderer>();
        BM_cCookie cookie = go.AddComponent<BM_cCookie>();
        cookie.cScale = go.AddComponent<TweenScale>();
        go.AddComponent<BM_cTouch>();
        go.AddComponent<BoxCollider>().size = new Vector3(BM_cGameController.TILE_SIZE, BM_cGameController.TILE_SIZE, 1f);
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
        // under each term its buttons, each handing the term and itself to AgreeTermAndCondition
        foreach (string term in new[] { "Kakao_Yakgwan", "Kakao_PersonalInfo" })
        {
            Transform t = Host.SceneObject(term, logo.goKakao_Agreement.transform).transform;
            foreach (string button in new[] { "Agree", "DisAgree", "View" })
                Button(button, t, logo, "AgreeTermAndCondition").GetComponent<UIEventTrigger>().onClick[0].parameters[0].obj = t.gameObject;
        }
        // the term page: its text in a scroll view with its scroll bar beside it, its title, its close button
        logo.goKakaoTermPage = Inactive("Kakao_TermPage", logo.goKakaoObject.transform);
        Transform draggable = Host.SceneObject("TextDraggable", logo.goKakaoTermPage.transform).transform;
        Label("lbTextTerm", Host.SceneObject("Scrollview", draggable).AddComponent<UIScrollView>().transform);
        Host.SceneObject("ScrollBar", draggable).AddComponent<UIScrollBar>();
        Label("Title", logo.goKakaoTermPage.transform);
        Button("CloseTermPage", logo.goKakaoTermPage.transform, logo, "AgreeTermAndCondition");
        logo.m_goLogoLoadingBar = Inactive("LoadingBar", root.transform);
    }

    static void BuildInGame()
    {
        BM_cGameController gc = Host.SceneObject("GameController").AddComponent<BM_cGameController>();
        gc._3DCamera = Host.SceneObject("3DCamera").AddComponent<Camera>();
        gc._3DCamera.tag = "MainCamera";
        GameObject root = Host.SceneObject("UI Root");
        root.AddComponent<BM_cUIController>();
        BM_cUI_Ingame ui = root.AddComponent<BM_cUI_Ingame>();
        ui.lbCurMove = Host.SceneObject("lbCurMove", root.transform).AddComponent<BM_cUILabel>();
        ui.lbScore = Host.SceneObject("lbScore", root.transform).AddComponent<BM_cUILabel>();
        // the item buttons, each with its count; the pause button
        ui.DownUI = Host.SceneObject("DownUI", root.transform);
        ui.lbItemOne = Host.SceneObject("lbItemOne", Button("One", ui.DownUI.transform, ui, "OpenItempPopup").transform).AddComponent<BM_cUILabel>();
        ui.lbItemCross = Host.SceneObject("lbItemCross", Button("Cross", ui.DownUI.transform, ui, "OpenItempPopup").transform).AddComponent<BM_cUILabel>();
        Host.SceneObject("Off", Button("Button_Setting", root.transform, ui, "BM_SettingButton").transform);
        ui.GemUI = Host.SceneObject("GemUI", root.transform);
        Host.SceneObject("lbGem", ui.GemUI.transform).AddComponent<UILabel>().gameObject.AddComponent<UI_InGame_GemCount>();
        ui.lbItemStageShuffle = Host.SceneObject("lbItemStageShuffle", root.transform).AddComponent<BM_cUILabel>();
        ui.lbStageNum = Host.SceneObject("lbStageNum", root.transform).AddComponent<BM_cUILabel>();
        ui.goShopUI = BuildShop(root.transform);
        // the PVP bar (shown by its animation in PVP): each side's progress, its walker's frames
        ui.PVPUI = Host.SceneObject("PVPUI", root.transform);
        ui._PVPProgress0 = Host.SceneObject("PVPProgress0", ui.PVPUI.transform).AddComponent<UI_PVPProgress>();
        ui._PVPProgress1 = Host.SceneObject("PVPProgress1", ui.PVPUI.transform).AddComponent<UI_PVPProgress>();
        ui._PVPProgress0._SpriteList.AddRange(new[] { "walk_0", "walk_1" });
        ui._PVPProgress1._SpriteList.AddRange(new[] { "walk_0", "walk_1" });
        ui.arGoScoreStar = Children("ScoreStar", 3, root.transform);
        ui.arbOnStar = new bool[3];
        ui.goEventTexture = Host.SceneObject("EventTexture", root.transform).AddComponent<SpriteRenderer>();
        ui._PVPUIPrefab = Resources.Load<GameObject>("Prefab/Popup_PVPMatch");
        ui.goStageSuccess = Inactive("StageSuccess", root.transform);
        UI_StageSuccess success = ui.goStageSuccess.AddComponent<UI_StageSuccess>();
        success.m_lbStageText = Label("lbStageText", ui.goStageSuccess.transform);
        foreach (GameObject star in Children("Star", 3, ui.goStageSuccess.transform.Find("Popup_BG/StageInfo_Star")))
            star.AddComponent<UISprite>();
        // the result buttons play their animation on the tap (BTN_GoWorldMap)
        GameObject next = Button("Popup_Button_NextStage", ui.goStageSuccess.transform, ui, "BTN_GoWorldMap");
        next.AddComponent<Animation>();
        success.m_lbNextStage = Label("lbNextStage", next.transform);
        success.m_lbRetryStage = Label("lbRetryStage", ui.goStageSuccess.transform);
        Button("Button_Close", ui.goStageSuccess.transform, ui, "BTN_GoWorldMap").AddComponent<Animation>();
        ui.goBgBlack = Inactive("BgBlack", root.transform);
        ui.goBgBlack.AddComponent<UIPanel>();
        Host.SceneObject("ModalStack", ui.goBgBlack.transform).AddComponent<TweenAlpha>();

        // the item buy box: its labels and sprite are blanks, its fade is Modal's TweenAlpha
        ui.goItemPopup = Inactive("Popup_ItemBuy", root.transform);
        BM_cItemBuyBox buyBox = ui.goItemPopup.AddComponent<BM_cItemBuyBox>();
        Host.SceneObject("Modal", buyBox.transform).AddComponent<TweenAlpha>();
        Button("Button_Buy", buyBox.transform, buyBox, "BtnBuyItem");
        Button("Button_Cancel", buyBox.transform, buyBox, "BtnClose");

        // out of moves: continue for gems, retry, or back to the map
        ui.goStageFail = Inactive("StageFail", root.transform);
        ui.goStageFail.AddComponent<UIPanel>();
        ui.goStageFail.AddComponent<UI_Popup_Stage_Fail>();
        Button("Button_Continue", ui.goStageFail.transform, ui, "BTN_Continue_PlusFive");
        Button("Button_Retry", ui.goStageFail.transform, ui, "UI_BTN_RESTART");
        Button("Button_Close", ui.goStageFail.transform, ui, "BTN_GoWorldMap").AddComponent<Animation>();

        // the pause menu: its first child holds the stage number
        ui.goSetting = Inactive("PauseMenu", root.transform);
        ui.goSetting.AddComponent<UI_PauseMenu>();
        Host.SceneObject("LB_Stage_Number", Host.SceneObject("Title", ui.goSetting.transform).transform).AddComponent<UILabel>();
        foreach (string toggle in new[] { "Togle_Music", "Togle_Sound" })
        {
            GameObject go = Button(toggle, ui.goSetting.transform, ui, toggle == "Togle_Music" ? "BTN_SetMusic" : "BTN_SetSound");
            Host.SceneObject("On", go.transform);
            Host.SceneObject("Off", go.transform);
        }
        ui.lbContinueGame = Host.SceneObject("Label", Button("Button_Resume", ui.goSetting.transform, ui, "BTN_Resume").transform).AddComponent<UILabel>();
        ui.lbStopGame = Host.SceneObject("Label", Button("Button_GiveUp", ui.goSetting.transform, ui, "BTN_DropGame").transform).AddComponent<UILabel>();
        Button("Button_Replay", ui.goSetting.transform, ui, "BTN_ReplayGame");

        // the stage talk, inactive until a stage with talk lines opens it: skip it all, or tap for the next line
        ui.cIngameTalk = Inactive("Talk", root.transform).AddComponent<BM_cIngameTalk>();
        Button("Button_Skip", ui.cIngameTalk.transform, ui.cIngameTalk, "BTN_SKIP");
        Button("Button_Next", ui.cIngameTalk.transform, ui.cIngameTalk, "BTN_SKIPTEXT");
    }

    // A button as NGUI wires it in a scene: a collider, and a trigger calling target's method on a tap
    // (a method that takes a GameObject gets the button).
    static GameObject Button(string name, Transform parent, MonoBehaviour target, string method)
    {
        GameObject go = Host.SceneObject(name, parent);
        go.AddComponent<BoxCollider>();
        EventDelegate call = new EventDelegate(target, method);
        foreach (EventDelegate.Parameter p in call.parameters) p.obj = go;
        go.AddComponent<UIEventTrigger>().onClick.Add(call);
        return go;
    }

    // The shop window, inactive: a button per cash pack (iBuyIdx 0..4) with its price, the ad-free and the rewarded-ad buttons.
    static BM_cShopUI BuildShop(Transform parent)
    {
        BM_cShopUI shop = Inactive("Shop", parent).AddComponent<BM_cShopUI>();
        shop.m_lbPrice = new UILabel[5];
        shop.m_CountryPrefix = new UISprite[5];
        for (int i = 0; i < 5; i++)
        {
            BM_cBtnShopItem item = Host.SceneObject("ShopItem" + i, shop.transform).AddComponent<BM_cBtnShopItem>();
            item.cShopUI = shop;
            item.iBuyIdx = i;
            shop.m_lbPrice[i] = Host.SceneObject("Price", item.transform).AddComponent<UILabel>();
            shop.m_CountryPrefix[i] = Host.SceneObject("Prefix", item.transform).AddComponent<UISprite>();
        }
        Host.SceneObject("Button_AdFree", shop.transform).AddComponent<BM_cAdFree>();
        Host.SceneObject("Button_Reward", shop.transform).AddComponent<BM_cRewardButton>();
        return shop;
    }

    static void BuildLobby()
    {
        GameObject root = Host.SceneObject("UI Root");
        BM_cUIController ui = root.AddComponent<BM_cUIController>();
        ui.cShopUI = BuildShop(root.transform);
        ui.cSettingUI = Inactive("Setting", root.transform).AddComponent<BM_cSettingUI>();
        ui.cSettingUI.m_SelectLanguagePopup = Inactive("SelectLanguage", ui.cSettingUI.transform);
        UI_SelectLanguage language = ui.cSettingUI.m_SelectLanguagePopup.AddComponent<UI_SelectLanguage>();
        language.gameObject.AddComponent<DOTweenAnimation>().onRewind.AddListener(language.OnTweenComplete);
        ui.cSettingUI.m_HelpScreen = Inactive("HelpScreen", ui.cSettingUI.transform);
        ui.cSettingUI.m_HelpScreen.AddComponent<UI_HelpScreen>().m_SettingPopup = ui.cSettingUI;
        // the Google Play buttons: each a sprite with its collider and its button script
        string[] googleButtons = { "Button_Achievement", "Button_Leaderboard", "Button_Save", "Button_Load", "Button_Share" };
        System.Type[] googleTypes = { typeof(BM_cAchievement), typeof(BM_cLeaderboard), typeof(BM_cSaveButton), typeof(BM_cLoadButton), typeof(BM_cGooglePlusShare) };
        for (int i = 0; i < googleButtons.Length; i++)
        {
            GameObject button = Host.SceneObject(googleButtons[i], ui.cSettingUI.transform);
            button.AddComponent<BoxCollider>();
            button.AddComponent<UISprite>();
            ((BM_cButtonBase)button.AddComponent(googleTypes[i])).cConnectedUI = ui.cSettingUI;
        }
        Host.SceneObject("Button_Option", root.transform).AddComponent<BM_cOptionButton>().cConnectedUI = ui.cSettingUI;
        Host.SceneObject("Button_Shop", root.transform).AddComponent<BM_cShopWndOpenButton>();

        BM_cSwitchMode switchMode = Host.SceneObject("Button_Switch", root.transform).AddComponent<BM_cSwitchMode>();
        switchMode.goMoveLobby = Inactive("Button_Home", switchMode.transform);
        switchMode.goMovePVP = Inactive("Button_ToPVP", switchMode.transform);

        GameObject panel = Host.SceneObject("PopupPanel", root.transform);
        panel.AddComponent<UIPanel>();
        BM_ImagePopup popup = Host.SceneObject("PopupList", panel.transform).AddComponent<BM_ImagePopup>();
        popup.cBgTweener = Host.SceneObject("BG", popup.transform).AddComponent<TweenHeight>();
        for (int i = 0; i < 3; i++)
        {
            GameObject item = Inactive("PopupItem" + i, popup.transform);
            item.AddComponent<BM_cPopupListButton>();
            popup.lGoItems.Add(item);
        }
        ui._PVPPopup = BuildPVPPopup(root.transform);
        ui.goDailyGift = Inactive("DailyGift", root.transform);
        UI_DayReward reward = ui.goDailyGift.AddComponent<UI_DayReward>();
        reward.gameObject.AddComponent<DOTweenAnimation>().id = "Open";
        DOTweenAnimation close = reward.gameObject.AddComponent<DOTweenAnimation>();
        close.id = "Close";
        close.onComplete.AddListener(reward.OnTweenComplete);
        ui.SaveScreen = Inactive("SaveScreen", root.transform);
    }

    // The PVP popup, inactive: a panel whose fade ends in the window's OnCloseEnd, the window (UI_Lobby_PVPDrag)
    // with its scroll panel, and three levels under it the battle button and the friend button (with its
    // invitation badge, a button that opens the inbox).
    static GameObject BuildPVPPopup(Transform parent)
    {
        GameObject popup = Inactive("PVPPopup", parent);
        TweenAlpha fade = Host.SceneObject("Panel", popup.transform).AddComponent<TweenAlpha>();
        UI_Lobby_PVPDrag drag = Host.SceneObject("PVPDrag", fade.transform).AddComponent<UI_Lobby_PVPDrag>();
        fade.onFinished.Add(new EventDelegate(drag, "OnCloseEnd"));
        drag._ScrollPannel = Host.SceneObject("ScrollPanel", drag.transform).AddComponent<UIPanel>();
        Transform grid = Host.SceneObject("Grid", drag._ScrollPannel.transform).transform;
        GameObject battle = Host.SceneObject("Button_Battle", grid);
        battle.AddComponent<BoxCollider>();
        battle.AddComponent<UI_Lobby_PVPButton>();
        GameObject friend = Host.SceneObject("Button_Friend", grid);
        friend.AddComponent<BoxCollider>();
        UI_Lobby_PVPFriend friendButton = friend.AddComponent<UI_Lobby_PVPFriend>();
        friendButton._InvitationLabel = Label("Label", Button("Invitation", friend.transform, friendButton, "OnInvitationClick").transform);
        return popup;
    }

    static UILabel Label(string name, Transform parent) { return Host.SceneObject(name, parent).AddComponent<UILabel>(); }

    static UISprite[] Sprites(string name, int count, Transform parent)
    {
        UISprite[] sprites = new UISprite[count];
        for (int i = 0; i < count; i++) sprites[i] = Host.SceneObject(name + i, parent).AddComponent<UISprite>();
        return sprites;
    }

    // A player's side of the match window; the opponent's has the roulette that spins until they are found.
    static UI_Lobby_PVPPlayer BuildPVPPlayer(string name, Transform parent, bool roulette)
    {
        GameObject go = Host.SceneObject(name, parent);
        UI_Lobby_PVPPlayer player = go.AddComponent<UI_Lobby_PVPPlayer>();
        go.AddComponent<DOTweenAnimation>().id = "open";
        go.AddComponent<DOTweenAnimation>().id = "close";
        player._Flag = Host.SceneObject("Flag", go.transform).AddComponent<UISprite>();
        player._UserPic = Host.SceneObject("UserPic", go.transform).AddComponent<UITexture>();
        player._Name = Label("Name", go.transform);
        player._WinCount = Label("WinCount", go.transform);
        player._LoseCount = Label("LoseCount", go.transform);
        player._AccelerateCurve = new AnimationCurve();
        player._GemObject = Host.SceneObject("Gem", go.transform);
        player._GemLabel = Label("GemLabel", player._GemObject.transform);
        player.RouletteSprite = new UISprite[0];
        player.DummyFace = new UISprite[0];
        if (!roulette) return player;
        player.Roulette = Host.SceneObject("Roulette", go.transform);
        player.RouletteSprite = Sprites("Face", 3, player.Roulette.transform);
        player.RouletteResult = Host.SceneObject("RouletteResult", go.transform);
        player.DummyFace = Sprites("DummyFace", 2, player.RouletteResult.transform);
        player.RouletteResult.AddComponent<DOTweenAnimation>().onComplete.AddListener(player.OnStopRoulette);
        return player;
    }

    // A rematch button: it opens and closes by its tweens, and hides at the end of the closing one.
    static GameObject BuildRematchButton(string name, Transform parent)
    {
        GameObject go = Inactive(name, parent);
        UI_PVPRematchButton button = go.AddComponent<UI_PVPRematchButton>();
        button._Sprite = go.AddComponent<UISprite>();
        button._Label = Label("Label", go.transform);
        go.AddComponent<BoxCollider>();
        go.AddComponent<DOTweenAnimation>().id = "open";
        DOTweenAnimation close = go.AddComponent<DOTweenAnimation>();
        close.id = "close";
        close.onComplete.AddListener(button.ON_TWEEN_END);
        return go;
    }

    // Prefab/Popup_PVPMatch: the match window, in the lobby (finding the opponent, the entry fees) and in game
    // (the result, the prize, the rematch). Its fade ends in OnEndClose.
    static void BuildPVPMatch(GameObject go)
    {
        UI_Lobby_PVPMatch match = go.AddComponent<UI_Lobby_PVPMatch>();
        match._PannelTween = go.AddComponent<TweenAlpha>();
        match._PannelTween.onFinished.Add(new EventDelegate(match, "OnEndClose"));
        match._Player0 = BuildPVPPlayer("Player0", go.transform, false);
        match._Player1 = BuildPVPPlayer("Player1", go.transform, true);
        match.MoveTargetObject = Host.SceneObject("GemTotal", go.transform);
        match.GemTotalLabel = Label("GemTotalLabel", match.MoveTargetObject.transform);
        match.MoveGemPrefab = Resources.Load<GameObject>("Prefab/FlyGem");
        match._WinEffect0 = Inactive("WinEffect0", match._Player0.transform);
        match._WinEffect1 = Inactive("WinEffect1", match._Player1.transform);
        match._WinLabel0 = Inactive("WinLabel0", match._Player0.transform).AddComponent<UILabel>();
        match._WinLabel1 = Inactive("WinLabel1", match._Player1.transform).AddComponent<UILabel>();
        match._LeaveMessageBox = Inactive("LeaveMessageBox", go.transform);
        Label("Label", match._LeaveMessageBox.transform);
        match.Player0ReadyButton = BuildRematchButton("Player0Ready", go.transform);
        match.Player1ReadyButton = BuildRematchButton("Player1Ready", go.transform);
        GameObject exit = Host.SceneObject("Button_Exit", go.transform);
        exit.AddComponent<BoxCollider>();
        Label("Label", exit.transform);
        match._ExitTween = exit.AddComponent<DOTweenAnimation>();
        match._ExitTween.id = "open";
        exit.AddComponent<DOTweenAnimation>().id = "close";
    }

    // Prefab/FlyGem: a gem that flies from one pot to another (UI_FlyGem on its child, which ends the clone).
    static void BuildFlyGem(GameObject go)
    {
        UI_FlyGem gem = Host.SceneObject("Gem", go.transform).AddComponent<UI_FlyGem>();
        gem._HeightCurve = new AnimationCurve();
        gem._PopCurve = new AnimationCurve();
        gem._MoveCurve = new AnimationCurve();
    }
}
