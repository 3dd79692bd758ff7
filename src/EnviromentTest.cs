/*
 * Provides a test environment that plays AI rounds with no wait between hits, and the
 * event-argument types that the live environment and its listeners use to pass round data.
 * EnviromentTest only sets its timing and environment type, and exposes the coin changes as a
 * read-only view that follows later updates to the underlying list. Each event-argument class is
 * filled once by its constructor and is read through getters only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using MellaTor;
using UnityEngine;

public class EnviromentTest : Enviroment
{
    public EnviromentTest()
    {
        _timeWaitToHit = 0;
        _enviromentType = EnviromentType.TestAI;
    }

    public EnviromentTest(ThongSoVanBai t, List<ThongTinNguoiChoi> nc, List<string> types):base(t, nc, types)
    {
        _timeWaitToHit = 0;
        _enviromentType = EnviromentType.TestAI;
    }

    /// <summary>
    /// AsReadOnly wraps the live list instead of copying it, so values read later reflect changes
    /// made after the call.
    /// </summary>
    public IList<ObscuredLong> SoXuThayDoi
    {
        get { return soXuThayDoi.AsReadOnly(); }
    }
}

#region EVENT ARGS

/// <summary>
/// Keeps the list reference it is given; ChiaBai in the live environment passes a copy of each
/// hand.
/// </summary>
public class ChiaBaiEventArgs : EventArgs
{
    int _playerIndex;
    List<int> _danhSachQuanBai;

    public ChiaBaiEventArgs(int p, List<int> d)
    {
        _playerIndex = p;
        _danhSachQuanBai = d;
    }

    public int PlayerIndex
    {
        get { return _playerIndex; }
    }

    public List<int> DanhSachQuanBai
    {
        get { return _danhSachQuanBai; }
    }
}

public class NguoiChoiLaBaiEventArgs : EventArgs
{
    int _playerIndex;
    HitCard _laBai;

    public NguoiChoiLaBaiEventArgs(int p, HitCard l)
    {
        _playerIndex = p;
        _laBai = l;
    }

    public int PlayerIndex
    {
        get { return _playerIndex; }
    }

    public HitCard LaBai
    {
        get { return _laBai; }
    }
}

/// <summary>
/// Copies the list, so listeners see the values at the time of the change even if soXuThayDoi is
/// modified afterwards.
/// </summary>
public class ThayDoiXuEventArgs : EventArgs
{
    List<ObscuredLong> _soXuThayDoi;

    public ThayDoiXuEventArgs(List<ObscuredLong> s)
    {
        _soXuThayDoi = new List<ObscuredLong>(s);
    }

    public List<ObscuredLong> SoXuThayDoi
    {
        get { return _soXuThayDoi; }
    }
}

/// <summary>
/// Stores the references as given, so a listener that keeps the args will see any later changes to
/// the coin list or the ranking.
/// </summary>
public class KetThucVanEventArgs : EventArgs
{
    List<ObscuredLong> _soXuThayDoi;
    Dictionary<int, int> _danhSachXepHang;

    public KetThucVanEventArgs(List<ObscuredLong> s, Dictionary<int, int> d)
    {
        _soXuThayDoi = s;
        _danhSachXepHang = d;
    }

    public List<ObscuredLong> SoXuThayDoi
    {
        get { return _soXuThayDoi; }
    }

    public Dictionary<int, int> DanhSachXepHang
    {
        get { return _danhSachXepHang; }
    }
}

public class HetBaiLatEventArgs : EventArgs
{
    Dictionary<int, int> _danhSachXepHang;

    public HetBaiLatEventArgs(Dictionary<int, int> d)
    {
        _danhSachXepHang = d;
    }

    public Dictionary<int, int> DanhSachXepHang
    {
        get { return _danhSachXepHang; }
    }
}

/// <summary>
/// Used by three different events, each of which only carries a player index.
/// </summary>
public class WaitForPlayerEventArgs : EventArgs
{
    int _playerIndex;

    public WaitForPlayerEventArgs(int p)
    {
        _playerIndex = p;
    }
    public int PlayerIndex
    {
        get { return _playerIndex; }
    }
}

/// <summary>
/// Holds two player indices and a card value as given, with no checks.
/// </summary>
public class ChuyenBaiEventArgs : EventArgs
{
    int _nguoiChuyen;
    int _nguoiNhan;
    int _laBai;

    public ChuyenBaiEventArgs(int p1, int p2, int l)
    {
        _nguoiChuyen = p1;
        _nguoiNhan = p2;
        _laBai = l;
    }
    public int NguoiChuyen
    {
        get { return _nguoiChuyen; }
    }
    public int NguoiNhan
    {
        get { return _nguoiNhan; }
    }
    public int LaBai
    {
        get { return _laBai; }
    }
}

/// <summary>
/// Like ChuyenBaiEventArgs, with an added index into the receiver's groups.
/// </summary>
public class GuiBaiEventArgs : EventArgs
{
    int _nguoiChuyen;
    int _nguoiNhan;
    int _indexPhom;
    int _laBai;

    public GuiBaiEventArgs(int p1, int p2, int i, int q)
    {
        _nguoiChuyen = p1;
        _nguoiNhan = p2;
        _indexPhom = i;
        _laBai = q;
    }
    public int NguoiChuyen
    {
        get { return _nguoiChuyen; }
    }
    public int NguoiNhan
    {
        get { return _nguoiNhan; }
    }
    public int IndexPhom
    {
        get { return _indexPhom; }
    }
    public int LaBai
    {
        get { return _laBai; }
    }
}
#endregion
