/*
 * Keeps one fully built instance per language and chooses between them on every read of Instance.
 * A language saved mid-game therefore applies at the next read, while a reference held across the
 * change keeps the old texts. The instances are built by object initializers in the other parts of
 * this partial class, which the private setters allow. The index methods read straight from
 * arrays, so an index outside an array's length throws an IndexOutOfRangeException.
 */
using CodeStage.AntiCheat.ObscuredTypes;

namespace MellaTor.NgonNgu
{
    /// <summary>
    /// The game's texts in the language saved under "language": "vietnamese" gives Vietnamese,
    /// anything else English.
    /// </summary>
    public partial class NgonNguFactory
    {
        public static NgonNguFactory Instance
        {
            // Read from prefs on every access. When nothing is saved, PlayerPrefs.GetString gives
            // an empty string, so English is chosen.
            get { return ObscuredPrefs.GetString("language") == "vietnamese" ? _tiengViet : _tiengAnh; }
        }

        /// <summary>
        /// Filled per language with matching indexes: _level has 10 entries, _kieuChoi and
        /// _luatChoi have 2, _goiY has 4, and the three medal arrays have 6 each.
        /// </summary>
        string[] _level, _kieuChoi, _luatChoi, _goiY, _medalName, _medalInfos, _medalRequirement;

        /// <summary>
        /// A property left out of one language's initializer stays null in that language only.
        /// </summary>
        public string AutoHit { get; private set; }
        public string Awarded { get; private set; }
        public string Aww { get; private set; }
        public string BaCao { get; private set; }
        public string BaTien { get; private set; }
        public string BackToMenu { get; private set; }
        public string Bet { get; private set; }
        public string BoLuot { get; private set; }
        public string ButtonNext { get; private set; }
        public string Cancel { get; private set; }
        public string ChoQua { get; private set; }
        public string ClubPoker { get; private set; }
        public string Congratulation { get; private set; }
        public string CreateTable { get; private set; }
        public string Currency { get; private set; }
        public string Danh { get; private set; }
        public string DontEnoughChip { get; private set; }
        public string EnterHere { get; private set; }
        public string FadeText_BatTuDong { get; private set; }
        public string FadeText_TatTuDong { get; private set; }
        public string FirstPlay { get; private set; }
        public string KetThuc { get; private set; }
        public string Later { get; private set; }
        public string Leaderboard { get; private set; }
        public string LevelDown { get; private set; }
        public string LevelLabel { get; private set; }
        public string LevelUp { get; private set; }
        public string Lose { get; private set; }
        public string MakeMoney { get; private set; }
        public string MaximumCharacterName { get; private set; }
        public string Medal { get; private set; }
        public string NameNotBlank { get; private set; }
        public string NewMatch { get; private set; }
        public string Notification { get; private set; }
        public string NumberPlayer { get; private set; }
        public string Play { get; private set; }
        public string PleaseSelectAvatar { get; private set; }
        public string ReceivedMedal { get; private set; }
        public string ReceivedMedalReason { get; private set; }
        public string Replace { get; private set; }
        public string Requirement { get; private set; }
        public string SapXep { get; private set; }
        public string Score { get; private set; }
        public string SelectAvatar { get; private set; }
        public string Setting { get; private set; }
        public string Start { get; private set; }
        public string Thang { get; private set; }
        public string Thua { get; private set; }
        public string TuaNhanh { get; private set; }
        public string Type { get; private set; }
        public string UpdateAvailable { get; private set; }
        public string Welcome { get; private set; }
        public string Zero { get; private set; }

        /// <summary>The rank's name, for every rank MoneyToLevel gives.</summary>
        public string Level(int level) { return _level[level]; }
        /// <summary>
        /// Per the tables, game type 0 is the coins game and 1 the points game. For LuatChoiName, 0
        /// is the 52-card deck and 1 the 36-card deck.
        /// </summary>
        public string KieuChoiName(int kieuChoi) { return _kieuChoi[kieuChoi]; }
        public string LuatChoiName(int luatChoi) { return _luatChoi[luatChoi]; }
        /// <summary>Hints of the create-table popup: 0 game type, 1 rule, 2 BaCao, 3 BaTien.</summary>
        public string GoiY(int index) { return _goiY[index]; }
        /// <summary>
        /// A medal's name, info and requirement share its index, from 0 to 5.
        /// </summary>
        public string MedalName(int medal) { return _medalName[medal]; }
        public string MedalInfos(int medal) { return _medalInfos[medal]; }
        public string MedalRequirement(int medal) { return _medalRequirement[medal]; }
    }
}
