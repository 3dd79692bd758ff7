/*
 * Fills the English instance that NgonNguFactory.Instance returns whenever the saved language is
 * not exactly "vietnamese", including when none is saved. It is a static readonly field built once
 * by an object initializer. Each entry must have a counterpart in the Vietnamese initializer, or
 * that text is null in one language.
 */
namespace MellaTor.NgonNgu
{
    public partial class NgonNguFactory
    {
        /// <summary>
        /// Array order is the index contract, and _goiY must keep the order that GoiY documents.
        /// _level holds 10 ranks. Medals 0 to 3 require coin totals that grow tenfold each step,
        /// from 100 to 100,000 billion. Medals 4 and 5 require days played plus seconds of video.
        /// These figures and the 12-character name limit exist only as text; nothing here checks
        /// them.
        /// </summary>
        static readonly NgonNguFactory _tiengAnh = new NgonNguFactory
        {
            AutoHit = "Auto flip",
            Awarded = "Awarded",
            Aww = "Aww",
            BaCao = "Three of a kind",
            BaTien = "Three faces",
            BackToMenu = "Back to the menu",
            Bet = "Bet",
            BoLuot = "Pass",
            ButtonNext = "Next",
            Cancel = "Cancel",
            ChoQua = "Skip",
            ClubPoker = "Card Club",
            Congratulation = "Congratulations",
            CreateTable = "Create table",
            Currency = "coins",
            Danh = "Flip",
            DontEnoughChip = "You don't have enough coins to play",
            EnterHere = "Enter your name here",
            FadeText_BatTuDong = "Auto flip on",
            FadeText_TatTuDong = "Auto flip off",
            FirstPlay = "First play gift:",
            KetThuc = "End",
            Later = "Later",
            Leaderboard = "Leaderboard",
            LevelDown = "You went down to",
            LevelLabel = "Level",
            LevelUp = "You went up to",
            Lose = "is out of coins",
            MakeMoney = "Make money",
            MaximumCharacterName = "At most 12 characters",
            Medal = "Medal",
            NameNotBlank = "The name can't be blank",
            NewMatch = "New match",
            Notification = "Notification",
            NumberPlayer = "Players",
            Play = "Play",
            PleaseSelectAvatar = "Please select an avatar",
            ReceivedMedal = "received the medal",
            ReceivedMedalReason = "for having met:",
            Replace = "takes the seat",
            Requirement = "Requirement",
            SapXep = "Sort",
            Score = "points",
            SelectAvatar = "Select an avatar",
            Setting = "Settings",
            Start = "Start",
            Thang = "Win",
            Thua = "Lose",
            TuaNhanh = "Fast forward",
            Type = "Game type",
            UpdateAvailable = "A new version is available",
            Welcome = "Welcome",
            Zero = "Zero",
            _level = new[] { "Novice", "Amateur", "Semi-pro", "Professional", "Expert", "Master", "High roller", "Tycoon", "Boss", "Legend" },
            _kieuChoi = new[] { "Coins", "Points" },
            _luatChoi = new[] { "52 cards", "36 cards" },
            _goiY = new[]
            {
                "Coins: wins and losses change your coins. Points: only points count, your coins stay.",
                "52 cards: the whole deck. 36 cards: ace to 9 only, and a total of 20 scores 10.",
                "Three of a kind: three cards of one rank, the best hand.",
                "Three faces: three of J, Q and K, beaten only by three of a kind."
            },
            _medalName = new[] { "Gambler, fourth class", "Gambler, third class", "Gambler, second class", "Gambler, first class", "Card star, second class", "Card star, first class" },
            _medalInfos = new[]
            {
                "for the rich.",
                "for the very rich.",
                "for the second richest.",
                "for the richest.",
                "for the keen player.",
                "for the keenest player."
            },
            _medalRequirement = new[]
            {
                "more than 100 billion coins",
                "more than 1,000 billion coins",
                "more than 10,000 billion coins",
                "more than 100,000 billion coins",
                "playing more than 1 day and watching videos for more than 500 seconds",
                "playing more than 5 days and watching videos for more than 5,000 seconds"
            }
        };
    }
}
