using System;

/// <summary>
/// A seat's player: name, avatar index and coins. Every coin change raises ChangeHandler.
/// </summary>
public class ThongTinNguoiChoi
{
    public event EventHandler ChangeHandler;

    public long SoXu { get; set; }
    public string Ten { get; set; }
    public int IdAvt { get; set; }

    public ThongTinNguoiChoi(long soXu, string ten, int idAvt)
    {
        SoXu = soXu;
        Ten = ten;
        IdAvt = idAvt;
    }

    public void ThemXu(long xu)
    {
        SoXu += xu;
        if (ChangeHandler != null)
        {
            ChangeHandler(this, EventArgs.Empty);
        }
    }
}
