/*
 * Plays the game end to end as xunit facts: each test seeds stored player data and boots through
 * helpers of its base class, then drives the scenes by clicking named objects, setting control
 * values and running the stub's frame clock with Host.Advance. Results are read back from visible
 * texts, board messages, the scene index and values kept in ObscuredPrefs and PlayerPrefs. A scene
 * change takes effect only on the next simulated frame, so a test runs frames after a click that
 * loads a scene before checking Scene(). Host.Reset between boots in one test clears objects and
 * coroutines but leaves PlayerPrefs alone, which is how a later boot sees what an earlier one
 * saved.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game's jobs, through the example's scenes and the frame clock, as a player runs them.</summary>
public class JobTests : Nen
{
    /// <summary>
    /// Coins are kept as a long under playerXu; the money checks below compare it after each step.
    /// </summary>
    static long Xu()
    {
        return ObscuredPrefs.GetLong("playerXu");
    }

    /// <summary>The texts a seat of the play scene shows, as "Name: text".</summary>
    static string[] ChuGhe(int ghe)
    {
        // FindObjectsOfType returns only texts on active objects, and each name is its object's
        // name, so a spawned label reads like "MoneyDecrease(Clone): -100".
        Transform seat = Tim("Player" + ghe).transform;
        return UnityEngine.Object.FindObjectsOfType(typeof(Text)).Cast<Text>().Where(t => TrongGhe(t.transform, seat)).Select(t => t.name + ": " + t.text).ToArray();
    }

    static bool TrongGhe(Transform t, Transform seat)
    {
        // Walks up from the text through its parents; a text on the seat object itself counts as
        // inside.
        for (; t != null; t = t.parent)
        {
            if (t == seat) return true;
        }
        return false;
    }

    [Fact]
    public void BootLoadsTheMenu()
    {
        Boot();

        Assert.Equal(1, Scene());
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, ObscuredPrefs.GetString("unique"));
        Assert.NotNull(Tim("PopupLanguage"));
    }

    [Fact]
    public void FirstRunSetsUpThePlayer()
    {
        Boot();
        Click("TiengViet");
        Assert.Equal("vietnamese", ObscuredPrefs.GetString("language"));
        Assert.Equal("Chào mừng", Chu("WelcomeText"));

        Click("Next");
        Assert.Equal("Tên không được để trống", Chu("FadeText"));
        Tim("NameField").GetComponent<InputField>().text = "Anh";
        Click("Next");
        Assert.Null(Tim("InputName"));

        Click("StartButton");
        Assert.Equal("Hãy chọn một ảnh đại diện", Chu("FadeText"));
        GameObject[] avatars = Host.Objects.Where(g => g.activeInHierarchy && g.name == "Avatar(Clone)").ToArray();
        Assert.Equal(4, avatars.Length);
        // Turning SelectAvatar off and on sends OnEnable again through Host.Wake; the count must
        // still be 4, so re-enabling does not add a second set of avatars.
        GameObject chonAvatar = Tim("SelectAvatar");
        chonAvatar.SetActive(false);
        chonAvatar.SetActive(true);
        Assert.Equal(4, Host.Objects.Count(g => g.activeInHierarchy && g.name == "Avatar(Clone)"));
        // The third avatar, index 2, is chosen, which the saved nameAvatar is checked against
        // below.
        avatars[2].GetComponent<Button>().onClick.Invoke();
        Click("StartButton");
        // The gift is announced before it is paid: coins stay 0 until Ok is pressed, then become
        // 600.
        Assert.Equal("Quà chơi lần đầu: 600 Xu", Bang());
        Assert.Equal(0, Xu());

        Click("Ok");
        Assert.Equal(600, Xu());
        Assert.Equal(2, ObscuredPrefs.GetInt("nameAvatar"));
        Assert.Equal("Anh", ObscuredPrefs.GetString("playerName"));
        Assert.False(Switcher.Get("first_run"));
    }

    [Fact]
    public void UpdatePromptCancelledStaysQuietFor30Matches()
    {
        NguoiChoiCu(1000);
        PlayerPrefs.SetString("nowVersionAndroid", "9.0");
        ObscuredPrefs.SetInt("SoVanDaChoi", 12);
        Boot();
        Assert.Equal("Welcome Anh", Chu("FadeText"));
        Assert.StartsWith("A new version is available", Bang());

        Click("Cancel");
        // Cancelling stores the match count to ask again at: 12 played plus 30 gives 42.
        Assert.Equal(42, PlayerPrefs.GetInt("soVanUpdate"));
        // Host.Reset leaves PlayerPrefs alone, so soVanUpdate is still 42 when the game boots
        // again.
        Host.Reset();
        Boot();
        Assert.Null(Bang());

        // 43 matches played is past the stored 42, so the prompt returns.
        ObscuredPrefs.SetInt("SoVanDaChoi", 43);
        Host.Reset();
        Boot();
        Assert.StartsWith("A new version is available", Bang());
    }

    [Fact]
    public void MenuLabelsAndMusic()
    {
        NguoiChoiCu(1000, "vietnamese");
        Boot();

        Assert.Equal("Câu lạc bộ bài", Chu("TitleBar"));
        Assert.Equal("Kiếm xu", Chu("MakeMoney"));
        Assert.Equal("Bảng xếp hạng", Chu("Leaderboard"));
        Assert.Equal("Cài đặt", Chu("Setting"));
        AudioSource music = Tim("Music").GetComponent<AudioSource>();
        // The clip follows the local hour: before 12 morning, 12 to 16 afternoon, 17 on night; at
        // 16, for example, it is afternoon.
        int gio = DateTime.Now.Hour;
        Assert.Equal(gio < 12 ? "morning" : gio < 17 ? "afternoon" : "night", music.clip.name);
        Assert.True(music.loop);
        // In the stub a looping source with a clip counts as playing until Stop is called.
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void MedalsAreAnnouncedOneAtATimeThenShown()
    {
        // 2000000000000 coins, beyond int range; the two medal announcements below follow from
        // this amount.
        NguoiChoiCu(2000000000000);
        Boot();
        Assert.Contains("Gambler, fourth class", Bang());
        // Only one board exists at a time, and the medal list stays hidden until every medal has
        // been announced.
        Assert.Single(Host.Objects, g => g.name == "NotiBoard");
        Assert.Null(Tim("MedalContent"));

        Click("Ok");
        Assert.Contains("Gambler, third class", Bang());
        Click("Ok");
        Assert.Equal(1, ObscuredPrefs.GetInt("ConBacHangBa"));
        GameObject[] icons = Host.Objects.Where(g => g.activeInHierarchy && g.name == "Medal(Clone)").ToArray();
        // Sorted by name so the check does not depend on the order the icons were spawned in.
        Assert.Equal(new[] { "conbac3", "conbacbet" }, icons.Select(i => i.GetComponent<Image>().sprite.name).OrderBy(n => n));

        icons[0].GetComponent<Button>().onClick.Invoke();
        Assert.Contains("(Awarded)", Bang());
    }

    [Fact]
    public void CreateTableOptionsThenPlay()
    {
        NguoiChoiCu(1000);
        Boot();
        Click("CreateTable");
        Assert.Equal("Novice", Chu("CapDo"));
        Slider mucCuoc = Tim("SliderMucCuoc").GetComponent<Slider>();
        // Slider step 2 shows a bet of 100, the amount saved as moneyBet once the play type
        // returns to 0 below.
        mucCuoc.value = 2;
        Assert.Equal("100", Chu("MucCuoc"));

        // Play type 1 sets the bet to 1 and locks the slider; back at 0 the slider still holds 2
        // and the bet is 100 again.
        Tim("KieuChoi").GetComponent<Dropdown>().value = 1;
        Assert.Equal(1, ObscuredPrefs.GetLong("moneyBet"));
        Assert.False(mucCuoc.interactable);
        Tim("KieuChoi").GetComponent<Dropdown>().value = 0;
        Assert.Equal(2, mucCuoc.value);
        Assert.Equal(100, ObscuredPrefs.GetLong("moneyBet"));

        Toggle baTien = Tim("BaTien").GetComponent<Toggle>();
        // Rule 1 turns BaTien off, locks it and clears 3tien; rule 0 restores all three.
        Tim("LuatChoi").GetComponent<Dropdown>().value = 1;
        Assert.False(baTien.isOn || baTien.interactable || ObscuredPrefs.GetBool("3tien"));
        Tim("LuatChoi").GetComponent<Dropdown>().value = 0;
        Assert.True(baTien.isOn && baTien.interactable && ObscuredPrefs.GetBool("3tien"));
        Tim("BaCao").GetComponent<Toggle>().isOn = false;
        // The default of true makes this fail if 3cao was never written.
        Assert.False(ObscuredPrefs.GetBool("3cao", true));

        Tim("SoNguoi").GetComponent<Dropdown>().value = 6;
        Assert.Equal(2, ObscuredPrefs.GetInt("soNguoiChoi"));
        Click("GoiY2");
        Assert.StartsWith("Three of a kind", Chu("GoiYText"));

        Click("Play");
        // LoadScene is applied on the next simulated frame, so a second of frames runs before the
        // scene index is read.
        Host.Advance(1);
        Assert.Equal(2, Scene());
        Assert.Contains("TenText: Anh", ChuGhe(1));
        Assert.NotNull(Tim("Player2"));
        Assert.Null(Tim("Player3"));
    }

    [Fact]
    public void CreateTableWithTooFewCoinsOpensAddCoins()
    {
        NguoiChoiCu(30);
        Boot();
        Click("CreateTable");
        Tim("SliderMucCuoc").GetComponent<Slider>().value = 2;

        Click("Play");
        Assert.Equal("You don't have enough coins to play", Bang());
        Click("Ok");
        Assert.NotNull(Tim("PopupThemXu"));
        // The match never starts: a second later the scene is still the menu, 1.
        Host.Advance(1);
        Assert.Equal(1, Scene());
    }

    [Fact]
    public void TwoSeatMatchSettlesSavesAndReplays()
    {
        NguoiChoiCu(1000);
        // Sitting down takes the 100 bet at once: 1000 − 100 = 900.
        VaoBan(2, 0, 100);
        Assert.Equal(900, Xu());
        Assert.Contains("MoneyDecrease(Clone): -100", ChuGhe(1));
        string doiThu = ChuGhe(2).First(t => t.StartsWith("TenText"));
        // 1.5 s in, Tua is pressed, then 3.5 + 1.75 = 5.25 s more pass before both seats must show
        // a chat line.
        Host.Advance(1.5f);
        Click("Tua");
        Host.Advance(3.5f + 1.75f);
        Assert.Contains(ChuGhe(1), t => t.StartsWith("ChatText: "));
        Assert.Contains(ChuGhe(2), t => t.StartsWith("ChatText: "));

        Host.Advance(10);
        Assert.Contains("MoneyIncrease(Clone): WIN", ChuGhe(1));
        Assert.Contains("MoneyIncrease(Clone): +200", ChuGhe(1));
        Assert.Contains("MoneyDecrease(Clone): LOSE", ChuGhe(2));
        // The 900 left after the bet plus the 200 shown as won gives 1100, which the chip label
        // writes with a dot, 1.100.
        Assert.Equal(1100, Xu());
        Assert.Contains("ChipText: 1.100", ChuGhe(1));
        Assert.Contains(ChuGhe(2), t => t.StartsWith("ChatText: ") && t.EndsWith(" points"));
        Assert.Equal("Win", Tim("(singleton) Manager.Audio").GetComponent<AudioSource>().clip.name);
        Assert.Equal(1, ObscuredPrefs.GetInt("SoVanDaChoi"));
        Assert.True(ObscuredPrefs.GetFloat("timePlayer") > 0);
        Assert.Null(Bang());

        Click("ChoiLai");
        Host.Advance(1);
        // Replaying takes a new 100 bet from the 1100.
        Assert.Equal(1000, Xu());
        // The same opponent name is still shown in seat 2.
        Assert.Contains(doiThu, ChuGhe(2));
        Host.Advance(30);
        Click("Back");
        Assert.Equal("Back to the menu?", Bang());
        Click("Ok");
        Host.Advance(1);
        Assert.Equal(1, Scene());
    }

    /// <summary>
    /// Counts active objects named Chat across every seat.
    /// </summary>
    static int SoGheDaLat()
    {
        return Host.Objects.Count(g => g.activeInHierarchy && g.name == "Chat");
    }

    [Fact]
    public void FourSeatPointsMatchFlippedByHandWithPause()
    {
        NguoiChoiCu(1000);
        // With auto flip off no seat turns until Flip is pressed; after 10 s none shows and there
        // is no Tua button.
        ObscuredPrefs.SetBool("autoFlip", false);
        VaoBan(4, 1, 1);
        Host.Advance(1.5f);
        Assert.Equal("Auto flip off", Chu("FadeText"));
        Host.Advance(10);
        Assert.Null(Tim("Tua"));
        Assert.Equal(0, SoGheDaLat());

        Click("Flip");
        Assert.Equal(1, SoGheDaLat());
        // Flip pressed while paused shows nothing for 5 s; 0.2 s after unpausing, the second seat
        // turns.
        Click("Pause");
        Click("Flip");
        Host.Advance(5);
        Assert.Equal(1, SoGheDaLat());
        Click("Pause");
        Host.Advance(0.2f);
        Assert.Equal(2, SoGheDaLat());
        Click("Flip");
        Assert.Equal(3, SoGheDaLat());

        Tim("AutoFlip").GetComponent<Toggle>().isOn = true;
        Assert.NotNull(Tim("Tua"));
        // Polls in 0.1 s steps, 10 s at most, until all four seats have turned, then runs one more
        // step.
        for (int i = 0; i < 100 && SoGheDaLat() < 4; i++)
        {
            Host.Advance(0.1f);
        }
        Host.Advance(0.1f);
        for (int ghe = 2; ghe <= 4; ghe++)
        {
            Image emotion = Tim("Player" + ghe).transform.Find("Avatar").Find("Emotion").GetComponent<Image>();
            // A seat's Emotion image shows VoDoi exactly when that seat's texts include WIN.
            Assert.Equal(ChuGhe(ghe).Contains("MoneyIncrease(Clone): WIN"), emotion.gameObject.activeSelf && emotion.sprite.name == "VoDoi");
        }
        Host.Advance(10);
        Assert.NotNull(Tim("ChoiLai"));
        // In this play type coins stay at 1000 while the match count still rises to 1.
        Assert.Equal(1000, Xu());
        Assert.Equal(1, ObscuredPrefs.GetInt("SoVanDaChoi"));

        GameObjectManager banChoi = UnityEngine.Object.FindObjectOfType<GameObjectManager>();
        int soLanAn = 0;
        // HienBanTay is called twice with a counting callback; clicking the card whose sprite is
        // 00 must count only once.
        banChoi.HienBanTay(0, 0, () => soLanAn++);
        banChoi.HienBanTay(0, 0, () => soLanAn++);
        Host.Objects.First(g => g.name == "LaBai(Clone)" && g.GetComponent<Image>().sprite.name == "00").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1, soLanAn);
    }

    [Fact]
    public void LostMatchDropsARankThenReplayNeedsCoins()
    {
        // Seed 2 fixes the random results so this match is lost: 4550 − 4500 leaves 50 coins.
        UnityEngine.Random.InitState(2);
        NguoiChoiCu(4550);
        VaoBan(2, 0, 4500);
        Host.Advance(30);
        Assert.Equal(50, Xu());
        Assert.Contains("You went down to", Bang());
        Assert.Contains("Novice", Bang());

        Click("Ok");
        // 50 coins cannot cover the bet, so replay shows the notice, leads to PopupThemXu and
        // stays in scene 2.
        Click("ChoiLai");
        Assert.Equal("You don't have enough coins to play", Bang());
        Click("Ok");
        Assert.NotNull(Tim("PopupThemXu"));
        Assert.Equal(2, Scene());
    }

    /// <summary>A two-seat match played to its end with a rewarded video ready, made so by the test.</summary>
    static void VanCoVideo(int kieuChoi, long tienCuoc)
    {
        NguoiChoiCu(1000);
        VaoBan(2, kieuChoi, tienCuoc);
        // Made ready after sitting down and before the 30 s that finish the match, so the end
        // board offers the video.
        Singleton<AdVideoManager>.Instance.MakeVideoReadyForTest();
        Host.Advance(30);
    }

    [Fact]
    public void VideoDoublesAWin()
    {
        VanCoVideo(0, 100);
        // The offer comes before the win is paid, so coins are still 900.
        Assert.Equal("Win x2 ?", Bang());
        Assert.Equal(900, Xu());

        Click("Ok");
        Host.Advance(1);
        // Watching pays the win twice: 900 + 200 × 2 = 1300.
        Assert.Equal(1300, Xu());
        Assert.Contains("MoneyIncrease(Clone): +200x2", ChuGhe(1));
        Assert.Contains("ChipText: 1.300", ChuGhe(1));
    }

    [Fact]
    public void DeclinedVideoLeavesTheSettledCoins()
    {
        VanCoVideo(0, 100);

        Click("Cancel");
        Host.Advance(1);
        // Declining pays the single win, 900 + 200 = 1100, and the video stays ready.
        Assert.Equal(1100, Xu());
        Assert.True(Singleton<AdVideoManager>.Instance.IsReady());
    }

    [Fact]
    public void VideoWaivesALoss()
    {
        // Seed 2 makes this match a loss.
        UnityEngine.Random.InitState(2);
        VanCoVideo(1, 3);
        Assert.Equal("Lose x0 ?", Bang());

        Click("Ok");
        Host.Advance(1);
        Assert.True(UnityEngine.Object.FindObjectOfType<VideoPromoteManager>().IsRewarded);
        Assert.Equal("GoodResult", Tim("(singleton) Manager.Audio").GetComponent<AudioSource>().clip.name);
        // The loss is waived, so coins end where they began, at 1000.
        Assert.Equal(1000, Xu());
    }

    [Fact]
    public void ReplayReplacesABrokeComputerPlayer()
    {
        NguoiChoiCu(2200);
        VaoBan(2, 0, 2100);
        // Substring(9) drops the 9 characters of "TenText: " and leaves the opponent's name.
        string doiThu = ChuGhe(2).First(t => t.StartsWith("TenText: ")).Substring(9);
        Host.Advance(30);
        // 2200 − 2100 leaves 100 after the bet, plus 4200 won, gives 4300.
        Assert.Equal(4300, Xu());

        Click("ChoiLai");
        Host.Advance(1);
        // The opponent can no longer cover the bet, so replay announces it and seat 2 no longer
        // shows that name.
        Assert.StartsWith(doiThu + " is out of coins, ", Bang());
        Assert.DoesNotContain("TenText: " + doiThu, ChuGhe(2));
    }
}
