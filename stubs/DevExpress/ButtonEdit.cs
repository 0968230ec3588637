// Stand-in for the DevExpress WPF editors: a text edit that holds its buttons but does not draw them.
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class ButtonEdit : TextEditBase
    {
        public bool AllowDefaultButton { get; set; }

        public Collection<ButtonInfo> Buttons { get; } = new Collection<ButtonInfo>();
    }

    public class ButtonInfo : Button
    {
        public GlyphKind GlyphKind { get; set; }
    }
}
