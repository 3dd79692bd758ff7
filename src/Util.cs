using System.Collections.Generic;
using UnityEngine;

public static class Util
{
    public static string MoneyToString(long xu)
    {
        return xu.ToString("N0", Const.CultureXu);
    }

    /// <summary>
    /// SoNguoiChoi computer players at the table's rank, with names not repeated at the table.
    /// </summary>
    public static List<ThongTinNguoiChoi> RandomNguoiChoi(MellaTor.ThongSoVanBai thongSo)
    {
        List<ThongTinNguoiChoi> ketQua = new List<ThongTinNguoiChoi>();
        for (int i = 0; i < thongSo.SoNguoiChoi; i++)
        {
            ketQua.Add(RandomNguoiChoiMoi(i, ketQua, thongSo.Level));
        }
        return ketQua;
    }

    /// <summary>
    /// One computer player for the seat, with a name nobody at the table has.
    /// </summary>
    public static ThongTinNguoiChoi RandomNguoiChoiMoi(int viTri, List<ThongTinNguoiChoi> nguoiChoi, int level)
    {
        List<string> ten = new List<string>(Names.TiengViet);
        ten.RemoveAll(t => nguoiChoi.Exists(n => n.Ten == t));
        return new ThongTinNguoiChoi(Config.LevelManager.RandomMoneyAtLevel(level), ten[Random.Range(0, ten.Count)],
            Random.Range(0, AvatarSprites.GetSprites().Length));
    }

    /// <summary>
    /// A number in [min, max) other than khac; 0 when that range holds no other, so it stays a
    /// seat of the table even with one or two seats.
    /// </summary>
    public static int RandomKhac(int min, int max, int khac)
    {
        List<int> so = new List<int>();
        for (int i = min; i < max; i++)
        {
            if (i != khac)
            {
                so.Add(i);
            }
        }
        return so.Count == 0 ? 0 : so[Random.Range(0, so.Count)];
    }
}
