/*
 * Runs one live round of the card game as a coroutine and reports each stage to listeners through
 * events. DanhBai drives the round: it takes the stakes, deals, waits out the dealing time, then
 * lets each player hit one card in turn order and ends the round once every player has hit. Each
 * hit waits a random delay, or waits for a player action when auto mode is off, and play can be
 * paused between turns. Coin changes for player 0 are applied both to the saved preferences and to
 * the in-memory player, but only in the Chuan play type.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using MellaTor;

using CodeStage.AntiCheat.ObscuredTypes;

public class EnviromentReal : Enviroment
{
    /// <summary>
    /// Set from outside by NguoiChoiHanhDong and put back to Wait before each hit, so one Flip
    /// action releases exactly one hit in manual mode.
    /// </summary>
    ActionHit _hanhDongNguoiChoi;

    public delegate void ChiaBaiEventHandler(object sender, EventArgs e);
    public delegate void ThayDoiXuEventHandler(object sender, EventArgs e);
    public delegate void DanhBaiEventHandler(object sender, EventArgs e);
    public delegate void DoiLuotEventHandler(object sender, EventArgs e);
    public delegate void ChoQuaEventHandler(object sender, EventArgs e);
    public delegate void KetThucEventHandler(object sender, EventArgs e);
    public delegate void HetBaiLatEventHandler(object sender, EventArgs e);
    public delegate void ChoNguoiChoiEventHandler(object sender, EventArgs e);
    public delegate void NguoiChoiBatDauEventHandler(object sender, EventArgs e);
    public delegate void DuoiNguoiChoiEventHandler(object sender, EventArgs e);
    public delegate void ResetVongBaiEventHandler(object sender, EventArgs e);

    #region CONSTRUCTOR - goi 1 lan luc bat dau
    /// <summary>
    /// Reads the starting player index from the saved prefs and raises a negative value to 0; no
    /// upper bound is applied here.
    /// </summary>
    public EnviromentReal()
    {
        _timeWaitToHit = Const.ThoiGianChoAI;

        _nguoiChoiDauTien = ObscuredPrefs.GetInt("NguoiChoiDauTien");
        if (_nguoiChoiDauTien < 0)
        {
            _nguoiChoiDauTien = 0;
        }
        _enviromentType = EnviromentType.Play;
    }

    public EnviromentReal(ThongSoVanBai thongSo, List<ThongTinNguoiChoi> nc, List<string> aitype) : base(thongSo, nc, aitype)
    {
        _nguoiChoiDauTien = ObscuredPrefs.GetInt("NguoiChoiDauTien");
        if (_nguoiChoiDauTien < 0)
        {
            _nguoiChoiDauTien = 0;
        }

        _timeWaitToHit = Const.ThoiGianChoAI;
        _enviromentType = EnviromentType.Play;
    }
    #endregion

    #region Events Notification

    // su kien chia 1 bai cho nguoi choi
    public event ChiaBaiEventHandler ChiaBaiHandler;
    void ChiaChoPlayer(int p, List<int> d)
    {
        if (ChiaBaiHandler != null)
        {
            ChiaBaiEventArgs args = new ChiaBaiEventArgs(p, d);
            ChiaBaiHandler(this, args);
        }
    }

    // su kien so xu thay doi
    public event ThayDoiXuEventHandler ThayDoiXuHandler;
    void ThayDoiXu(List<ObscuredLong> s)
    {
        UpdateXuNguoiChoi(s);
        if (ThayDoiXuHandler != null)
        {
            ThayDoiXuEventArgs args = new ThayDoiXuEventArgs(s);
            ThayDoiXuHandler(this, args);
        }
    }

    // su kien nguoi choi roi 1 la bai
    public event DanhBaiEventHandler DanhBaiHandler;
    void NguoiChoiDanhBaiHandler(HitCard h)
    {
        if (DanhBaiHandler != null)
        {
            NguoiChoiLaBaiEventArgs args = new NguoiChoiLaBaiEventArgs(h.PlayerIndex, h);
            DanhBaiHandler(this, args);
        }
    }

    // su kien qua luot
    public event DoiLuotEventHandler DoiLuotHandler;
    void DoiLuotNguoiChoi(int p)
    {
        if (DoiLuotHandler != null)
        {
            DoiLuotEventArgs args = new DoiLuotEventArgs(p);
            DoiLuotHandler(this, args);
        }
    }

    // su kien cho qua luot
    public event ChoQuaEventHandler ChoQuaHandler;
    void ChoQua(int p)
    {
        if (ChoQuaHandler != null)
        {
            DoiLuotEventArgs args = new DoiLuotEventArgs(p);
            ChoQuaHandler(this, args);
        }
    }

    // su kien ket thuc game
    public event KetThucEventHandler KetThucHandler;
    void KetThucVanBai(List<ObscuredLong> l, Dictionary<int, int> d)
    {
        if (KetThucHandler != null)
        {
            KetThucVanEventArgs args = new KetThucVanEventArgs(l, d);
            KetThucHandler(this, args);
        }
    }

    // su kien het bai lat
    public event HetBaiLatEventHandler HetBaiLatHandler;
    void HetBaiLat(Dictionary<int, int> d)
    {
        if (HetBaiLatHandler != null)
        {
            HetBaiLatEventArgs args = new HetBaiLatEventArgs(d);
            HetBaiLatHandler(this, args);
        }
    }

    // su kien cho nguoi choi
    public event ChoNguoiChoiEventHandler ChoNguoiChoiHandler;
    void ChoNguoiChoi(int p)
    {
        if (ChoNguoiChoiHandler != null)
        {
            WaitForPlayerEventArgs args = new WaitForPlayerEventArgs(p);
            ChoNguoiChoiHandler(this, args);
        }
    }

    // su kien khi có người chơi đầu tiên
    public event NguoiChoiBatDauEventHandler NguoiChoiBatDauHandler;
    void NguoiChoiBatDau(int p)
    {
        if (NguoiChoiBatDauHandler != null)
        {
            WaitForPlayerEventArgs args = new WaitForPlayerEventArgs(p);
            NguoiChoiBatDauHandler(this, args);
        }
    }

    public event DuoiNguoiChoiEventHandler DuoiNguoiChoiHandler;
    void DuoiNguoiChoi(int p)
    {
        if (DuoiNguoiChoiHandler != null)
        {
            WaitForPlayerEventArgs args = new WaitForPlayerEventArgs(p);
            DuoiNguoiChoiHandler(this, args);
        }
    }

    public event ResetVongBaiEventHandler ResetVongBaiHandler;
    /// <summary>
    /// Raises the event with a null sender and null args, so handlers must not read either.
    /// </summary>
    void ResetVongBai()
    {
        if (ResetVongBaiHandler != null)
        {
            ResetVongBaiHandler(null, null);
        }
    }
    #endregion

    #region Action of Player Api for Public Use
    /// <summary>
    /// Static, so it is shared by every instance; it starts true and is only ever set to false, so
    /// after the first hit in any round it stays false for the rest of the process.
    /// </summary>
    static ObscuredBool _luotDanhDauTien = true;
    ObscuredBool _autoFlip = true;
    ObscuredInt _quanBaiNguoiChoiDanh = int.MinValue;
    ObscuredBool _pausing = false;

    public bool LuotDanhDauTien
    {
        get { return _luotDanhDauTien; }
    }
    /// <summary>
    /// Returns the raw stored value without the clamp the constructors apply, so it can be negative
    /// where _nguoiChoiDauTien is 0.
    /// </summary>
    public static int NguoiDanhDauTien
    {
        get { return ObscuredPrefs.GetInt("NguoiChoiDauTien"); }
    }
    #endregion

    #region API for Public Use
    /// <summary>
    /// Compares against the first card in player 0's current list; it throws if that list is empty.
    /// </summary>
    public bool KiemTraLaBaiNhoNhat(int laBai)
    {
        Debug.Log("la bai: la nho nhat -> " + laBai + ":" + _danhSachBaiHienTai[0][0]);
        return laBai == _danhSachBaiHienTai[0][0];
    }

    public int GetSoBaiDaDanh(int indexP)
    {
        return _danhSachBaiHienTai[indexP].Count;
    }

    /// <summary>
    /// Returns a copy, so callers can change it without touching the round's hand.
    /// </summary>
    public List<int> GetDsBaiHienTai(int indexP)
    {
        return new List<int>(_danhSachBaiHienTai[indexP]);
    }
    #endregion

    /// <summary>
    /// With 4 players starting at player 2, and if _turnCount begins at 0, hits go 2, 3, 0, 1, and
    /// after the fourth hit the ranking is computed and the round ends.
    /// </summary>
    public override IEnumerator DanhBai()
    {
        TruTienCuocDauGame();

        BatDauVanBai();

        // The dealing pause grows with the player count: 4 players wait ThoiGianChiaBai × 12
        // seconds.
        yield return new WaitForSeconds(Const.ThoiGianChiaBai * _thongSoVanBai.SoNguoiChoi * 3f);

        _hanhDongNguoiChoi = ActionHit.Wait;
        currentTurn = _nguoiChoiDauTien;
        NguoiChoiBatDau(currentTurn);

        while (true)
        {
            // The delay is drawn anew each turn from the current _timeWaitToHit; with a wait of 2
            // it falls between 1 and 2 seconds.
            delayAI = UnityEngine.Random.Range(_timeWaitToHit / 2f, _timeWaitToHit);

            if (_autoFlip)
            {
                yield return new WaitForSeconds(delayAI);
            }
            else
            {
                // Resumes on a Flip action, or as soon as auto mode is turned back on.
                yield return new WaitUntil(() => _hanhDongNguoiChoi == ActionHit.Flip || _autoFlip);
            }

            _hanhDongNguoiChoi = ActionHit.Wait;

            NguoiChoiDanhBai(_danhSachHitCard[currentTurn]);
            if (Enviroment.ThanhDebug)
            {
                Debug.Log(_turnCount + ". Den luot nguoi choi: " + currentTurn);
            }
            _turnCount++;
            // Advances and wraps the turn, so with 4 players turn 3 is followed by turn 0.
            currentTurn = ++currentTurn % _thongSoVanBai.SoNguoiChoi;

            // The turn change is announced before the end check, so listeners also get it after
            // the last hit, ahead of the end-of-round event.
            DoiLuotNguoiChoi(currentTurn);
            if (_turnCount >= _thongSoVanBai.SoNguoiChoi)
            {
                TinhXepHang();
                KetThucVanBai();
                yield break;
            }

            // Pausing is only checked between turns, so a hit already under way still completes.
            yield return new WaitUntil(() => !_pausing);
        }
    }

    protected override void TruTienCuocDauGame()
    {
        base.TruTienCuocDauGame();
        // Chuan is the only type that writes the stake to the saved coins.
        if (_thongSoVanBai.KieuChoi == KieuChoi.Chuan)
        {
            UpdateXu();
        }
    }

    protected override void NguoiChoiDanhBai(HitCard hitCard)
    {
        base.NguoiChoiDanhBai(hitCard);
        // Cleared after the base hit logic runs but before listeners are told, so handlers already
        // see LuotDanhDauTien as false.
        _luotDanhDauTien = false;
        NguoiChoiDanhBaiHandler(hitCard);
    }

    protected override void ChiaBai()
    {
        // The state is set before the base deal runs, so anything the deal triggers already sees
        // the dealing state.
        _trangThaiVanBai = VanBaiState.ChiaBai;
        base.ChiaBai();
        // Announces hands from the last player down to player 0, each as a copy of that player's
        // list.
        for (int i = _thongSoVanBai.SoNguoiChoi - 1; i >= 0; --i)
        {
            ChiaChoPlayer(i, new List<int>(_danhSachBaiHienTai[i]));
            Debug.Log("Ds bai hien tai: " + _danhSachBaiHienTai[i].Count);
        }
    }

    protected override void KetThucVanBai()
    {
        base.KetThucVanBai();
        // Listeners get the live coin-change list and ranking dictionary, not copies.
        KetThucVanBai(soXuThayDoi, _danhSachXepHang);
    }

    protected override void TinhXu()
    {
        base.TinhXu();
        if (_thongSoVanBai.KieuChoi == KieuChoi.Chuan)
        {
            // Applies the negated change of player 0 to the in-memory coins in Chuan.
            _thongTinNguoiChoi[0].ThemXu(-soXuThayDoi[0]);
        }
    }

    /// <summary>
    /// Only in Chuan, adds player 0's change to the saved total, then passes the gap between that
    /// total and SoXu to ThemXu; with 1000 stored and a change of -200, the store becomes 800 and
    /// ThemXu gets 800 − SoXu.
    /// </summary>
    void UpdateXuNguoiChoi(List<ObscuredLong> s)
    {
        Debug.Log("[THay Doi Xu] Nguoi choi thay doi xu: " + s[0]);
        if (ObscuredPrefs.GetInt("kieuChoi") == (int)KieuChoi.Chuan)
        {
            ObscuredPrefs.SetLong("playerXu", ObscuredPrefs.GetLong("playerXu") + s[0]);
            ObscuredPrefs.Save();
            _thongTinNguoiChoi[0].ThemXu(ObscuredPrefs.GetLong("playerXu") - _thongTinNguoiChoi[0].SoXu);
        }
    }
    #region PAUSE-RESUME

    /// <summary>
    /// Each ThayDoiXu call adds the current change to the saved coins again, so earlier calls are
    /// not undone; here the added amount is 0.
    /// </summary>
    public void MienThuaXu()
    {
        soXuThayDoi[0] = 0;
        ThayDoiXu(soXuThayDoi);
    }

    public void NhanDoiXu()
    {
        // A change of -150 becomes -300, and that full amount is added to the saved coins on top
        // of anything already added.
        soXuThayDoi[0] = soXuThayDoi[0] * 2;
        ThayDoiXu(soXuThayDoi);
    }

    public void UpdateXu()
    {
        ThayDoiXu(soXuThayDoi);
    }

    public void PauseToggle(bool b)
    {
        _pausing = b;
    }

    public void NguoiChoiHanhDong(ActionHit act)
    {
        _hanhDongNguoiChoi = act;
    }


    public void BatTatAuto(bool b)
    {
        _autoFlip = b;
    }

    /// <summary>
    /// Takes effect from the next turn, because the wait already running was built with the old
    /// delay and delayAI is redrawn from _timeWaitToHit at each loop start.
    /// </summary>
    public void KetThucTruyenThong()
    {
        delayAI = _timeWaitToHit = 0;
    }

    public void TuaTruyenThong()
    {
        delayAI = _timeWaitToHit = Const.ThoiGianTuaAI;
    }

    public void NgungTua()
    {
        delayAI = _timeWaitToHit = Const.ThoiGianChoAI;
    }
    #endregion
}
