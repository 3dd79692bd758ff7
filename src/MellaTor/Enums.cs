namespace MellaTor
{
    /// <summary>Type 0 plays for the saved coins; Diem plays for points.</summary>
    public enum KieuChoi { Chuan = 0, Xu = Chuan, Diem = 1 }

    /// <summary>BaCao plays with the 36-card deck.</summary>
    public enum LuatChoi { BaCao = 1 }

    public enum ActionHit { Wait, Flip }

    public enum VanBaiState { BatDau, ChiaBai }

    public enum EnviromentType { Play, TestAI }

    public enum LoaiSort { }
}

public enum MatchState { ChiaBai, BatDauVan, ChoNguoiKhac, Danh, KetThuc }

/// <summary>The names are prefs keys; the values index the language's medal texts.</summary>
public enum MedalType { ConBacHangBet, ConBacHangBa, ConBacHangNhi, ConBacHangNhat, BacDauBoiTinhHangNhi, BacDauBoiTinhHangNhat }
