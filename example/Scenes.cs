/*
 * Builds scene objects in code by index: 0 is the boot fader, 1 the menu, and any other index the
 * play table. Each root is created inactive and filled with children through Tao, Chu and Nut. Its
 * components' fields and listeners are wired, and only then is the root activated. Unity calls a
 * component's Awake when its object first becomes active in the hierarchy, so the scripts wake
 * with their references already set. Object names are what Program's Find and Label look for, so
 * renaming an object changes the commands that reach it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects as the scene files would hold them: names, components, the
/// Inspector's fields and the wiring of the controls. Each scene is built inactive, then woken.
/// </summary>
public static class Scenes
{
    public static void Build(int index)
    {
        if (index == 0) BuildBoot();
        else if (index == 1) BuildMenu();
        else BuildPlay();
    }

    static void BuildBoot()
    {
        GameObject fader = Tao("Fader", null, false);
        fader.AddComponent<FaderCaller>();
        fader.SetActive(true);
    }

    static void BuildMenu()
    {
        GameObject canvas = Tao("Canvas", null, false);

        GameObject menu = Tao("Menu", canvas);
        Tao("Music", menu).AddComponent<AudioSource>();
        MenuStart menuStart = menu.AddComponent<MenuStart>();
        menuStart.TitleBarText = Chu("TitleBar", menu);
        menuStart.MakeMoneyIconText = Chu("MakeMoney", menu);
        menuStart.LeaderboardIconText = Chu("Leaderboard", menu);
        menuStart.SettingIconText = Chu("Setting", menu);
        menuStart.AchievementText = Chu("Achievement", menu);

        // Hidden at start. Its Text child has the same name, PopupThemXu, and its "+ Xu" label is
        // fixed here rather than taken from NgonNguFactory.
        GameObject popupThemXu = Tao("PopupThemXu", canvas, false);
        Chu("PopupThemXu", popupThemXu, "+ Xu");
        Nut("CloseThemXu", popupThemXu, "X", () => popupThemXu.SetActive(false));

        GameObject selectAvatar = Tao("SelectAvatar", canvas, false);
        SelectAvatarManager avatarManager = selectAvatar.AddComponent<SelectAvatarManager>();
        avatarManager.Title = Chu("SelectAvatarTitle", selectAvatar);
        // The label "" rather than null makes Nut add a Text to the button, which the Button field
        // needs. A null label would give null here.
        avatarManager.Button = Nut("StartButton", selectAvatar, "", avatarManager.SaveAvatar).GetComponent<Text>();
        avatarManager.contentElement = Tao("AvatarContent", selectAvatar);
        avatarManager.borderAvatarElement = Tao("AvatarBorder", selectAvatar);
        avatarManager.avatarElement = Resources.Load<GameObject>("Prefab/Avatar");
        avatarManager.avatarElement.GetComponent<AvatarClick>();

        GameObject inputNameObj = Tao("InputName", canvas, false);
        InputName inputName = inputNameObj.AddComponent<InputName>();
        // NameField is an InputField on its own child, and it is the target of "type NameField
        // ...".
        inputName.inputName = Tao("NameField", inputNameObj).AddComponent<InputField>();
        inputName.ChonAvatar = selectAvatar;
        inputName.WelcomeText = Chu("WelcomeText", inputNameObj);
        inputName.InputFieldText = Chu("NamePlaceholder", inputNameObj);
        inputName.ButtonText = Nut("Next", inputNameObj, "", inputName.SavePlayerName).GetComponent<Text>();
        inputName.NoteText = Chu("NoteText", inputNameObj);

        GameObject language = Tao("PopupLanguage", canvas, false);
        ChonNgonNgu chonNgonNgu = language.AddComponent<ChonNgonNgu>();
        chonNgonNgu.InputName = inputNameObj;
        // "vietnamese" is the exact value NgonNguFactory.Instance compares the saved language
        // with; any other value gives English.
        Nut("TiengViet", language, "Tiếng Việt", () => chonNgonNgu.Chon("vietnamese"));
        Nut("English", language, "English", () => chonNgonNgu.Chon("english"));

        FirstRun firstRun = Tao("FirstRun", canvas).AddComponent<FirstRun>();
        firstRun.PopupLanguage = language;
        firstRun.effectTet = Resources.Load<GameObject>("Particles/EffectTet");

        GameObject medals = Tao("Medals", canvas);
        medals.AddComponent<HuanChuong>().MedalContent = Tao("MedalContent", medals);

        BuildPopupTaoBan(canvas, popupThemXu);
        // Activated last, after BuildPopupTaoBan, so every menu script wakes with the whole canvas
        // built.
        canvas.SetActive(true);
    }

    static void BuildPopupTaoBan(GameObject canvas, GameObject popupThemXu)
    {
        // The popup starts hidden. CreateTable sits on the canvas, outside the popup, so it can be
        // clicked while the popup is closed.
        GameObject popup = Tao("PopupTaoBan", canvas, false);
        PopupTaoBan taoBan = popup.AddComponent<PopupTaoBan>();
        Nut("CreateTable", canvas, "+", () => popup.SetActive(true));
        taoBan.PopupTitle = Chu("PopupTitle", popup);
        taoBan.CapDoTitle = Chu("CapDoTitle", popup);
        taoBan.CapDoText = Chu("CapDo", popup);
        taoBan.MucCuocTitle = Chu("MucCuocTitle", popup);
        taoBan.MucCuocText = Chu("MucCuoc", popup);
        taoBan.KieuChoiTitle = Chu("KieuChoiTitle", popup);
        taoBan.SoNguoiTitle = Chu("SoNguoiTitle", popup);
        taoBan.PlayText = Nut("Play", popup, "", taoBan.LoadPlayScene).GetComponent<Text>();
        taoBan.GoiYObj = Tao("GoiY", popup);
        taoBan.GoiYText = Chu("GoiYText", taoBan.GoiYObj);
        // Each button gets its own copy, goiY. A lambda that captured i would share the single
        // loop variable and see 4 at click time, so the copy lets the buttons pass 0 to 3.
        for (int i = 0; i < 4; i++)
        {
            int goiY = i;
            Nut("GoiY" + i, popup, "?", () => taoBan.OpenGoiY(goiY));
        }
        taoBan.SliderMucCuoc = Tao("SliderMucCuoc", popup).AddComponent<Slider>();
        // With Unity's default minValue of 0, the slider runs from 0 to 2. Its listener ignores
        // the value passed to it.
        taoBan.SliderMucCuoc.maxValue = 2;
        taoBan.SliderMucCuoc.onValueChanged.AddListener(v => taoBan.UpdateMucCuoc());
        taoBan.KieuChoiDropDown = Tao("KieuChoi", popup).AddComponent<Dropdown>();
        // Dropdown listeners receive the chosen option index directly.
        taoBan.KieuChoiDropDown.onValueChanged.AddListener(taoBan.UpdateKieuChoi);
        taoBan.LuatChoiDropDown = Tao("LuatChoi", popup).AddComponent<Dropdown>();
        taoBan.LuatChoiDropDown.onValueChanged.AddListener(taoBan.UpdateLuatChoi);
        taoBan.SoNguoiDropDown = Tao("SoNguoi", popup).AddComponent<Dropdown>();
        // The options run downwards, so index 0 is "8" and index 7 is "1": "pick SoNguoi 2"
        // chooses 6.
        taoBan.SoNguoiDropDown.AddOptions(new System.Collections.Generic.List<string> { "8", "7", "6", "5", "4", "3", "2", "1" });
        taoBan.SoNguoiDropDown.onValueChanged.AddListener(taoBan.UpdateSoNguoi);
        taoBan.BaCao = Tao("BaCao", popup).AddComponent<Toggle>();
        // Both toggles share UpdateToggle, which receives neither value.
        taoBan.BaCao.onValueChanged.AddListener(b => taoBan.UpdateToggle());
        // Each toggle's label is a child of that toggle, so the label is active only while the
        // toggle object is.
        taoBan.BaCaoText = Chu("BaCaoText", taoBan.BaCao.gameObject);
        taoBan.BaTien = Tao("BaTien", popup).AddComponent<Toggle>();
        taoBan.BaTien.onValueChanged.AddListener(b => taoBan.UpdateToggle());
        taoBan.BaTienText = Chu("BaTienText", taoBan.BaTien.gameObject);
        // The menu's hidden PopupThemXu, passed in rather than built again.
        taoBan.PopupThemXu = popupThemXu;
        Nut("ClosePopup", popup, "X", () => popup.SetActive(false));
    }

    static void BuildPlay()
    {
        GameObject canvas = Tao("Canvas", null, false);
        GameObject manager = Tao("GameManager", null, false);
        GameObjectManager objManager = manager.AddComponent<GameObjectManager>();
        RealPlay realPlay = manager.AddComponent<RealPlay>();

        Tao("Cards", canvas);
        objManager._boBaiMiddle = Tao("BoBai", canvas);
        objManager._boBaiMiddle.AddComponent<Image>().sprite = Resources.Load<Sprite>("CardBack");
        objManager._numberCardLeft = Chu("SoBaiConLai", objManager._boBaiMiddle);
        objManager._tempMatBai = Tao("TempMatBai", canvas);
        objManager._matBaiVoHinh = Tao("MatBaiVoHinh", canvas);
        // Play-scene buttons take a null label so that Nut adds no Text. Their label is a separate
        // Chu child, such as ChoiLaiText.
        objManager._buttonChoiLai = Nut("ChoiLai", canvas, null, realPlay.ChoiLai).gameObject;
        objManager._choiTiepText = Chu("ChoiLaiText", objManager._buttonChoiLai);
        objManager._buttonFlip = Nut("Flip", canvas, null, realPlay.NguoiChoiLatBai).gameObject;
        objManager._danhText = Chu("FlipText", objManager._buttonFlip);
        objManager._buttonTua = Nut("Tua", canvas, null, realPlay.TuaTruyenThong).gameObject;
        objManager._tuaText = Chu("TuaText", objManager._buttonTua);
        Toggle autoFlip = Tao("AutoFlip", canvas).AddComponent<Toggle>();
        autoFlip.onValueChanged.AddListener(realPlay.BatTatAuto);
        objManager._toggleAutoFlip = autoFlip.gameObject;
        objManager._autoHitText = Chu("AutoFlipText", objManager._toggleAutoFlip);
        // Sort and ChoQua are inactive parents, so SortText and ChoQuaText stay hidden while those
        // parents are inactive.
        objManager._sortText = Chu("SortText", Tao("Sort", canvas, false));
        objManager._choQuaText = Chu("ChoQuaText", Tao("ChoQua", canvas, false));
        objManager._endText = Chu("EndText", Nut("Back", canvas, null, realPlay.BackScene).gameObject);
        Nut("Pause", canvas, "||", realPlay.PauseToggle);
        // Unlike the menu's PopupThemXu, this one starts active.
        objManager._popupThemXU = Tao("PopupThemXu", canvas);
        Chu("PopupThemXu", objManager._popupThemXU, "+ Xu");
        objManager.VideoPromoteManager = Tao("VideoPromote", canvas).AddComponent<VideoPromoteManager>();
        objManager._voiceSources = Tao("Voices", canvas).AddComponent<AudioSource>();

        // There is one seat layout per player count: Players n holds Player1 to Player n.
        // PlayersContent[2] is therefore Players3 with three seats, making 36 seats in all.
        objManager.PlayersContent = new GameObject[8];
        for (int n = 1; n <= 8; n++)
        {
            GameObject content = objManager.PlayersContent[n - 1] = Tao("Players" + n, canvas);
            for (int p = 1; p <= n; p++)
            {
                GameObject player = Tao("Player" + p, content);
                Tao("BackCard", player);
                GameObject avatar = Tao("Avatar", player);
                Tao("Body", avatar).AddComponent<Image>();
                Chu("TenText", avatar);
                Chu("ChipText", avatar);
                // Emotion starts hidden. All seat Texts start empty, so PrintChanges leaves them
                // out until they are set.
                Tao("Emotion", avatar, false).AddComponent<Image>();
                Tao("Border", avatar);
                Chu("ChatText", Tao("Chat", player));
            }
        }

        // The canvas activates first, so GameObjectManager and RealPlay, which share one object,
        // wake after every canvas object is active.
        canvas.SetActive(true);
        manager.SetActive(true);
    }

    static GameObject Tao(string ten, GameObject cha, bool active = true)
    {
        // SetParent with false keeps the local transform. A child left active is still inactive in
        // the hierarchy under an inactive parent.
        GameObject obj = new GameObject(ten);
        if (cha != null) obj.transform.SetParent(cha.transform, false);
        obj.SetActive(active);
        return obj;
    }

    static Text Chu(string ten, GameObject cha, string text = "")
    {
        Text chu = Tao(ten, cha).AddComponent<Text>();
        chu.text = text;
        return chu;
    }

    /// <summary>A button; a label, when given, is a Text on the button itself.</summary>
    static Button Nut(string ten, GameObject cha, string nhan, UnityAction onClick)
    {
        GameObject nut = Tao(ten, cha);
        // A null label adds no Text at all, while "" adds an empty Text that a script can fill.
        if (nhan != null) nut.AddComponent<Text>().text = nhan;
        Button button = nut.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }
}

/// <summary>
/// The avatar prefab's click, as its scene would wire it: the picker gets the clicked avatar.
/// </summary>
public class AvatarClick : MonoBehaviour
{
    void Awake()
    {
        // Needs a Button on the same object. SelectAvatarManager.Instance is read at click time,
        // not in Awake, so the manager only has to exist by then.
        GetComponent<Button>().onClick.AddListener(() => SelectAvatarManager.Instance.SetAvatar(gameObject));
    }
}
