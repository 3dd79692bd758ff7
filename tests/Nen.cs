using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh device for each test: no objects, no prefs, a seeded deal, and the example's scenes.
/// </summary>
public abstract class Nen : IDisposable
{
    protected Nen()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        Host.BuildScene = Scenes.Build;
    }

    public void Dispose()
    {
        Host.Reset();
    }

    protected static GameObject Tim(string name)
    {
        return Host.Objects.LastOrDefault(g => g.activeInHierarchy && g.name == name);
    }

    protected static void Click(string name)
    {
        Tim(name).GetComponent<Button>().onClick.Invoke();
        Host.Advance(Host.FrameTime);
    }

    protected static string Chu(string name)
    {
        GameObject obj = Tim(name);
        return obj == null ? null : obj.GetComponent<Text>().text;
    }

    /// <summary>The text of the newest open board, or null.</summary>
    protected static string Bang()
    {
        GameObject board = Tim("NotiBoard");
        return board == null ? null : board.transform.Find("NotiText").GetComponent<Text>().text;
    }

    protected static int Scene()
    {
        return SceneManager.GetActiveScene().buildIndex;
    }

    /// <summary>A player who has been through the first run.</summary>
    protected static void NguoiChoiCu(long xu, string ngonNgu = "english")
    {
        Switcher.Set("first_run", false);
        ObscuredPrefs.SetString("language", ngonNgu);
        ObscuredPrefs.SetString("playerName", "Anh");
        ObscuredPrefs.SetLong("playerXu", xu);
    }

    protected static void Boot()
    {
        SceneManager.LoadScene(0);
        Host.Advance(1);
    }

    /// <summary>Straight to a new table of the saved settings, as the create-table popup leaves it.</summary>
    protected static void VaoBan(int soNguoi, int kieuChoi, long tienCuoc)
    {
        ObscuredPrefs.SetInt("soNguoiChoi", soNguoi);
        ObscuredPrefs.SetInt("kieuChoi", kieuChoi);
        ObscuredPrefs.SetLong("moneyBet", tienCuoc);
        ObscuredPrefs.SetInt("NguoiChoiDauTien", -1);
        SceneManager.LoadScene(2);
        Host.Advance(Host.FrameTime);
    }
}
