/*
 * Event data pairing a player index with a dictionary from int keys to int lists, both set once in
 * the constructor.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HaPhomEventArgs : EventArgs
{
    private int _playerIndex;

    private Dictionary<int, List<int>> _danhSachPhomHa;

    public HaPhomEventArgs(int p, Dictionary<int, List<int>> d)
    {
        _playerIndex = p;
        // The dictionary is kept by reference, so later changes by the caller show through
        // DanhSachPhomHa.
        _danhSachPhomHa = d;
    }

    public int PlayerIndex
    {
        get
        {
            return _playerIndex;
        }
    }

    public Dictionary<int, List<int>> DanhSachPhomHa
    {
        get
        {
            return _danhSachPhomHa;
        }
    }
}
