// The glyphs of the toolbar and the buttons: blank placeholder images.
using System.Drawing;

namespace M_P_ITEMS_VIEW.Properties
{
    internal class Resources
    {
        internal static Bitmap 退出 { get { return new Bitmap(32, 32); } }
        internal static Bitmap 增加 { get { return new Bitmap(16, 16); } }
        internal static Bitmap 修改 { get { return new Bitmap(16, 16); } }
        internal static Bitmap 保存 { get { return new Bitmap(16, 16); } }
        internal static Bitmap 退回 { get { return new Bitmap(16, 16); } }
    }
}
