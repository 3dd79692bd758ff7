using CodeStage.AntiCheat.ObscuredTypes;

namespace MellaTor
{
    /// <summary>
    /// The table settings saved by the create-table popup, read once when the table is made.
    /// </summary>
    public class ThongSoVanBai
    {
        public int SoNguoiChoi { get; private set; }
        public KieuChoi KieuChoi { get; private set; }
        public long SoTienCuoc { get; private set; }
        public int Level { get; private set; }

        public ThongSoVanBai()
        {
            SoNguoiChoi = ObscuredPrefs.GetInt("soNguoiChoi", 4);
            KieuChoi = (KieuChoi)ObscuredPrefs.GetInt("kieuChoi");
            SoTienCuoc = ObscuredPrefs.GetLong("moneyBet");
            Level = Config.LevelManager.MoneyToLevel(ObscuredPrefs.GetLong("playerXu"));
        }
    }
}
