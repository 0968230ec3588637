/*
 * Wraps a DevExpress combo editor and a caption text block in a user control, and forwards each
 * dependency property to those inner elements through its change callback. Label and LabelWidth
 * both write the width of the caption column, so whichever is set last decides it. When the
 * DataContext becomes a BasePropertyChanged view model, the control registers the path of its
 * SelectedItem binding. The validation overrides then add or remove errors on that view model
 * under the same path. Each change of the editor's value is copied back into its text.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using torneTec.SystemDesk.DialogFoundationWPF;

namespace torneTec.SystemDesk.DialogFoundationWPF.Controls
{
    /// <summary>
    /// Interaction logic for ComboBoxControl.xaml
    /// </summary>
    public partial class ComboBoxControl : ValidationDataBaseControl
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.RegisterAttached("Label", typeof(string),
                                                                                                  typeof(ComboBoxControl), new PropertyMetadata(new PropertyChangedCallback(LabelChanged)));

        public static readonly DependencyProperty LabelWidthProperty = DependencyProperty.RegisterAttached("LabelWidth", typeof(double),
                                                                                           typeof(ComboBoxControl), new PropertyMetadata(new PropertyChangedCallback(LabelWidthChanged)));

        /// <summary>
        /// Typed object so that a single enum value is accepted as well as a sequence;
        /// ItemSourceChanged turns either form into the editor's list.
        /// </summary>
        public static readonly DependencyProperty ItemSourceProperty = DependencyProperty.RegisterAttached("ItemSource", typeof(object),
                                                                                                          typeof(ComboBoxControl), new PropertyMetadata(new PropertyChangedCallback(ItemSourceChanged)));

        /// <summary>
        /// Has no change callback; the validation code reads only its binding expression, whose
        /// path becomes the key of the view-model error.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.RegisterAttached("SelectedItem", typeof(object),
                                                                                                        typeof(ComboBoxControl));

        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(bool),
                                                                                                          typeof(ComboBoxControl), new PropertyMetadata(new PropertyChangedCallback(IsEnabledChanged)));

        public static readonly DependencyProperty IsTextEditableProperty = DependencyProperty.RegisterAttached("IsTextEditable", typeof(bool),
                                                                                                          typeof(ComboBoxControl), new PropertyMetadata(new PropertyChangedCallback(IsTextEditableChanged)));

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public double LabelWidth
        {
            get { return (double)GetValue(LabelWidthProperty); }
            set { SetValue(LabelWidthProperty, value); }
        }

        public IEnumerable ItemSource
        {
            get { return GetValue(ItemSourceProperty) as IEnumerable; }
            set { SetValue(ItemSourceProperty, value); }
        }

        public Object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        public bool IsTextEditable
        {
            get { return (bool)GetValue(IsTextEditableProperty); }
            set { SetValue(IsTextEditableProperty, value); }
        }

        public ComboBoxControl()
        {
            InitializeComponent();
            // The private handler below runs on every DataContext change, including the first
            // assignment.
            base.DataContextChanged += DataContextChanged;
            // The bool default is false, so this is a real change and IsEnabledChanged fires to
            // enable the combo and the caption. It must follow InitializeComponent because the
            // callback uses the named elements.
            SetValue(IsEnabledProperty, true);
        }

        private static void ItemSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var boxControl = (ComboBoxControl)d;
            // An enum value lists every name of its type, not just the value: passing
            // DayOfWeek.Monday fills the list with the seven names Sunday through Saturday.
            // Anything that is not IEnumerable, including null, sets the editor's ItemsSource to
            // null.
            if (e.NewValue is Enum)
                boxControl.cmbBox.ItemsSource = Enum.GetNames(e.NewValue.GetType());
            else
                boxControl.cmbBox.ItemsSource = e.NewValue as IEnumerable;
        }

        private static void LabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var boxControl = (ComboBoxControl)d;
            // Null hides the caption by giving its column zero width. A string shows the caption
            // in a one-star column, which replaces any fixed width set earlier through LabelWidth.
            if (e.NewValue == null)
            {
                boxControl.labelItem.Text = string.Empty;
                boxControl.labelColumn.Width = new GridLength(0);
            }
            else
            {
                boxControl.labelItem.Text = (string)e.NewValue;
                boxControl.labelColumn.Width = new GridLength(1, GridUnitType.Star);
            }
        }

        private static void LabelWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var boxControl = (ComboBoxControl)d;
            // Each new value becomes a fixed pixel width, for example 120 gives GridLength(120).
            // Setting this after Label replaces the star width that Label applied.
            if (e.NewValue != null)
                boxControl.labelColumn.Width = new GridLength((double)e.NewValue);
        }

        private static void IsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var boxControl = (ComboBoxControl)d;
            var isEnable = (bool)e.NewValue;
            boxControl.cmbBox.IsEnabled = isEnable;
            boxControl.labelItem.IsEnabled = isEnable;
        }

        private static void IsTextEditableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var boxControl = (ComboBoxControl)d;
            var isEditable = (bool)e.NewValue;
            // A single switch turns on typing, immediate opening of the popup and filtering of the
            // list as the user types; false turns all three off. The default is false and the
            // constructor does not set it, so this callback first runs only when something sets it
            // to true.
            boxControl.cmbBox.IsTextEditable = isEditable;
            boxControl.cmbBox.ImmediatePopup = isEditable;
            boxControl.cmbBox.IncrementalFiltering = isEditable;
        }

        private void DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a BasePropertyChanged data context becomes the error target. Any other context,
            // or null, leaves ViewModelDataError as it was.
            if (((UserControl)sender).DataContext != null && ((UserControl)sender).DataContext is PropertyChanged.BasePropertyChanged)
            {
                ViewModelDataError = (PropertyChanged.BasePropertyChanged)((UserControl)sender).DataContext;
                // The SelectedItem binding must already exist when the context changes. With no
                // binding, or a binding without a path, nothing is registered and the overrides
                // below add nothing of their own.
                var expression = GetBindingExpression(SelectedItemProperty);
                if (expression != null && expression.ParentBinding.Path != null)
                    AddErrorProperty(SelectedItemProperty.Name, expression.ParentBinding.Path.Path);
            }
        }

        public override void AddValidationErrorToViewModel(ValidationEventArgs e, string errorMessage)
        {
            // The base call runs first, and then the error is stored under the binding path. For
            // example, SelectedItem bound to Country gives an error keyed Country.
            base.AddValidationErrorToViewModel(e, errorMessage);
            var expression = GetBindingExpression(SelectedItemProperty);
            if (expression != null && expression.ParentBinding.Path != null)
                AddErrorToViewModel(expression.ParentBinding.Path.Path, errorMessage);
        }

        public override void RemoveValidationErrorFromViewModel(ValidationEventArgs e)
        {
            // Mirrors AddValidationErrorToViewModel: the base removal runs first, then the entry
            // under the same binding path is removed.
            base.RemoveValidationErrorFromViewModel(e);
            var expression = GetBindingExpression(SelectedItemProperty);
            if (expression != null && expression.ParentBinding.Path != null)
                RemoveErrorFromViewModel(expression.ParentBinding.Path.Path);
        }

        private void cmbBox_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Keeps the displayed text in step with the edit value; a null value clears the text
            // instead of calling ToString on null.
            if (e.NewValue != null)
                cmbBox.Text = e.NewValue.ToString();
            else
                cmbBox.Text = null;
        }
    }
}
