/*
 * Checks the table's rules with xUnit facts that write game settings into ObscuredPrefs and then
 * read results back from the table, scoring, comparison, settlement, level and reward code.
 * Because those prefs are shared, a value set by one test stays visible to any later read in the
 * same process. A whole round runs synchronously by pumping the DanhBai enumerator with MoveNext
 * until it ends, so no frame loop is needed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using MellaTor;
using UnityEngine;
using Xunit;

/// <summary>The rules the table plays by: the AI-only table, scores, ranking, settlement, ranks and rewards.</summary>
public class LuatChoiTests : Nen
{
    /// <summary>
    /// ThongSoVanBai is built with no arguments, so the seat count, play mode and bet written just
    /// before it are the only inputs this helper hands on.
    /// </summary>
    static ThongSoVanBai ThongSo(int soNguoi, int kieuChoi, long tienCuoc)
    {
        ObscuredPrefs.SetInt("soNguoiChoi", soNguoi);
        ObscuredPrefs.SetInt("kieuChoi", kieuChoi);
        ObscuredPrefs.SetLong("moneyBet", tienCuoc);
        return new ThongSoVanBai();
    }

    [Fact]
    public void AiOnlyTableDealsRanksAndSettles()
    {
        // Every seat starts at 1000 and bets 100, so the four stakes make a pot of 400.
        List<ThongTinNguoiChoi> nguoiChoi = Enumerable.Range(0, 4).Select(i => new ThongTinNguoiChoi(1000, "P" + i, 0)).ToList();
        EnviromentTest ban = new EnviromentTest(ThongSo(4, 0, 100), nguoiChoi, new List<string>());

        IEnumerator van = ban.DanhBai();
        while (van.MoveNext()) { }

        List<long> thayDoi = ban.SoXuThayDoi.Select(x => (long)x).ToList();
        int soNguoiThang = thayDoi.Count(x => x > 0);
        Assert.Equal(4, thayDoi.Count);
        Assert.InRange(soNguoiThang, 1, 4);
        // The changes must add up to the whole pot. Each seat ends at 900 plus its change, so the
        // stake is taken first and winnings are added after. With three winners, each must get at
        // least 400 / 3 = 133.
        Assert.Equal(400, thayDoi.Sum());
        Assert.All(thayDoi, x => Assert.True(x == 0 || x >= 400 / soNguoiThang));
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(900 + thayDoi[i], nguoiChoi[i].SoXu);
        }
        // After the round, the seat stored under NguoiChoiDauTien must be one of the winners.
        Assert.True(thayDoi[ObscuredPrefs.GetInt("NguoiChoiDauTien")] > 0);
    }

    [Fact]
    public void ASecondRoundOnTheSameTablePlaysEverySeat()
    {
        List<ThongTinNguoiChoi> nguoiChoi = Enumerable.Range(0, 3).Select(i => new ThongTinNguoiChoi(1000, "P" + i, 0)).ToList();
        EnviromentReal ban = new EnviromentReal(ThongSo(3, 1, 1), nguoiChoi, new List<string>());
        int soLuotDanh = 0;
        // Each handler call counts one play. Reaching 6 after the second round shows the same
        // table plays all three seats again.
        ban.DanhBaiHandler += (sender, e) => soLuotDanh++;

        for (int van = 1; van <= 2; van++)
        {
            IEnumerator danh = ban.DanhBai();
            while (danh.MoveNext()) { }
            Assert.Equal(3 * van, soLuotDanh);
        }
    }

    /// <summary>
    /// The three card indices are packed into a Vector3 for a HitCard at seat 0.
    /// </summary>
    static int Diem(int a, int b, int c)
    {
        return new HitCard(0, new Vector3(a, b, c)).Score;
    }

    [Fact]
    public void HitCardScores()
    {
        ObscuredPrefs.SetBool("3cao", true);
        ObscuredPrefs.SetBool("3tien", true);
        Assert.Equal(12, Diem(0, 1, 2));
        Assert.Equal(11, Diem(40, 44, 48));
        Assert.Equal(1, Diem(40, 44, 0));
        Assert.Equal(6, Diem(0, 4, 8));
        Assert.Equal(0, Diem(32, 33, 4));
        // Setting luatChoi to 1 raises the same hand from 0 to 10. Turning 3cao and 3tien off
        // drops the two special hands to 3 and 0.
        ObscuredPrefs.SetInt("luatChoi", 1);
        Assert.Equal(10, Diem(32, 33, 4));
        ObscuredPrefs.SetBool("3cao", false);
        ObscuredPrefs.SetBool("3tien", false);
        Assert.Equal(3, Diem(0, 1, 2));
        Assert.Equal(0, Diem(40, 44, 48));
    }

    [Fact]
    public void GameRulesCompareAndSort()
    {
        HitCard sau = new HitCard(0, new Vector3(0, 4, 8));
        HitCard sauKhac = new HitCard(1, new Vector3(1, 5, 9));
        HitCard bay = new HitCard(2, new Vector3(0, 4, 12));
        // Equal scores compare as 0 whatever the seats are. Otherwise the result is 1 or -1 from
        // the first hand's side.
        Assert.Equal(0, GameRules.SoSanh(sau, sauKhac));
        Assert.Equal(1, GameRules.SoSanh(bay, sau));
        Assert.Equal(-1, GameRules.SoSanh(sau, bay));

        List<int> bai = new List<int> { 5, 1, 3 };
        Assert.Equal(new[] { 1, 3, 5 }, GameRules.XepBaiTangDan(bai));
        // The input list keeps its order, so sorting does not touch the caller's list.
        Assert.Equal(new[] { 5, 1, 3 }, bai);
    }

    [Theory]
    [InlineData(0, 100, "1,1,2", "150,150,0")]
    [InlineData(0, 25, "1,1,1,2", "34,33,33,0")]
    [InlineData(1, 100, "1,2,3", "200,-100,-100")]
    [InlineData(0, 100, "1", "0")]
    public void TinhXuSharesThePot(int kieuChoi, long tienCuoc, string xepHang, string thayDoi)
    {
        int[] hang = xepHang.Split(',').Select(int.Parse).ToArray();
        // Seat i gets rank hang[i].
        Dictionary<int, int> dsXepHang = Enumerable.Range(0, hang.Length).ToDictionary(i => i, i => hang[i]);
        TinhXu tinhXu = new TinhXu(ThongSo(hang.Length, kieuChoi, tienCuoc), null, dsXepHang, null);

        // Tied first places split the pot, and any remainder goes to the lower seat: a pot of 100
        // over three becomes 34, 33, 33. In mode 1 the winner takes 100 from each loser. A lone
        // seat gains 0.
        Assert.Equal(thayDoi, string.Join(",", tinhXu.TinhXuFinish().Select(x => (long)x)));
    }

    [Fact]
    public void LevelManagerRanksAndBets()
    {
        // The boundary between level 0 and level 1 is 4500, and the top level is 9.
        Assert.Equal(0, Config.LevelManager.MoneyToLevel(4499));
        Assert.Equal(1, Config.LevelManager.MoneyToLevel(4500));
        Assert.Equal(9, Config.LevelManager.MoneyToLevel(long.MaxValue));
        // A rise gives "+" and the new level name, a fall gives "-", and no change gives an empty
        // string.
        Assert.Equal("+Amateur", Config.LevelManager.CheckLevelUp(5000, 0));
        Assert.Equal("-Novice", Config.LevelManager.CheckLevelUp(100, 1));
        Assert.Equal("", Config.LevelManager.CheckLevelUp(5000, 1));
        Assert.Equal(new long[] { 50, 100, 200 }, Config.LevelManager.GetMoneyBet(5000, KieuChoi.Xu).Select(x => (long)x));
        Assert.Equal(new long[] { 1, 2, 3 }, Config.LevelManager.GetMoneyBet(5000, KieuChoi.Diem).Select(x => (long)x));
        for (int level = 0; level < 10; level++)
        {
            // A random amount for each level must map back to that same level.
            Assert.Equal(level, Config.LevelManager.MoneyToLevel(Config.LevelManager.RandomMoneyAtLevel(level)));
        }
    }

    [Fact]
    public void ParametersRewards()
    {
        Config.Parameters thuong = new Config.Parameters();
        Assert.Equal(150000L, (long)thuong.GetCardSalary("50k"));
        // Salary can be looked up by a name or an amount. An unknown key throws instead of falling
        // back to a default.
        Assert.Equal(30000L, (long)thuong.GetCardSalary(20000L));
        Assert.Equal(300000L, (long)thuong.GetCardSalary(30000L));
        Assert.Throws<KeyNotFoundException>(() => thuong.GetCardSalary("1k"));

        ObscuredPrefs.SetLong("playerXu", 5000);
        Assert.Equal(600L, (long)thuong.FirstSalary);
        Assert.Equal(400L, (long)thuong.VideoSalary);
        Assert.Equal(200L, (long)thuong.DealerSalary);
        Assert.InRange((long)thuong.ThuongTetSalary, 800L, 1600L);
    }

    [Fact]
    public void UtilPicksSeatsAndPlayers()
    {
        // RandomKhac(1, 4, 2) only yields 1 or 3, so 4 is out of range and 2 is skipped. If
        // nothing is left once the excluded value is removed, the result is 0.
        Assert.Equal(0, Util.RandomKhac(1, 2, 1));
        Assert.Equal(0, Util.RandomKhac(1, 1, 0));
        for (int i = 0; i < 20; i++)
        {
            Assert.Contains(Util.RandomKhac(1, 4, 2), new[] { 1, 3 });
        }

        ObscuredPrefs.SetLong("playerXu", 5000);
        List<ThongTinNguoiChoi> ban = Util.RandomNguoiChoi(ThongSo(8, 0, 50));
        Assert.Equal(8, ban.Select(n => n.Ten).Distinct().Count());
        // With 5000 coins at level 1, each generated opponent has a unique name, sits at level 1
        // and has a valid avatar index.
        Assert.All(ban, n => Assert.Equal(1, Config.LevelManager.MoneyToLevel(n.SoXu)));
        Assert.All(ban, n => Assert.InRange(n.IdAvt, 0, AvatarSprites.GetSprites().Length - 1));
        Assert.DoesNotContain(Util.RandomNguoiChoiMoi(3, ban, 1).Ten, ban.Select(n => n.Ten));
        // Thousands are separated by dots.
        Assert.Equal("1.234.567", Util.MoneyToString(1234567));
    }
}
