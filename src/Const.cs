/*
 * Holds game-wide timing, scale, count and color settings as static fields; the numeric and bool
 * ones use obscured types so their values stay encoded in memory, and other classes read them
 * directly, as FirstRun does with SoVanBaiChoiDeReview.
 */
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public static class Const
{
    public static ObscuredBool ThanhDebug = false;
    public static ObscuredFloat UpDownLaBai = 0.3f;         
    public static ObscuredFloat ThoiGianUpDownLaBai = 0.1f; 
    public static ObscuredFloat ThoiGianPhatBai = 0.3f;    
    public static ObscuredFloat ThoiGianChangeXu = 4f;      
    public static ObscuredFloat ThoiGianChiaBai = 0.1f; 
    public static ObscuredFloat ThoiGianSaveGame = 2f;  
    public static ObscuredFloat ThoiGianChoAI = 3.5f;       
    /// <summary>
    /// Static fields initialize in textual order, so ThoiGianChoAI is already 3.5 here and this
    /// becomes 1.75; moving this line above it would change the result.
    /// </summary>
    public static ObscuredFloat ThoiGianTuaAI = ThoiGianChoAI / 2;        
    public static ObscuredFloat ThoiGianPhanUng = 1;      
    public static ObscuredFloat HienThiBai_X = 1.15f;
    public static ObscuredFloat ScaleSizeLaBai = 2.7f;
    public static ObscuredFloat ScaleSizeLaBai_DaDanh = 1.7f;
    public static ObscuredInt SoVanBaiChoiDeReview = 30;

    /// <summary>
    /// Color32 channels convert to the 0 to 1 range of Color, so 210 becomes about 0.82 and 100
    /// about 0.39.
    /// </summary>
    public static Color BoiDenLaBai_Nhat = new Color32(210, 210, 210, 255);
    public static Color BoiDenLaBai_Dam = new Color32(100, 100, 100, 255);
    public static Color MauTrongSuot = new Color32(255, 255, 255, 0);
    public static Color MauDoXepHang = new Color32(255, 81, 84, 255);
    public static Color MauXamXepHang = new Color32(210, 210, 210, 170);
    /// <summary>
    /// Formatting with this culture uses a dot for thousands, so 1234567 in N0 reads 1.234.567.
    /// </summary>
    public static CultureInfo CultureXu = CultureInfo.CreateSpecificCulture("de-DE") ;
    public static ObscuredBool PlayGamesDebugLogsEnabled = false;
}
