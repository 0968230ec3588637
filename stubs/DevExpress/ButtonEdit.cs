// Stand-in for the DevExpress WPF editors: a text edit that shows its buttons in a row to the right of its text.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class ButtonEdit : TextEditBase
    {
        public ButtonEdit()
        {
            var row = new FrameworkElementFactory(typeof(StackPanel));
            row.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);

            var buttons = new FrameworkElementFactory(typeof(ItemsControl));
            buttons.SetValue(DockPanel.DockProperty, Dock.Right);
            buttons.SetValue(ItemsControl.ItemsPanelProperty, new ItemsPanelTemplate(row));
            buttons.SetValue(ItemsControl.ItemsSourceProperty, Buttons);

            // A TextBox draws its text in the template part named PART_ContentHost.
            var text = new FrameworkElementFactory(typeof(ScrollViewer), "PART_ContentHost");
            text.SetValue(FocusableProperty, false);
            text.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
            text.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);

            var dock = new FrameworkElementFactory(typeof(DockPanel));
            dock.AppendChild(buttons);
            dock.AppendChild(text);

            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
            border.AppendChild(dock);

            Template = new ControlTemplate(typeof(ButtonEdit)) { VisualTree = border };
        }

        public bool AllowDefaultButton { get; set; }

        public Collection<ButtonInfo> Buttons { get; } = new Collection<ButtonInfo>();
    }

    public class ButtonInfo : Button
    {
        private GlyphKind glyphKind;

        /// <summary>
        /// The kind of button; a button with no content of its own shows the kind's name.
        /// </summary>
        public GlyphKind GlyphKind
        {
            get { return glyphKind; }
            set
            {
                glyphKind = value;
                if(Content == null)
                    Content = value.ToString();
            }
        }
    }
}
