/*
 * Holds a fixed array of display names, mostly Vietnamese given names.
 */
using UnityEngine;


public class Names
{

    /// <summary>
    /// Some entries repeat, "Quân" for example, so two picks from this array can return the same
    /// name.
    /// </summary>
    public static string[] TiengViet = new string[]{"Toàn", "Khoa", "Mai", "Thảo", "Ngọc", "Công", "Khánh", "Nguyên", "Huyền", "Bình", "Hạnh", "Lâm", "Đen",
            "Trâm", "Hà", "Dũng", "Hằng", "Chiến", "Hiền", "Trinh", "Ngân", "Nga", "Oanh", "Bảo", "Quân", "Duyên", "Minh", "Đồng", "Giang","Hương","Nguyệt","Sỹ",
            "Hoàng","Ðức","Lan","Khuê","Trung","Hường","Kiệt","Huy","Hoa","Toản","Hưng","Châu","Liên","Long","Thủy","My","Nhi","Vy","Hiếu","Tiến","Dung","Cường","Lý Sỉn","Dương","Nhã","Phú","Quân","Quốc","Tuấn","Đức","Sơn","Hòa","Thanh","Vinh",
              "Tài","Ông Bụt","Hùng","Tuyết","Quang","Trí","Vũ","Nam","Thắng","Tùng","Nhân","Quyên","Bờm","Việt", 
             "Billy Kidz" };
}
