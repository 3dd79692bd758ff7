/*
 * Works out a player's level from their coin balance by comparing it against ascending thresholds,
 * then builds on that level for display names, level-change notices, random balances and bet
 * choices. XuLyLevelUp is the entry point that ties these together. It reads the stored balance
 * ("playerXu") and the stored level ("level") from prefs and compares them through CheckLevelUp.
 * When they differ, it saves the new level and shows a notice.
 */
using UnityEngine;
using MellaTor.NgonNgu;
using CodeStage.AntiCheat.ObscuredTypes;
using MellaTor;

namespace Config
{
    class LevelManager
    {

        /// <summary>
        /// Each row holds the three bet amounts for one level, in the row order given by
        /// MoneyToLevel, and GetMoneyBet copies a row's columns in order.
        /// </summary>
        static readonly ObscuredLong[,] _money_bet= new ObscuredLong[,]
        {
            { 20L , 50L ,100L},
            {50L, 100L , 200L},
            {100L, 200L , 500L},
            {200L,500L , 1000L},
            {500L, 1000L , 2000L},
            {1000L , 2000L , 5000L},
            {2000L , 5000L , 10000L},
            {5000L, 10000L , 20000L },
            {10000L , 20000L , 50000 },
            {20000L ,50000L, 100000 },
            {50000L , 100000L , 200000}
        };

        /// <summary>
        /// Ascending upper bounds: a balance below entry i belongs to level i.
        /// </summary>
        static ObscuredLong[] _Money_Level = new ObscuredLong[] { 4500L, 17400L, 69300L, 357000L, 1281000L, 4959000L, 24900000L, 88680000L, 342000000L, 1711050000 };
        /// <summary>
        /// Example: a balance of 20000 is not below 4500 or 17400 but is below 69300, so the result
        /// is level 2. A balance at or above the last bound returns 9, the same as a balance just
        /// below it.
        /// </summary>
        public static int MoneyToLevel(ObscuredLong money)
        {
            for (int i = 0; i < _Money_Level.Length; i++)
            {
                if (money < _Money_Level[i])
                {
                    return i;
                }
            }
            return _Money_Level.Length - 1;
        }
        public static string MoneyToLevelName(ObscuredLong money)
        {
            int index = MoneyToLevel(money);
            return NgonNguFactory.Instance.Level(index);
        }

        /// <summary>
        /// The name returned is always that of the newly computed level. XuLyLevelUp reads the
        /// leading "+" or "-" sign to choose between its up and down branches. An empty string
        /// means the two levels match.
        /// </summary>
        public static string CheckLevelUp(ObscuredLong money, int levelNow)
        {
            int levelMoney = MoneyToLevel(money);
            if (levelNow < levelMoney)
            {
                return "+" + NgonNguFactory.Instance.Level(levelMoney);
            }
            else
            {
                if (levelNow > levelMoney)
                {
                    return "-" + NgonNguFactory.Instance.Level(levelMoney);
                }
            }
            return string.Empty;
        }

        public static ObscuredLong RandomMoneyAtLevel(int level)
        {
            // The range runs from the previous level's bound up to this level's bound, with 200 as
            // the floor for level 0. The level must be within 0 to 9, or indexing _Money_Level
            // fails.
            return (long)Random.Range(level > 0 ? (long)_Money_Level[level - 1] : 200L, (long)_Money_Level[level]);
        }

        /// <summary>
        /// Bet kinds other than Xu and Diem fall through the switch and leave all three entries at
        /// their default values.
        /// </summary>
        public static ObscuredLong[] GetMoneyBet(ObscuredLong money, KieuChoi kc)
        {
            int level = MoneyToLevel(money);
            ObscuredLong[] mb = new ObscuredLong[3];
            switch (kc)
            {
                case KieuChoi.Xu:

                    { mb[0] = _money_bet[level, 0]; }
                    { mb[1] = _money_bet[level, 1]; }
                    { mb[2] = _money_bet[level, 2]; }
                    break;
                case KieuChoi.Diem:

                    { mb[0] = 1L; }
                    { mb[1] = 2L; }
                    { mb[2] = 3L; }
                    break;
            }

            return mb;
        }

        public static void XuLyLevelUp(System.Action act = null, System.Action actUp = null, System.Action actDown = null)
        {
            string levelUp = CheckLevelUp(ObscuredPrefs.GetLong("playerXu"), PlayerPrefs.GetInt("level"));
            if (levelUp != string.Empty)
            {
                // The first character is the sign from CheckLevelUp, and removing it leaves only
                // the level name to show.
                char kyhieu = levelUp[0];
                levelUp = levelUp.Remove(0, 1);
                // The recomputed level is saved before the notice and callbacks run, so a second
                // call with an unchanged balance finds no difference and does nothing.
                PlayerPrefs.SetInt("level", MoneyToLevel(ObscuredPrefs.GetLong("playerXu")));
                PlayerPrefs.Save();
                string text;
                if (kyhieu == '+')
                {
                    text = NgonNguFactory.Instance.LevelUp + " \n<color=#ffa500ff>" + levelUp + "</color>";
                    NotiBoard.OpenNoti(text, NgonNguFactory.Instance.Congratulation);
                    if (actUp != null)
                    {
                        actUp();
                    }
                }
                else
                {
                    text = NgonNguFactory.Instance.LevelDown + " \n <color=#ffa500ff>" + levelUp + "</color>";
                    NotiBoard.OpenNoti(text, NgonNguFactory.Instance.Aww);
                    if (actDown != null)
                    {
                        actDown();
                    }
                }
                // act runs after actUp or actDown, whichever direction applied, and is skipped
                // entirely when the level is unchanged.
                if (act != null)
                {
                    act();
                }
            }
        }
    }
}
