/*
 * Holds one player's three card numbers, packed in a vector, together with the player's index, and
 * computes their score on demand. Each card number divided by 4 gives its rank group.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class HitCard
{
    ObscuredInt GetScore(ObscuredVector3 vector)
    {
        // Three cards in the same rank group score 12 when the "3cao" pref is on. This check runs
        // first, so it outranks the 11 below.
        if ((int)(vector.x) / 4 == (int)(vector.y) / 4 && (int)(vector.y) / 4 == (int)(vector.z) / 4 &&
            ObscuredPrefs.GetBool("3cao"))
        {
            return 12;
        }
        else
        {
            if (vector.x >= 40 && vector.y >= 40 && vector.z >= 40 && ObscuredPrefs.GetBool("3tien"))
            {
                return 11;
            }
        }
        // Rank is card/4 + 1, capped at 10. For example, cards 38, 29 and 45 give 10, 8 and 10,
        // for a total of 28 and a score of 8.
        int x = (int)(vector.x) / 4 + 1;
        int y = (int)(vector.y) / 4 + 1;
        int z = (int)(vector.z) / 4 + 1;
        x = x <= 10 ? x : 10;
        y = y <= 10 ? y : 10;
        z = z <= 10 ? z : 10;
        // Under BaCao, a total of exactly 20 scores 10 rather than 0.
        if (ObscuredPrefs.GetInt("luatChoi") == (int)MellaTor.LuatChoi.BaCao && x + y + z == 20)
        {
            return 10;
        }
        else
        {
            return (x + y + z) % 10;
        }
    }

    public int Score
    {
        get
        {
            return GetScore(_listCard);
        }
    }

    int _player = -1;
    public int PlayerIndex
    {
        get
        {
            return _player;
        }
    }

    ObscuredVector3 _listCard;
    public ObscuredVector3 ListCard
    {
        get
        {
            return _listCard;
        }
    }

    public HitCard(int p, ObscuredVector3 list)
    {
        _player = p;
        _listCard = list;
    }
}
