/*
 * Fills the Vietnamese instance, which is returned only when the saved language is exactly
 * "vietnamese", the value the menu's TiengViet button passes to Chon. Its entries pair one for one
 * with the English initializer in the same order, so adding a text means adding it to both. The
 * texts hold Vietnamese diacritics, so the file must keep an encoding that preserves them.
 */
namespace MellaTor.NgonNgu
{
    public partial class NgonNguFactory
    {
        /// <summary>
        /// The arrays keep the English lengths and index meanings: 10 ranks, 2 game types, 2 rules,
        /// 4 hints and 6 medals. Numbers inside the texts are fixed strings that use dots as
        /// thousands separators, as in "1.000", where the English uses commas. No culture
        /// formatting is applied to them.
        /// </summary>
        static readonly NgonNguFactory _tiengViet = new NgonNguFactory
        {
            AutoHit = "Tự động lật",
            Awarded = "Đã đạt",
            Aww = "Tiếc quá",
            BaCao = "Ba cào",
            BaTien = "Ba tiên",
            BackToMenu = "Về màn hình chính",
            Bet = "Mức cược",
            BoLuot = "Bỏ lượt",
            ButtonNext = "Tiếp",
            Cancel = "Hủy",
            ChoQua = "Cho qua",
            ClubPoker = "Câu lạc bộ bài",
            Congratulation = "Chúc mừng",
            CreateTable = "Tạo bàn",
            Currency = "Xu",
            Danh = "Lật bài",
            DontEnoughChip = "Bạn không đủ xu để chơi",
            EnterHere = "Nhập tên ở đây",
            FadeText_BatTuDong = "Đã bật tự động lật bài",
            FadeText_TatTuDong = "Đã tắt tự động lật bài",
            FirstPlay = "Quà chơi lần đầu:",
            KetThuc = "Kết thúc",
            Later = "Để sau",
            Leaderboard = "Bảng xếp hạng",
            LevelDown = "Bạn đã xuống hạng",
            LevelLabel = "Cấp độ",
            LevelUp = "Bạn đã lên hạng",
            Lose = "đã hết xu",
            MakeMoney = "Kiếm xu",
            MaximumCharacterName = "Tên tối đa 12 ký tự",
            Medal = "Huân chương",
            NameNotBlank = "Tên không được để trống",
            NewMatch = "Ván mới",
            Notification = "Thông báo",
            NumberPlayer = "Số người chơi",
            Play = "Chơi",
            PleaseSelectAvatar = "Hãy chọn một ảnh đại diện",
            ReceivedMedal = "đã nhận huân chương",
            ReceivedMedalReason = "vì",
            Replace = "vào thay",
            Requirement = "Yêu cầu",
            SapXep = "Sắp xếp",
            Score = "điểm",
            SelectAvatar = "Chọn ảnh đại diện",
            Setting = "Cài đặt",
            Start = "Bắt đầu",
            Thang = "Thắng",
            Thua = "Thua",
            TuaNhanh = "Tua nhanh",
            Type = "Kiểu chơi",
            UpdateAvailable = "Đã có phiên bản mới",
            Welcome = "Chào mừng",
            Zero = "Bù",
            _level = new[] { "Tập sự", "Nghiệp dư", "Bán chuyên", "Chuyên nghiệp", "Cao thủ", "Siêu cao thủ", "Tay chơi", "Đại gia", "Trùm", "Thần bài" },
            _kieuChoi = new[] { "Chơi xu", "Chơi điểm" },
            _luatChoi = new[] { "Bộ 52 lá", "Bộ 36 lá" },
            _goiY = new[]
            {
                "Chơi xu: thắng thua tính vào xu của bạn. Chơi điểm: chỉ tính điểm, xu không đổi.",
                "Bộ 52 lá: đủ bộ bài. Bộ 36 lá: chỉ từ Át đến 9, tổng 20 tính là 10 điểm.",
                "Ba cào: ba lá cùng số, lớn nhất bàn.",
                "Ba tiên: ba lá J, Q, K, chỉ thua ba cào."
            },
            _medalName = new[] { "Con bạc hạng bét", "Con bạc hạng ba", "Con bạc hạng nhì", "Con bạc hạng nhất", "Bác đầu bồi tinh hạng nhì", "Bác đầu bồi tinh hạng nhất" },
            _medalInfos = new[]
            {
                "dành cho người có nhiều xu.",
                "dành cho người có rất nhiều xu.",
                "dành cho người giàu nhất nhì.",
                "dành cho người giàu nhất.",
                "dành cho người chơi chăm chỉ.",
                "dành cho người chơi chăm chỉ nhất."
            },
            _medalRequirement = new[]
            {
                "có hơn 100 tỷ xu",
                "có hơn 1.000 tỷ xu",
                "có hơn 10.000 tỷ xu",
                "có hơn 100.000 tỷ xu",
                "chơi hơn 1 ngày và xem video hơn 500 giây",
                "chơi hơn 5 ngày và xem video hơn 5.000 giây"
            }
        };
    }
}
