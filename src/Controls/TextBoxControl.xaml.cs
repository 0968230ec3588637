/*
 * A labelled text editor control built around a DevExpress TextEdit named textBox, with an
 * optional left label, an optional right label and validation support inherited from
 * ValidationDataBaseControl. Each dependency property's change callback pushes its new value
 * straight into the named XAML elements, so the layout and editor settings follow the properties.
 * ValueType chooses a regex input mask and a MinValue/MaxValue range for numeric entry. When the
 * DataContext becomes a BasePropertyChanged view model, the control records the path its Value is
 * bound to. The validation overrides then add or remove errors on that view model under the same
 * path.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using DevExpress.Xpf.Editors;
using torneTec.SystemDesk.DialogFoundationWPF.PropertyChanged;
using DevExpress.Xpf.Editors.Validation;

namespace torneTec.SystemDesk.DialogFoundationWPF.Controls
{
    /// <summary>
    /// Interaction logic for TextBoxControl.xaml
    /// </summary>
    public partial class TextBoxControl : ValidationDataBaseControl
    {
        #region Properties
        /// <summary>
        /// These are registered with RegisterAttached but are read and written through the instance
        /// wrappers below, and each change callback casts its target to TextBoxControl.
        /// </summary>
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.RegisterAttached("Label", typeof(string), typeof(TextBoxControl), new PropertyMetadata(LabelChanged));

        public static readonly DependencyProperty LabelWidthProperty =
            DependencyProperty.RegisterAttached("LabelWidth", typeof(double), typeof(TextBoxControl), new PropertyMetadata(LabelWidthChanged));

        public static readonly DependencyProperty TextBoxWidthProperty =
            DependencyProperty.RegisterAttached("TextBoxWidth", typeof(double), typeof(TextBoxControl), new PropertyMetadata(TextBoxWidthChanged));

        public static readonly DependencyProperty LabelRightProperty =
            DependencyProperty.RegisterAttached("LabelRight", typeof(string), typeof(TextBoxControl), new PropertyMetadata(LabelRightChanged));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.RegisterAttached("Value", typeof(object), typeof(TextBoxControl),new PropertyMetadata(ValueChanged));

        public static readonly DependencyProperty ValueTypeProperty =
            DependencyProperty.RegisterAttached("ValueType", typeof(ValueTypes), typeof(TextBoxControl),new PropertyMetadata(ValueTypeChanged));

        public static readonly DependencyProperty MaxTextLengthProperty =
            DependencyProperty.RegisterAttached("MaxTextLength", typeof(int), typeof(TextBoxControl),new PropertyMetadata(MaxTextLengthChanged));

        public static readonly DependencyProperty MultiLineProperty =
            DependencyProperty.RegisterAttached("MultiLine", typeof(bool), typeof(TextBoxControl),
            new PropertyMetadata(MultiLineChanged));

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.RegisterAttached("IsReadOnly", typeof(bool), typeof(TextBoxControl),
            new PropertyMetadata(IsReadOnlyChanged));

        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(TextBoxControl),
            new PropertyMetadata(IsEnabledChanged));

        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.RegisterAttached("TextAlignment", typeof(HorizontalAlignment), typeof(TextBoxControl));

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

        public double TextBoxWidth
        {
            get { return (double)GetValue(TextBoxWidthProperty); }
            set { SetValue(TextBoxWidthProperty, value); }
        }

        public string LabelRight
        {
            get { return (string)GetValue(LabelRightProperty); }
            set { SetValue(LabelRightProperty, value); }
        }

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Overrides the base ValueType so the value is stored in this control's ValueTypeProperty,
        /// and every change runs ValueTypeChanged.
        /// </summary>
        public override ValueTypes ValueType
        {
            get { return (ValueTypes)GetValue(ValueTypeProperty); }
            set { SetValue(ValueTypeProperty, value); }
        }

        public int MaxTextLength
        {
            get { return (int)GetValue(MaxTextLengthProperty); }
            set { SetValue(MaxTextLengthProperty, value); }
        }

        public bool MultiLine
        {
            get { return (bool)GetValue(MultiLineProperty); }
            set { SetValue(MultiLineProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// This is declared on this control, so setting it runs IsEnabledChanged, which toggles the
        /// inner editor and both labels rather than the control itself.
        /// </summary>
        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        public HorizontalAlignment TextAlignment
        {
            get { return (HorizontalAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        } 
        #endregion

        public TextBoxControl()
            : base()
        {
            this.InitializeComponent();
            // The handler below adopts the view model and registers the bound path once a
            // DataContext arrives.
            base.DataContextChanged += DataContextChanged;
            this.SetValue(IsReadOnlyProperty, false);
            // IsEnabled is set to true explicitly because a bool property registered without a
            // default starts as false, which would leave the editor and labels disabled.
            this.SetValue(IsEnabledProperty, true);
            
            SetValue(IsNullableProperty, true);
            // The float flags are set before ValueType because ValueTypeChanged reads them when it
            // builds a Float mask.
            SetValue(AsFloatAllowNaNProperty, true);
            SetValue(AsFloatAllowInfinityProperty, true);
            SetValue(ValueTypeProperty, ValueTypes.Text);
        }

        #region ValueChanged
        private static void LabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var userControl = (TextBoxControl)d;
            // A null label collapses the label column to zero width. Any text makes it a star
            // column instead, which replaces a fixed width set earlier through LabelWidth, so
            // Label must be set before LabelWidth for a fixed width to stay.
            if (e.NewValue == null)
            {
                userControl.labelItem.Text = string.Empty;
                userControl.labelColumn.Width = new GridLength(0.0);
            }
            else
            {
                userControl.labelItem.Text = (string)e.NewValue;
                userControl.labelColumn.Width = new GridLength(1, GridUnitType.Star);
            }
        }

        private static void LabelWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var userControl = (TextBoxControl)d;
            if (e.NewValue != null)
            {
                // Gives the label column a fixed width in device-independent units, replacing the
                // star sizing that LabelChanged may have set.
                userControl.labelColumn.Width = new GridLength((double)e.NewValue);
            }
        }

        private static void TextBoxWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var userControl = (TextBoxControl)d;
            if (e.NewValue != null)
            {
                // Density column width (Column of the left)
                userControl.textBoxColumn.Width = new GridLength((double)e.NewValue);
                // The stretch column absorbs the remaining space so the fixed-width editor column
                // does not grow.
                userControl.stretchColumn.Width = new GridLength(1, GridUnitType.Star);
                // Density textbox width (Real Visual Width)
                userControl.textBox.Width = (double)e.NewValue - 6;
                // Left alignment keeps the editor at its reduced width. For example, a
                // TextBoxWidth of 120 gives a column 120 wide and an editor 114 wide.
                userControl.textBox.HorizontalAlignment = HorizontalAlignment.Left;
            }
        }

        private static void LabelRightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var userControl = (TextBoxControl)d;
            // Null empties the right label and zeroes its margin and width so it takes no room.
            // Any other value shows it with a margin and a NaN width, so it sizes to its content.
            if (e.NewValue == null)
            {
                userControl.labelItemRight.Content = string.Empty;
                userControl.labelItemRight.Margin = new Thickness(0);
                userControl.labelItemRight.Width = 0.0;
            }
            else
            {
                userControl.labelItemRight.Content = e.NewValue;
                userControl.labelItemRight.Margin = new Thickness(0, 5, 3, 3);
                userControl.labelItemRight.Width = double.NaN;
            }
        }

        private static void ValueTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var userControl = (TextBoxControl)d;
            // Each numeric case sets the accepted range and a regex mask that limits what can be
            // typed.
            ValueTypes newVal = (ValueTypes)e.NewValue;
            switch (newVal)
            {
                // Accepts digits only, with no sign, matching the non-negative uint range.
                case ValueTypes.UInt:
                    userControl.MinValue = uint.MinValue;
                    userControl.MaxValue = uint.MaxValue;
                    userControl.textBox.MaskType = MaskType.RegEx;
                    userControl.textBox.Mask = @"[0-9]*";
                    break;
                // Accepts an optional leading minus followed by digits.
                case ValueTypes.SInt:
                    userControl.MinValue = int.MinValue;
                    userControl.MaxValue = int.MaxValue;
                    userControl.textBox.MaskType = MaskType.RegEx;
                    userControl.textBox.Mask = @"(-)?[0-9]*";
                    break;
                case ValueTypes.Float:
                    userControl.MinValue = float.MinValue;
                    userControl.MaxValue = float.MaxValue;
                    userControl.textBox.MaskType = MaskType.RegEx;
                    userControl.textBox.Mask = @"([-+]?([0-9]+[.])?[0-9]+([eE][-+]?[0-9]+)?)";
                    
					// The Infinity and NaN alternatives are added from the flags as they stand at
					// this moment. With both flags on, input such as 1.5e3, -Infinity or NaN
					// matches. This callback reads the flags only when ValueType changes.
					if (userControl.AsFloatAllowInfinity)
                    {
                        userControl.textBox.Mask += @"|(Infinity)|(-Infinity)";
                    }
                    if (userControl.AsFloatAllowNaN)
                    {
                        userControl.textBox.Mask += @"|(NaN)";
                    }
                    break;
                // Uses the same numeric mask as Float, but without the Infinity and NaN
                // alternatives.
                case ValueTypes.Double:
                    userControl.MinValue = double.MinValue;
                    userControl.MaxValue = double.MaxValue;
                    userControl.textBox.MaskType = MaskType.RegEx;
                    userControl.textBox.Mask = @"([-+]?([0-9]+[.])?[0-9]+([eE][-+]?[0-9]+)?)";
                    break;
                // Adds an optional caret exponent after the number, so input such as 2.5^-3 or
                // 1e4^2 matches.
                case ValueTypes.NumericTextExponentConverter:
                    userControl.MinValue = double.MinValue;
                    userControl.MaxValue = double.MaxValue;
                    userControl.textBox.MaskType = MaskType.RegEx;
                    userControl.textBox.Mask = @"([-+]?([0-9]+[.])?[0-9]+([eE][-+]?[0-9]+)?(\^[+-]?[0-9]+)?)";
                    break;

                // Text and any other type drop the mask and leave MinValue and MaxValue as an
                // earlier type set them.
                default:
                    userControl.textBox.MaskType = MaskType.None;
                    break;
            }
        }

        private static void MaxTextLengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var userControl = (TextBoxControl)d;
            // A valid length is copied into the inner editor's MaxLength.
            if (e.NewValue is int)
            {
                userControl.textBox.MaxLength = (int)e.NewValue;
            }
        }
        
        private static void MultiLineChanged(DependencyObject d,
          DependencyPropertyChangedEventArgs e)
        {
            var userControl = (TextBoxControl)d;

            // Setting MultiLine back to false returns the text box to its single-line defaults.
            if ((bool)e.NewValue)
            {
                // Wrapping, top alignment, a visible vertical scroll bar and accepting Return
                // together let the editor hold several lines.
                userControl.textBox.TextWrapping = TextWrapping.Wrap;
                userControl.textBox.VerticalContentAlignment = VerticalAlignment.Top;
                userControl.textBox.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
                userControl.textBox.AcceptsReturn = true;
            }
            else
            {
                userControl.textBox.ClearValue(TextEdit.TextWrappingProperty);
                userControl.textBox.ClearValue(TextEdit.VerticalContentAlignmentProperty);
                userControl.textBox.ClearValue(TextEdit.VerticalScrollBarVisibilityProperty);
                userControl.textBox.ClearValue(TextEdit.AcceptsReturnProperty);
            }
        }

        private static void IsReadOnlyChanged(DependencyObject d,
          DependencyPropertyChangedEventArgs e)
        {
            var userControl = (TextBoxControl)d;
            // Mirrors the read-only state into the inner editor.
            userControl.textBox.IsReadOnly = (bool)e.NewValue;
            userControl.IsReadOnly = (bool)e.NewValue;
        }

        private static void IsEnabledChanged(DependencyObject d,
          DependencyPropertyChangedEventArgs e)
        {
            var userControl = (TextBoxControl)d;
            bool bEnabled = (bool)e.NewValue;

            // One flag drives the editor and both labels, so they dim together.
            userControl.textBox.IsEnabled = bEnabled;
            userControl.labelItem.IsEnabled = bEnabled;
            userControl.labelItemRight.IsEnabled = bEnabled;
        }

        private static void ValueChanged(DependencyObject d,
          DependencyPropertyChangedEventArgs e)
        {
            var userControl = (TextBoxControl)d;
            // When the control is nullable and the new value is the string.Empty instance, Value
            // is reset to null, so a cleared box stores null rather than an empty string. The
            // nested SetValue re-enters this callback with null, which these checks pass over.
            if (userControl.IsNullable && e.NewValue is string && object.ReferenceEquals(e.NewValue, string.Empty))
            {
                userControl.SetValue(ValueProperty, null);
            }
        }
        #endregion

        /// <summary>
        /// Attached to DataContextChanged in the constructor.
        /// </summary>
        private void DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Only a BasePropertyChanged context is adopted. Any other context, including null,
            // leaves ViewModelDataError as it was.
            if (((UserControl)sender).DataContext != null && ((UserControl)sender).DataContext is BasePropertyChanged)
            {
                ViewModelDataError = (BasePropertyChanged)((UserControl)sender).DataContext;
                // If we found an binding expression and if it has a parent binding, we will get the identifier from the parent binding.
                BindingExpression myBindingExpression = GetBindingExpression(TextBoxControl.ValueProperty);
                // For example, if Value is bound to Customer.Name, then Customer.Name is
                // registered as the error property for Value. A binding without a path registers
                // nothing.
                if (myBindingExpression != null && myBindingExpression.ParentBinding.Path != null)
                {
                    // Add the error property to the list.
                    AddErrorProperty("Value", myBindingExpression.ParentBinding.Path.Path);
                }
            }
        }

        #region ValidationDataBaseControl
        /// <summary>
        /// Lets the base record the error first, then reports it to the view model under the bound
        /// path, the same key that DataContextChanged registered.
        /// </summary>
        public override void AddValidationErrorToViewModel(ValidationEventArgs e, string errorMessage)
        {
            base.AddValidationErrorToViewModel(e, errorMessage);

            // If we found an binding expression and if it has a parent binding, we will get the identifier from the parent binding.
            BindingExpression myBindingExpression = GetBindingExpression(TextBoxControl.ValueProperty);
            if (myBindingExpression != null && myBindingExpression.ParentBinding.Path != null)
            {
                AddErrorToViewModel(myBindingExpression.ParentBinding.Path.Path, errorMessage);
            }
        }

        /// <summary>
        /// Mirrors the add: the base runs first, then the error stored under the bound path is
        /// removed from the view model.
        /// </summary>
        public override void RemoveValidationErrorFromViewModel(ValidationEventArgs e)
        {
            base.RemoveValidationErrorFromViewModel(e);

            // If we found an binding expression and if it has a parent binding, we will get the identifier from the parent binding.
            BindingExpression myBindingExpression = GetBindingExpression(TextBoxControl.ValueProperty);
            if (myBindingExpression != null && myBindingExpression.ParentBinding.Path != null)
            {
                RemoveErrorFromViewModel(myBindingExpression.ParentBinding.Path.Path);
            }
        }
        # endregion

        /// <summary>
        /// Copies each new edit value of the editor into its Text as a string.
        /// </summary>
        private void textBox_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            textBox.Text = (string)e.NewValue;
        }
    }
}
