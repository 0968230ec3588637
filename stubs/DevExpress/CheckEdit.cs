// Stand-in for the DevExpress WPF editors: a check box that validates each new state.
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors.Validation;

namespace DevExpress.Xpf.Editors
{
    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            Checked += RaiseValidate;
            Unchecked += RaiseValidate;
            Indeterminate += RaiseValidate;
        }

        public bool AllowNullInput { get; set; }

        public bool IsReadOnly { get; set; }

        public event ValidationEventHandler Validate;

        protected override void OnToggle()
        {
            if(!IsReadOnly)
                base.OnToggle();
        }

        private void RaiseValidate(object sender, RoutedEventArgs e)
        {
            Validate?.Invoke(this, new ValidationEventArgs(IsChecked));
        }
    }
}
