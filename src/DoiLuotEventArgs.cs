/*
 * Event data carrying one player index, set in the constructor and exposed only through a getter.
 */
using UnityEngine;
using System;

public class DoiLuotEventArgs : EventArgs
{
    private int _playerIndex;

    public DoiLuotEventArgs(int p)
    {
        _playerIndex = p;
    }

    public int PlayerIndex
    {
        get
        {
            return _playerIndex;
        }
    }
}
