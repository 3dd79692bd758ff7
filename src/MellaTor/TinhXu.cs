using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace MellaTor
{
    /// <summary>
    /// Settles a ranked table: every seat stakes SoTienCuoc into a pot and the seats ranked 1 share
    /// it evenly, so a match's changes add up to zero.
    /// </summary>
    public class TinhXu
    {
        ThongSoVanBai _thongSo;
        Dictionary<int, int> _xepHang;

        public TinhXu(ThongSoVanBai thongSo, List<ThongTinNguoiChoi> nguoiChoi, Dictionary<int, int> xepHang, Dictionary<int, List<int>> baiHienTai)
        {
            _thongSo = thongSo;
            _xepHang = xepHang;
        }

        /// <summary>
        /// One change per seat, in seat order. A stake TruTienCuocDauGame already took at the start
        /// (not in Diem, not with one seat) is not taken again.
        /// </summary>
        public List<ObscuredLong> TinhXuFinish()
        {
            int soNguoi = _thongSo.SoNguoiChoi;
            bool daTruTienCuoc = _thongSo.KieuChoi != KieuChoi.Diem && soNguoi > 1;
            List<int> nguoiThang = new List<int>();
            for (int i = 0; i < soNguoi; i++)
            {
                if (_xepHang[i] == 1)
                {
                    nguoiThang.Add(i);
                }
            }

            long tongTien = _thongSo.SoTienCuoc * soNguoi;
            long phan = tongTien / nguoiThang.Count;
            // What does not divide evenly goes one coin each to the first winners.
            long du = tongTien % nguoiThang.Count;
            List<ObscuredLong> ketQua = new List<ObscuredLong>();
            for (int i = 0; i < soNguoi; i++)
            {
                long xu = daTruTienCuoc ? 0 : -_thongSo.SoTienCuoc;
                if (nguoiThang.Contains(i))
                {
                    xu += phan + (du-- > 0 ? 1 : 0);
                }
                ketQua.Add(xu);
            }
            return ketQua;
        }
    }
}
