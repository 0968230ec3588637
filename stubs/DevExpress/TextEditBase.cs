// Stand-in for the DevExpress WPF editors: a text box whose EditValue is kept in step with its text.
// Masks are kept as properties and not enforced.
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors.Validation;

namespace DevExpress.Xpf.Editors
{
    public class TextEditBase : TextBox
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            "EditValue", typeof(object), typeof(TextEditBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged));

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        public MaskType MaskType { get; set; }

        public string Mask { get; set; }

        public InvalidValueBehavior InvalidValueBehavior { get; set; }

        public event ValidationEventHandler Validate;

        public event EditValueChangedEventHandler EditValueChanged;

        /// <summary>
        /// The edit value that the text stands for, or null when the text stands for none.
        /// </summary>
        protected virtual object ParseText(string text)
        {
            return text;
        }

        protected virtual string FormatValue(object value)
        {
            return value == null ? string.Empty : value.ToString();
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            var value = ParseText(Text);
            if(value != null && !Equals(value, EditValue))
                EditValue = value;
        }

        private static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var edit = (TextEditBase)d;

            edit.Validate?.Invoke(edit, new ValidationEventArgs(e.NewValue));
            edit.EditValueChanged?.Invoke(edit, new EditValueChangedEventArgs(e.OldValue, e.NewValue));

            if(!Equals(edit.ParseText(edit.Text), e.NewValue))
                edit.Text = edit.FormatValue(e.NewValue);
        }
    }

    public class TextEdit : TextEditBase
    {
    }
}
