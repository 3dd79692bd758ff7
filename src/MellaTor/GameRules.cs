using System.Collections.Generic;

namespace MellaTor
{
    public static class GameRules
    {
        /// <summary>1 when a scores more than b, 0 on equal scores, -1 when less.</summary>
        public static int SoSanh(HitCard a, HitCard b)
        {
            return a.Score.CompareTo(b.Score);
        }

        public static List<int> XepBaiTangDan(List<int> danhSachBai)
        {
            List<int> ketQua = new List<int>(danhSachBai);
            ketQua.Sort();
            return ketQua;
        }
    }
}
