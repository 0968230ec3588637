// Stand-in for the DevExpress WPF editors: a combo box whose EditValue is its selected item.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class ComboBoxEdit : ComboBox
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            "EditValue", typeof(object), typeof(ComboBoxEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged));

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        public bool IsTextEditable
        {
            get { return IsEditable; }
            set { IsEditable = value; }
        }

        /// <summary>
        /// Both are stored and never read here. In DevExpress they open the popup as the user types
        /// and filter the list by the typed text.
        /// </summary>
        public bool ImmediatePopup { get; set; }

        public bool IncrementalFiltering { get; set; }

        public event EditValueChangedEventHandler EditValueChanged;

        public event RoutedEventHandler SelectedIndexChanged;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);

            if(SelectedItem != null)
                EditValue = SelectedItem;

            SelectedIndexChanged?.Invoke(this, new RoutedEventArgs());
        }

        private static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var edit = (ComboBoxEdit)d;

            edit.SelectedItem = e.NewValue;
            edit.EditValueChanged?.Invoke(edit, new EditValueChangedEventArgs(e.OldValue, e.NewValue));
        }
    }
}
