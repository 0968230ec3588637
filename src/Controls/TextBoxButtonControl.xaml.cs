using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using torneTec.SystemDesk.DialogFoundationWPF.PropertyChanged;
using System.Windows.Input;
using System.Windows.Media;

namespace torneTec.SystemDesk.DialogFoundationWPF.Controls
{
  /// <summary>
  /// Interaktionslogik für TextBoxButtonControl.xaml
  /// TextBox with regular button (such as "..." button), library button and delete button
  /// </summary>
  public partial class TextBoxButtonControl : ValidationDataBaseControl
  {
    #region Dependency Properties

    /// <summary>
    /// "Label" dependency property of <see cref="LabelProperty"/>.
    /// </summary>
    /// <remarks>
    /// Is always of type <see cref="System.String"/>.
    /// </remarks>
    public static readonly DependencyProperty LabelProperty = DependencyProperty.RegisterAttached(
      "Label",
      typeof(string),
      typeof(TextBoxButtonControl),
      new PropertyMetadata(LabelChanged));

    /// <summary>
    /// Label of <see cref="TextBox"/>.
    /// </summary>
    public string Label
    {
      get
      {
        return (string)GetValue(LabelProperty);
      }
      set
      {
        SetValue(LabelProperty, value);
      }
    }

    /// <summary>
    /// A null label collapses the label column to zero width. Any non-null text, even an empty
    /// string, gives the label one star share next to the content column's two stars.
    /// </summary>
    private static void LabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs labelEvent)
    {
      TextBoxButtonControl component = d as TextBoxButtonControl;

      if (labelEvent.NewValue == null)
      {
        component.labelItem.Text = string.Empty;
        component.labelColumn.Width = new GridLength(0);
      }
      else
      {
        component.labelItem.Text = labelEvent.NewValue as string;
        // This overwrites any width set through LabelWidth. Whichever of Label and LabelWidth is
        // set last decides the column width.
        component.labelColumn.Width = new GridLength(1, GridUnitType.Star);
      }
    }

    /// <summary>
    /// "LabelWidth" dependency property of <see cref="LabelWidthProperty"/>.
    /// </summary>
    /// <remarks>
    /// Is always of type <see cref="System.Double"/>.
    /// </remarks>
    public static readonly DependencyProperty LabelWidthProperty = DependencyProperty.RegisterAttached(
      "LabelWidth",
      typeof(double),
      typeof(TextBoxButtonControl),
      new PropertyMetadata(LabelWidthChanged));

    /// <summary>
    /// Label width of <see cref="TextBox"/>.
    /// </summary>
    public double LabelWidth
    {
      get
      {
        return (double)GetValue(LabelWidthProperty);
      }
      set
      {
        SetValue(LabelWidthProperty, value);
      }
    }

    /// <summary>
    /// The width is a boxed double, so it is never null and is applied on every change. It is a
    /// fixed width in device-independent pixels and replaces the star width that Label sets.
    /// </summary>
    private static void LabelWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs labelWidthEvent)
    {
      if (labelWidthEvent.NewValue != null)
      {
        TextBoxButtonControl component = d as TextBoxButtonControl;
        component.labelColumn.Width = new GridLength((double)labelWidthEvent.NewValue);
      }
    }

    /// <summary>
    /// "Value" dependency property of <see cref="ValueProperty"/>.
    /// </summary>
    public static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached(
      "Value",
      typeof(object),
      typeof(TextBoxButtonControl));

    /// <summary>
    /// Has to be bound to a Property with path in ViewModel.
    /// May be a string or number depends on the value of <see cref="ValueType"/>.
    /// </summary>
    public object Value
    {
      get
      {
        return GetValue(ValueProperty);
      }
      set
      {
        SetValue(ValueProperty, value);
      }
    }

    /// <summary>
    /// "ValueType" dependency property of <see cref="ValueTypeProperty"/>.
    /// </summary>
    /// <remarks>
    /// Is always of type <see cref="System.Enum"/> with <see cref="ValueTypes"/>.
    /// </remarks>
    public static readonly DependencyProperty ValueTypeProperty = DependencyProperty.RegisterAttached(
      "ValueType",
      typeof(ValueTypes),
      typeof(TextBoxButtonControl),
      new PropertyMetadata(ValueTypeChanged));

    /// <summary>
    /// Type of <see cref="Value"/>
    /// If ValueType is not ValueTypes.Text the value has to be a possible number of the corresponding type. 
    /// </summary>
    public override ValueTypes ValueType
    {
      get
      {
        return (ValueTypes)GetValue(ValueTypeProperty);
      }
      set
      {
        SetValue(ValueTypeProperty, value);
      }
    }

    /// <summary>
    /// Rebuilds the input mask and the numeric range whenever the value type changes. The Float
    /// mask reads AsFloatAllowInfinity and AsFloatAllowNaN only here. If those flags change later
    /// while ValueType stays Float, the mask keeps its old alternatives until ValueType is set
    /// again.
    /// </summary>
    private static void ValueTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs valueTypeEvent)
    {
      TextBoxButtonControl component = d as TextBoxButtonControl;
      ValueTypes valueType = (ValueTypes)valueTypeEvent.NewValue;

      switch (valueType)
      {
        // The mask "[0-9]*" also accepts an empty string, so an unsigned field may be left blank.
        // The range is 0 to 4294967295.
        case ValueTypes.UInt:
          component.MinValue = UInt32.MinValue;
          component.MaxValue = UInt32.MaxValue;
          component.textBox.MaskType = MaskType.RegEx;
          component.textBox.Mask = "[0-9]*";
          break;
        case ValueTypes.SInt:
          component.MinValue = Int32.MinValue;
          component.MaxValue = Int32.MaxValue;
          component.textBox.MaskType = MaskType.RegEx;
          // The minus sign is optional and only allowed in front. For example, "-42" and "42"
          // match, but "4-2" does not.
          component.textBox.Mask = "(-)?[0-9]*";
          break;
        case ValueTypes.Float:
          component.MinValue = float.MinValue;
          component.MaxValue = float.MaxValue;
          component.textBox.MaskType = MaskType.RegEx;
          // Digits must follow a decimal point. For example, "-1.5e10" and "3" match, but "1." and
          // ".5" do not. A leading "+" is accepted.
          component.textBox.Mask = @"([-+]?([0-9]+[.])?[0-9]+([eE][-+]?[0-9]+)?)";
          if (component.AsFloatAllowInfinity)
          {
            // The text alternatives are added to the numeric pattern with "|". Each must be typed
            // exactly as written, so "inf" or "-infinity" do not match.
            component.textBox.Mask += "|(Infinity)|(-Infinity)";
          }
          if (component.AsFloatAllowNaN)
          {
            component.textBox.Mask += "|(NaN)";
          }
          break;
        // The Double mask never gets the Infinity or NaN alternatives, whatever the AsFloat flags
        // say.
        case ValueTypes.Double:
          component.MinValue = double.MinValue;
          component.MaxValue = double.MaxValue;
          component.textBox.MaskType = MaskType.RegEx;
          component.textBox.Mask = @"([-+]?([0-9]+[.])?[0-9]+([eE][-+]?[0-9]+)?)";
          break;
        case ValueTypes.NumericTextExponentConverter:   // 1.23e09^20
          component.MinValue = double.MinValue;
          component.MaxValue = double.MaxValue;
          component.textBox.MaskType = MaskType.RegEx;
          // Same as the Double pattern plus an optional caret part with a signed integer. For
          // example, "2.5E3^-4" matches, and so does "7" on its own.
          component.textBox.Mask = @"([-+]?([0-9]+[.])?[0-9]+([eE][-+]?[0-9]+)?(\^[+-]?[0-9]+)?)";
          break;
        // Text and any other type drop the mask. MinValue and MaxValue are not touched here, so
        // they keep whatever the previous numeric type set.
        default:
          component.textBox.MaskType = MaskType.None;
          break;
      }
    }

    /// <summary>
    /// "MaxTextLength" dependency property of <see cref="MaxTextLengthProperty"/>.
    /// </summary>
    /// <remarks>
    /// Is always of type <see cref="System.Int32"/>.
    /// </remarks>
    public static readonly DependencyProperty MaxTextLengthProperty = DependencyProperty.RegisterAttached(
      "MaxTextLength",
      typeof(int),
      typeof(TextBoxButtonControl),
      new PropertyMetadata(MaxTextLengthChanged));

    /// <summary>
    /// Maximun text length of <see cref="TextBox"/>. 
    /// </summary>
    public int MaxTextLength
    {
      get
      {
        return (int)GetValue(MaxTextLengthProperty);
      }
      set
      {
        SetValue(MaxTextLengthProperty, value);
      }
    }

    /// <summary>
    /// MaxTextLength is registered as int, so this check passes for every value. It also means the
    /// limit reaches the text box only through this callback.
    /// </summary>
    private static void MaxTextLengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs maxTextLengthEvent)
    {
      if (maxTextLengthEvent.NewValue is int)
      {
        TextBoxButtonControl component = d as TextBoxButtonControl;
        component.textBox.MaxLength = (int)maxTextLengthEvent.NewValue;
      }
    }

    /// <summary>
    /// "ShowRegularButton" dependency property of <see cref="ShowRegularButtonProperty"/>.
    /// </summary>
    /// <remarks>
    /// Is always of type <see cref="System.Boolean"/>.
    /// </remarks>
    public static readonly DependencyProperty ShowRegularButtonProperty = DependencyProperty.RegisterAttached(
      "ShowRegularButton",
      typeof(bool),
      typeof(TextBoxButtonControl),
      new PropertyMetadata(ShowRegularButtonChanged));

    /// <summary>
    /// Controls the visibility of the regular button.
    /// </summary>
    public bool ShowRegularButton
    {
      get
      {
        return (bool)GetValue(ShowRegularButtonProperty);
      }
      set
      {
        SetValue(ShowRegularButtonProperty, value);
      }
    }

    private static void ShowRegularButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs showRegularButtonEvent)
    {
      TextBoxButtonControl component = d as TextBoxButtonControl;

      if ((bool)showRegularButtonEvent.NewValue)
      {
        component.buttonRegular.Visibility = Visibility.Visible;
      }
      else
      {
        component.buttonRegular.Visibility = Visibility.Collapsed;
      }
    }

    /// <summary>
    /// "ShowLibraryButton" dependency property of <see cref="ShowLibraryButtonProperty"/>.
    /// </summary>
    /// <remarks>
    /// Is always of type <see cref="System.Boolean"/>.
    /// </remarks>
    public static readonly DependencyProperty ShowLibraryButtonProperty = DependencyProperty.RegisterAttached(
      "ShowLibraryButton",
      typeof(bool),
      typeof(TextBoxButtonControl),
      new PropertyMetadata(ShowLibraryButtonChanged));

    /// <summary>
    /// Controls the visibility of the library button.
    /// </summary>
    public bool ShowLibraryButton
    {
      get
      {
        return (bool)GetValue(ShowLibraryButtonProperty);
      }
      set
      {
        SetValue(ShowLibraryButtonProperty, value);
      }
    }

    private static void ShowLibraryButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs showLibraryButtonEvent)
    {
      TextBoxButtonControl component = d as TextBoxButtonControl;

      if ((bool)showLibraryButtonEvent.NewValue)
      {
        component.buttonLibrary.Visibility = Visibility.Visible;
      }
      else
      {
        component.buttonLibrary.Visibility = Visibility.Collapsed;
      }
    }

    /// <summary>
    /// "ShowDeleteButton" dependency property of <see cref="ShowDeleteButtonProperty"/>.
    /// </summary>
    /// <remarks>
    /// Is always of type <see cref="System.Boolean"/>.
    /// </remarks>
    public static readonly DependencyProperty ShowDeleteButtonProperty = DependencyProperty.RegisterAttached(
      "ShowDeleteButton",
      typeof(bool),
      typeof(TextBoxButtonControl),
      new PropertyMetadata(ShowDeleteButtonChanged));

    /// <summary>
    /// Controls the visibility of the delete button.
    /// </summary>
    public bool ShowDeleteButton
    {
      get
      {
        return (bool)GetValue(ShowDeleteButtonProperty);
      }
      set
      {
        SetValue(ShowDeleteButtonProperty, value);
      }
    }

    private static void ShowDeleteButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs showDeleteButtonEvent)
    {
      TextBoxButtonControl component = d as TextBoxButtonControl;

      if ((bool)showDeleteButtonEvent.NewValue)
      {
        component.buttonDelete.Visibility = Visibility.Visible;
      }
      else
      {
        component.buttonDelete.Visibility = Visibility.Collapsed;
      }
    }

    /// <summary>
    /// "RegularCommand" dependency property of <see cref="RegularCommandProperty"/>.
    /// </summary>
    /// <remarks>
    /// Is always of type <see cref="System.Windows.Input.ICommand"/>.
    /// </remarks>
    public static readonly DependencyProperty RegularCommandProperty = DependencyProperty.RegisterAttached(
      "RegularCommand",
      typeof(ICommand),
      typeof(TextBoxButtonControl),
      new PropertyMetadata(null, RegularCommandChanged));

    /// <summary>
    /// Has to be bound to a ICommand property in ViewModel.
    /// </summary>
    public ICommand RegularCommand
    {
      get
      {
        return (ICommand)GetValue(RegularCommandProperty);
      }
      set
      {
        SetValue(RegularCommandProperty, value);
      }
    }

    /// <summary>
    /// A null command is ignored, so the button keeps its previous command. The Library and Delete
    /// handlers below behave the same way.
    /// </summary>
    private static void RegularCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs regularCommandEvent)
    {
      if (regularCommandEvent.NewValue is ICommand)
      {
        TextBoxButtonControl component = d as TextBoxButtonControl;
        component.buttonRegular.Command = regularCommandEvent.NewValue as ICommand;
      }
    }

    /// <summary>
    /// "LibraryCommand" dependency property of <see cref="LibraryCommandProperty"/>.
    /// </summary>
    /// <remarks>
    /// Is always of type <see cref="System.Windows.Input.ICommand"/>.
    /// </remarks>
    public static readonly DependencyProperty LibraryCommandProperty = DependencyProperty.RegisterAttached(
      "LibraryCommand",
      typeof(ICommand),
      typeof(TextBoxButtonControl),
      new PropertyMetadata(null, LibraryCommandChanged));

    /// <summary>
    /// Has to be bound to a ICommand property in ViewModel.
    /// </summary>
    public ICommand LibraryCommand
    {
      get
      {
        return (ICommand)GetValue(LibraryCommandProperty);
      }
      set
      {
        SetValue(LibraryCommandProperty, value);
      }
    }

    private static void LibraryCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs libraryCommandEvent)
    {
      if (libraryCommandEvent.NewValue is ICommand)
      {
        TextBoxButtonControl component = d as TextBoxButtonControl;
        component.buttonLibrary.Command = libraryCommandEvent.NewValue as ICommand;
      }
    }

    /// <summary>
    /// "DeleteCommand" dependency property of <see cref="DeleteCommandProperty"/>.
    /// </summary>
    /// <remarks>
    /// Is always of type <see cref="System.Windows.Input.ICommand"/>.
    /// </remarks>
    public static readonly DependencyProperty DeleteCommandProperty = DependencyProperty.RegisterAttached(
      "DeleteCommand",
      typeof(ICommand),
      typeof(TextBoxButtonControl),
      new PropertyMetadata(null, DeleteCommandChanged));

    /// <summary>
    /// Has to be bound to a ICommand property in ViewModel.
    /// </summary>
    public ICommand DeleteCommand
    {
      get
      {
        return (ICommand)GetValue(DeleteCommandProperty);
      }
      set
      {
        SetValue(DeleteCommandProperty, value);
      }
    }

    private static void DeleteCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs deleteCommandEvent)
    {
      if (deleteCommandEvent.NewValue is ICommand)
      {
        TextBoxButtonControl component = d as TextBoxButtonControl;
        component.buttonDelete.Command = deleteCommandEvent.NewValue as ICommand;
      }
    }

    /// <summary>
    /// "IsEnabledRegularButton" dependency property of <see cref="IsEnabledRegularButtonProperty"/>.
    /// </summary>
    /// <remarks>
    /// Is always of type <see cref="System.Boolean"/>.
    /// </remarks>
    public static readonly DependencyProperty IsEnabledRegularButtonProperty = DependencyProperty.RegisterAttached(
      "IsEnabledRegularButton",
      typeof(bool),
      typeof(TextBoxButtonControl),
      new PropertyMetadata(IsEnabledRegularButtonChanged));

    /// <summary>
    /// Gets if the regular button is enabled.
    /// </summary>
    public bool IsEnabledRegularButton
    {
      get
      {
        return (bool)GetValue(IsEnabledRegularButtonProperty);
      }
      set
      {
        SetValue(IsEnabledRegularButtonProperty, value);
      }
    }

    /// <summary>
    /// Callers that set only this property, after IsReadOnly, override the state IsReadOnly gave
    /// this button. The Library and Delete handlers below behave the same way.
    /// </summary>
    private static void IsEnabledRegularButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs isEnabledRegularButtonEvent)
    {
      TextBoxButtonControl component = d as TextBoxButtonControl;
      component.buttonRegular.IsEnabled = (bool)isEnabledRegularButtonEvent.NewValue;
    }

    /// <summary>
    /// "IsEnabledLibraryButton" dependency property of <see cref="IsEnabledLibraryButtonProperty"/>.
    /// </summary>
    /// <remarks>
    /// Is always of type <see cref="System.Boolean"/>.
    /// </remarks>
    public static readonly DependencyProperty IsEnabledLibraryButtonProperty = DependencyProperty.RegisterAttached(
      "IsEnabledLibraryButton",
      typeof(bool),
      typeof(TextBoxButtonControl),
      new PropertyMetadata(IsEnabledLibraryButtonChanged));

    /// <summary>
    /// Gets if the library button is enabled.
    /// </summary>
    public bool IsEnabledLibraryButton
    {
      get
      {
        return (bool)GetValue(IsEnabledLibraryButtonProperty);
      }
      set
      {
        SetValue(IsEnabledLibraryButtonProperty, value);
      }
    }

    private static void IsEnabledLibraryButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs isEnabledLibraryButtonEvent)
    {
      TextBoxButtonControl component = d as TextBoxButtonControl;
      component.buttonLibrary.IsEnabled = (bool)isEnabledLibraryButtonEvent.NewValue;
    }

    /// <summary>
    /// "IsEnabledDeleteButton" dependency property of <see cref="IsEnabledDeleteButtonProperty"/>.
    /// </summary>
    /// <remarks>
    /// Is always of type <see cref="System.Boolean"/>.
    /// </remarks>
    public static readonly DependencyProperty IsEnabledDeleteButtonProperty = DependencyProperty.RegisterAttached(
      "IsEnabledDeleteButton",
      typeof(bool),
      typeof(TextBoxButtonControl),
      new PropertyMetadata(IsEnabledDeleteButtonChanged));

    /// <summary>
    /// Gets if the delete button is enabled.
    /// </summary>
    public bool IsEnabledDeleteButton
    {
      get
      {
        return (bool)GetValue(IsEnabledDeleteButtonProperty);
      }
      set
      {
        SetValue(IsEnabledDeleteButtonProperty, value);
      }
    }

    private static void IsEnabledDeleteButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs isEnabledDeleteButtonEvent)
    {
      TextBoxButtonControl component = d as TextBoxButtonControl;
      component.buttonDelete.IsEnabled = (bool)isEnabledDeleteButtonEvent.NewValue;
    }

    /// <summary>
    /// "IsReadOnly" dependency property of <see cref="IsReadOnlyProperty"/>.
    /// </summary>
    /// <remarks>
    /// Is always of type <see cref="System.Boolean"/>.
    /// </remarks>
    public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.RegisterAttached(
      "IsReadOnly",
      typeof(bool),
      typeof(TextBoxButtonControl),
      new PropertyMetadata(IsReadOnlyChanged));

    /// <summary>
    /// If true, all buttons and the text box are disabled. If false, the parts of the component are activated according to their defined property.
    /// </summary>
    public bool IsReadOnly
    {
      get
      {
        return (bool)GetValue(IsReadOnlyProperty);
      }
      set
      {
        SetValue(IsReadOnlyProperty, value);
      }
    }

    /// <summary>
    /// Setting IsReadOnly to false enables all three buttons, whatever IsEnabledRegularButton,
    /// IsEnabledLibraryButton and IsEnabledDeleteButton say. Whichever of these properties changes
    /// last decides each button's state.
    /// </summary>
    private static void IsReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs isReadOnlyEvent)
    {
      TextBoxButtonControl component = d as TextBoxButtonControl;
      // This shares the text box's IsReadOnly with IsTextBoxReadOnly, and the last one set wins.
      component.textBox.IsReadOnly = (bool)isReadOnlyEvent.NewValue;
      component.buttonDelete.IsEnabled = !(bool)isReadOnlyEvent.NewValue;
      component.buttonLibrary.IsEnabled = !(bool)isReadOnlyEvent.NewValue;
      component.buttonRegular.IsEnabled = !(bool)isReadOnlyEvent.NewValue;
    }

    /// <summary>
    /// "IsTextBoxReadOnly" dependency property of <see cref="IsTextBoxReadOnlyProperty"/>.
    /// </summary>
    /// <remarks>
    /// Is always of type <see cref="System.Boolean"/>.
    /// </remarks>
    public static readonly DependencyProperty IsTextBoxReadOnlyProperty = DependencyProperty.RegisterAttached(
      "IsTextBoxReadOnly",
      typeof(bool),
      typeof(TextBoxButtonControl),
      new PropertyMetadata(IsTextBoxReadOnlyChanged));

    /// <summary>
    /// Gets if text box is set to readonly.
    /// </summary>
    public bool IsTextBoxReadOnly
    {
      get
      {
        return (bool)GetValue(IsTextBoxReadOnlyProperty);
      }
      set
      {
        SetValue(IsTextBoxReadOnlyProperty, value);
      }
    }

    /// <summary>
    /// Only the text box is affected. The buttons keep their own enabled state.
    /// </summary>
    private static void IsTextBoxReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs isTextBoxReadOnlyEvent)
    {
      TextBoxButtonControl component = d as TextBoxButtonControl;
      component.textBox.IsReadOnly = (bool)isTextBoxReadOnlyEvent.NewValue;
    }

    /// <summary>
    /// "IsEnabled" dependency property of <see cref="IsEnabledProperty"/>.
    /// </summary>
    /// <remarks>
    /// Is always of type <see cref="System.Boolean"/>.
    /// </remarks>
    public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
      "IsEnabled",
      typeof(bool),
      typeof(TextBoxButtonControl),
      new PropertyMetadata(IsEnabledChanged));

    /// <summary>
    /// Gets the enabled status of whole control.
    /// </summary>
    public new bool IsEnabled
    {
      get
      {
        return (bool)GetValue(IsEnabledProperty);
      }
      set
      {
        SetValue(IsEnabledProperty, value);
      }
    }

    /// <summary>
    /// This hides the base IsEnabled. Only the text box and the label follow it. The icon and the
    /// control itself are not switched off through this property.
    /// </summary>
    private static void IsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs isEnabledEvent)
    {
      TextBoxButtonControl component = d as TextBoxButtonControl;
      component.textBox.IsEnabled = (bool)isEnabledEvent.NewValue;
      component.labelItem.IsEnabled = (bool)isEnabledEvent.NewValue;
    }

    /// <summary>
    /// "Icon" dependency property of <see cref="IconProperty"/>.
    /// </summary>
    /// <remarks>
    /// Is always of type <see cref="System.Windows.Media.ImageSource"/>.
    /// </remarks>
    public static readonly DependencyProperty IconProperty = DependencyProperty.RegisterAttached(
      "Icon",
      typeof(ImageSource),
      typeof(TextBoxButtonControl),
      new PropertyMetadata(IconChanged));

    /// <summary>
    /// Gets or sets the icon of image.
    /// </summary>
    public ImageSource Icon
    {
      get
      {
        return (ImageSource)GetValue(IconProperty);
      }
      set
      {
        SetValue(IconProperty, value);
      }
    }

    /// <summary>
    /// Any value that is not an ImageSource, including null, clears the image and collapses its
    /// column. Only a real image makes the column visible.
    /// </summary>
    private static void IconChanged(DependencyObject d, DependencyPropertyChangedEventArgs iconEvent)
    {
      TextBoxButtonControl component = d as TextBoxButtonControl;

      if (iconEvent.NewValue is ImageSource)
      {
        component.image.Source = (ImageSource)iconEvent.NewValue;
        component.image.Visibility = Visibility.Visible;
      }
      else
      {
        component.image.Source = null;
        component.image.Visibility = Visibility.Collapsed;
      }
    }

    /// <summary>
    /// "IconToolTip" dependency property of <see cref="IconToolTipProperty"/>.
    /// </summary>
    /// <remarks>
    /// Is always of type <see cref="System.String"/>.
    /// </remarks>
    public static readonly DependencyProperty IconToolTipProperty = DependencyProperty.RegisterAttached(
      "IconToolTip",
      typeof(string),
      typeof(TextBoxButtonControl),
      new PropertyMetadata(IconToolTipChanged));

    /// <summary>
    /// Gets or sets icon tooltip.
    /// </summary>
    public string IconToolTip
    {
      get
      {
        return (string)GetValue(IconToolTipProperty);
      }
      set
      {
        SetValue(IconToolTipProperty, value);
      }
    }

    /// <summary>
    /// A null or non-string value leaves the previous tooltip in place.
    /// </summary>
    private static void IconToolTipChanged(DependencyObject d, DependencyPropertyChangedEventArgs iconToolTipEvent)
    {
      TextBoxButtonControl component = d as TextBoxButtonControl;

      if (iconToolTipEvent.NewValue is string)
      {
        component.image.ToolTip = iconToolTipEvent.NewValue;
      }
    }

    #endregion


    /// <summary>
    /// Builds the parts from XAML first, then sets the defaults. The order matters:
    /// ValueTypeChanged reads AsFloatAllowNaN and AsFloatAllowInfinity when it builds the Float
    /// mask, so both flags are set before ValueType. All three buttons are visible by default, and
    /// the value may be null.
    /// </summary>
    public TextBoxButtonControl()
    {
      InitializeComponent();
      base.DataContextChanged += DataContextChanged;

      SetValue(ShowRegularButtonProperty, true);
      SetValue(ShowLibraryButtonProperty, true);
      SetValue(ShowDeleteButtonProperty, true);
      SetValue(IsNullableProperty, true);
      SetValue(AsFloatAllowNaNProperty, true);
      SetValue(AsFloatAllowInfinityProperty, true);
      // ValueType is set last so that a mask is built once every flag it reads is in place.
      SetValue(ValueTypeProperty, ValueTypes.Text);
    }


    /// <summary>
    /// Connects the control to a view model that derives from BasePropertyChanged. It maps the
    /// control's "Value" to the path of the view model property bound to Value, so validation
    /// errors can be reported under the view model's own property name. Without a Value binding, or
    /// a binding without a path, nothing is mapped.
    /// </summary>
    private void DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (((UserControl)sender).DataContext != null && ((UserControl)sender).DataContext is BasePropertyChanged)
      {
        ViewModelDataError = (BasePropertyChanged)((UserControl)sender).DataContext;
        var valuePropBinding = GetBindingExpression(ValueProperty);
        if (valuePropBinding != null && valuePropBinding.ParentBinding.Path != null)
        {
          AddErrorProperty("Value", valuePropBinding.ParentBinding.Path.Path);
        }
      }
    }

    /// <summary>
    /// Function to add a validation error to the view model
    /// </summary>
    /// <param name="e">Validation event arg of float or double validations</param>
    /// <param name="errorMessage">Error message to add</param>
    public override void AddValidationErrorToViewModel(ValidationEventArgs e, string errorMessage)
    {
      // The base handles its own error bookkeeping first. The error is then also filed under the
      // bound view model path. If Value is not bound, only the base bookkeeping happens.
      base.AddValidationErrorToViewModel(e, errorMessage);

      var valuePropBinding = GetBindingExpression(ValueProperty);
      if (valuePropBinding != null && valuePropBinding.ParentBinding.Path != null)
      {
        AddErrorToViewModel(valuePropBinding.ParentBinding.Path.Path, errorMessage);
      }
    }

    /// <summary>
    /// Function to remove the validation error from the view model
    /// </summary>
    /// <param name="e">Validation event arg of int type validations</param>
    public override void RemoveValidationErrorFromViewModel(ValidationEventArgs e)
    {
      // Mirrors AddValidationErrorToViewModel. The error is cleared under the same binding path it
      // was added under, so the binding must not change between adding and removing an error.
      base.RemoveValidationErrorFromViewModel(e);

      var valuePropBinding = GetBindingExpression(ValueProperty);
      if (valuePropBinding != null && valuePropBinding.ParentBinding.Path != null)
      {
        RemoveErrorFromViewModel(valuePropBinding.ParentBinding.Path.Path);
      }
    }

    /// <summary>
    /// Keeps the shown text in step with the edit value that the two-way binding pushes on every
    /// change. The new value is cast to string, so the edit value must be a string or null.
    /// </summary>
    private void textBox_EditValueChanged(object sender, EditValueChangedEventArgs e)
    {
      textBox.Text = (string)e.NewValue;
    }
  }
}
