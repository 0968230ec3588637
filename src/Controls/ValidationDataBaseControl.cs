/*
 * Checks input passed in DevExpress ValidationEventArgs against the kind of value named by
 * ValueType and the range MinValue to MaxValue, writing the verdict into the args. Validate picks
 * a check by ValueType, and every check first calls ValidateNullable, which decides whether an
 * empty value is acceptable. The numeric checks then strip leading zeros, parse, and compare with
 * the bounds. Each path ends by marking the args invalid with a message or valid, through two
 * virtual methods a subclass can override. ValueType is always Text in this class, so only
 * emptiness is checked unless a subclass overrides it.
 */
namespace torneTec.SystemDesk.DialogFoundationWPF.Controls
{
    using System;
    using System.Globalization;
    using System.Windows;
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Editors.Validation;

    public class ValidationDataBaseControl : ErrorDataBaseControl
    {
        /// <summary>
        /// Besides ValidateNullable, a change also switches a CheckBoxControl's check box through
        /// IsNullableChanged.
        /// </summary>
        public static readonly DependencyProperty IsNullableProperty =
            DependencyProperty.RegisterAttached("IsNullable", typeof(bool), typeof(ValidationDataBaseControl),
                                                new PropertyMetadata(IsNullableChanged));

        public static readonly DependencyProperty AsFloatAllowInfinityProperty =
            DependencyProperty.RegisterAttached("AsFloatAllowInfinity", typeof(bool), typeof(ValidationDataBaseControl));

        public static readonly DependencyProperty AsFloatAllowNaNProperty =
            DependencyProperty.RegisterAttached("AsFloatAllowNaN", typeof(bool), typeof(ValidationDataBaseControl));

        /// <summary>
        /// MinValue and MaxValue register no default, so both start at 0.0; until they are set,
        /// most values fail the range checks, e.g. an input of 5 gives 5 &gt; 0.0 and is rejected.
        /// </summary>
        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.RegisterAttached("MinValue", typeof(double), typeof(ValidationDataBaseControl));

        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.RegisterAttached("MaxValue", typeof(double), typeof(ValidationDataBaseControl));

        public static readonly DependencyProperty ValidateControlProperty =
            DependencyProperty.RegisterAttached("ValidateControl", typeof(bool), typeof(ValidationDataBaseControl));

        public ValidationDataBaseControl()
        {
            // Validation is on by default; setting ValidateControl false makes Validate return
            // without changing e.IsValid or e.ErrorContent.
            SetValue(ValidateControlProperty, true);
        }

        /// <summary>
        /// Always Text here, and the setter ignores its value; a subclass has to override it to
        /// select one of the typed checks in Validate.
        /// </summary>
        public virtual ValueTypes ValueType
        {
            get { return ValueTypes.Text; }
            set { }
        }

        public double MinValue
        {
            get { return (double)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public double MaxValue
        {
            get { return (double)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public bool IsNullable
        {
            get { return (bool)GetValue(IsNullableProperty); }
            set { SetValue(IsNullableProperty, value); }
        }

        public bool AsFloatAllowInfinity
        {
            get { return (bool)GetValue(AsFloatAllowInfinityProperty); }
            set { SetValue(AsFloatAllowInfinityProperty, value); }
        }

        public bool AsFloatAllowNaN
        {
            get { return (bool)GetValue(AsFloatAllowNaNProperty); }
            set { SetValue(AsFloatAllowNaNProperty, value); }
        }

        public bool ValidateControl
        {
            get { return (bool)GetValue(ValidateControlProperty); }
            set { SetValue(ValidateControlProperty, value); }
        }

        /// <summary>
        /// Takes the sender and args of an editor validation event. ValidateControl false skips
        /// every check; Text and any other unlisted ValueType only get the emptiness check in the
        /// default branch.
        /// </summary>
        public void Validate(object sender, ValidationEventArgs e)
        {
            if(!ValidateControl)
                return;

            switch(ValueType)
            {
                case ValueTypes.UInt:
                    ValidateUInt(sender, e);
                    break;

                case ValueTypes.SInt:
                    ValidateSInt(sender, e);
                    break;

                case ValueTypes.Float:
                    ValidateFloat(sender, e);
                    break;

                case ValueTypes.Double:
                    ValidateDouble(sender, e);
                    break;

                case ValueTypes.NumericTextExponentConverter:
                    ValidateNumericTextExponent(sender, e);
                    break;

                case ValueTypes.Uri:
                    ValidateUri(sender, e);
                    break;

                default:
                    ValidateNullable(e);
                    break;
            }
        }

        void ValidateUInt(object sender, ValidationEventArgs e)
        {
            // An empty value is checked for emptiness alone; any other value is parsed and checked
            // against the range.
            if(ValidateNullable(e) && ((string)e.Value) != string.Empty && ((string)e.Value) != null)
            {
                // Leading zeros are stripped: '007' becomes '7', and '000' becomes empty and is
                // padded back to '0'; a leading sign stops the strip, so '-05' stays as typed.
                var val = (string)e.Value;

                // Trim leading '0', leaving one for a zero
                val = val.Length > 1 ? val.TrimStart('0').PadLeft(1, '0') : val;

                uint uival = 0;

                // uint.TryParse uses the current culture and fails on letters, a negative number
                // or a value above uint.MaxValue. The parsed value is then compared with the
                // double bounds, so with Min 1 and Max 10 both '0' and '11' are rejected.
                bool isValidUInt = uint.TryParse(val, out uival);
                if(!isValidUInt || (uival < MinValue || uival > MaxValue))
                    AddValidationErrorToViewModel(e, "Input must be an valid UInt.");
                else
                    RemoveValidationErrorFromViewModel(e);
            }
        }

        void ValidateSInt(object sender, ValidationEventArgs e)
        {
            if(ValidateNullable(e) && ((string)e.Value) != string.Empty && ((string)e.Value) != null)
            {
                var val = (string)e.Value;

                // Trim leading '0', leaving one for a zero
                val = val.Length > 1 ? val.TrimStart('0').PadLeft(1, '0') : val;

                // A lone minus, as typed at the start of a negative number, cannot be parsed and
                // gets the error directly.
                if(val != "-")
                {
                    int ival = 0;

                    bool isValidInt = int.TryParse(val, out ival);
                    if(!isValidInt || (ival < MinValue || ival > MaxValue))
                        AddValidationErrorToViewModel(e, "Input must be a valid SInt.");
                    else
                        RemoveValidationErrorFromViewModel(e);
                }
                else
                    AddValidationErrorToViewModel(e, "Input must be a valid SInt.");
            }
        }

        void ValidateFloat(object sender, ValidationEventArgs e)
        {
            // Float and Double text is parsed with en-US rules, so '.' is the decimal point
            // whatever the user's culture: '1.5' is one and a half, and '1,5' does not give 1.5.
            IFormatProvider fi = CultureInfo.CreateSpecificCulture("en-US");

            if(ValidateNullable(e) && ((string)e.Value) != string.Empty && ((string)e.Value) != null)
            {
                var val = (string)e.Value;

                // Trim leading '0', leaving one for a zero
                val = val.Length > 1 ? val.TrimStart('0').PadLeft(1, '0') : val;

                if(val != "-")
                {
                    var floatvalue = default(float);

                    // With AsFloatAllowInfinity, "infinity" and "-infinity" are accepted in any
                    // case and skip the range check. NaN passes only with AsFloatAllowNaN.
                    if(AsFloatAllowInfinity && val.ToLower() == "infinity")
                    {
                        RemoveValidationErrorFromViewModel(e);
                        floatvalue = Single.PositiveInfinity;
                    }
                    else if(AsFloatAllowInfinity && val.ToLower() == "-infinity")
                    {
                        RemoveValidationErrorFromViewModel(e);
                        floatvalue = Single.NegativeInfinity;
                    }
                    else
                    {
                        bool isValidFloat = Single.TryParse(val, NumberStyles.Float, fi, out floatvalue);
                        // NaN compares false with both bounds, so the range test alone would let
                        // it through; the separate IsNaN test rejects it unless AsFloatAllowNaN is
                        // set.
                        if(!isValidFloat || (floatvalue < MinValue || floatvalue > MaxValue) || (!AsFloatAllowNaN && Single.IsNaN(floatvalue)))
                            AddValidationErrorToViewModel(e, "Input must be a valid Float.");
                        else
                            RemoveValidationErrorFromViewModel(e);
                    }
                }
                else
                    AddValidationErrorToViewModel(e, "Input must be a valid Float.");
            }
        }

        void ValidateDouble(object sender, ValidationEventArgs e)
        {
            IFormatProvider fi = CultureInfo.CreateSpecificCulture("en-US");

            if(ValidateNullable(e) && ((string)e.Value) != string.Empty && ((string)e.Value) != null)
            {
                var val = (string)e.Value;

                // Trim leading '0', leaving one for a zero
                val = val.Length > 1 ? val.TrimStart('0').PadLeft(1, '0') : val;

                if(val != "-")
                {
                    double doubleValue;

                    // Same steps as ValidateFloat but with double and no infinity or NaN options;
                    // with bounds 0 to 1, '0.25' passes and '1.5' is rejected.
                    bool isValidDouble = double.TryParse(val, NumberStyles.Float, fi, out doubleValue);
                    if(!isValidDouble || (doubleValue < MinValue || doubleValue > MaxValue))
                        AddValidationErrorToViewModel(e, "Input must be a valid Float.");
                    else
                        RemoveValidationErrorFromViewModel(e);
                }
                else
                    AddValidationErrorToViewModel(e, "Input must be a valid Float.");
            }
        }

        /// <summary>
        /// Accepts a plain positive number or a power written as base^exponent, and checks the
        /// resulting value against MinValue and MaxValue.
        /// </summary>
        void ValidateNumericTextExponent(object sender, ValidationEventArgs e)
        {
            if(ValidateNullable(e) && ((string)e.Value) != string.Empty && ((string)e.Value) != null)
            {
                var val = (string)e.Value;

                if(val == string.Empty)
                {
                    AddValidationErrorToViewModel(e, "Input can not be empty.");
                    return;
                }

                // Trim leading '0', leaving one for a zero
                val = val.Length > 1 ? val.TrimStart('0').PadLeft(1, '0') : val;

                if(val != "-")
                {
                    var doubleValue = default(double);

                    // Parses invariant text, as NumericTextExponentConverter writes it.
                    bool isValidDouble = double.TryParse(val, NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo, out doubleValue);
                    // Only a plain number that parsed can be rejected here; text containing '^'
                    // fails this parse, so '2^10' goes on to the power branch instead.
                    if(isValidDouble && doubleValue <= 0)
                    {
                        AddValidationErrorToViewModel(e, "Input must not be less or equal to zero.");
                        return;
                    }

                    if(val.Contains("^"))
                    {
                        // Splits at the first '^': '2^10' gives base '2' and exponent '10', and
                        // Math.Pow below yields 1024.
                        var indexOfExponent = val.IndexOf("^");
                        if(indexOfExponent < 0)
                        {
                            AddValidationErrorToViewModel(e, "Format exception.");
                            return;
                        }

                        var baseValue = default(double);
                        var baseText = val.Substring(0, indexOfExponent);

                        var isValidBaseValue = double.TryParse(baseText, NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo, out baseValue);
                        if(!isValidBaseValue)
                        {
                            AddValidationErrorToViewModel(e, "Input must be a valid Double.");
                            return;
                        }

                        var exponentValue = default(double);
                        var exponentText = val.Substring(indexOfExponent + 1, val.Length - indexOfExponent - 1);

                        var isValidExponentValue = double.TryParse(exponentText, NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo, out exponentValue);
                        if(!isValidExponentValue)
                        {
                            AddValidationErrorToViewModel(e, "Input must be a valid Double.");
                            return;
                        }

                        doubleValue = Math.Pow(baseValue, exponentValue);

                        // The power itself must be positive too: '-2^3' gives -8 and is rejected,
                        // while '-2^2' gives 4 and goes on to the range check.
                        if(doubleValue <= 0)
                        {
                            AddValidationErrorToViewModel(e, "Input must not be less or equal to zero.");
                            return;
                        }
                    }
                    else if(!isValidDouble)
                    {
                        AddValidationErrorToViewModel(e, "Input must be a valid Double.");
                        return;
                    }

                    // Both forms end here; with bounds 1 to 1000, '2^10' (1024) exceeds them,
                    // while '1e3' parses as 1000 and passes.
                    if(doubleValue < MinValue || doubleValue > MaxValue)
                        AddValidationErrorToViewModel(e, "Input exceeds defined limitations.");
                    else
                        RemoveValidationErrorFromViewModel(e);
                }
            }
        }

        void ValidateUri(object sender, ValidationEventArgs e)
        {
            if(ValidateNullable(e))
            {
                var val = (string)e.Value;

                Uri uri;
                // An empty value that ValidateNullable allowed is no Uri to check.
                if(!string.IsNullOrEmpty(val) && !Uri.TryCreate(val, UriKind.Absolute, out uri))
                {
                    AddValidationErrorToViewModel(e, "Input must be an valid Uri.");
                    // For a DevExpress text editor, InvalidValueBehavior is set so that focus may
                    // leave the editor with the invalid value still in it.
                    if(sender is TextEditBase)
                        ((TextEditBase)sender).InvalidValueBehavior = InvalidValueBehavior.AllowLeaveEditor;
                }
                else
                    RemoveValidationErrorFromViewModel(e);
            }
        }

        /// <summary>
        /// Returns true when the field may be empty or has a value; for a non-nullable field an
        /// empty or null value is marked invalid. A nullable field drops an earlier error here, so
        /// that clearing it after a bad entry leaves no error behind.
        /// </summary>
        bool ValidateNullable(ValidationEventArgs e)
        {
            if(IsNullable)
            {
                RemoveValidationErrorFromViewModel(e);
                return true;
            }

            // Expects a value that is null, a bool or a string; any bool counts as present, false
            // included, as does any non-empty string.
            if(e.Value != null && ((e.Value is bool || ((string)e.Value) != string.Empty)))
            {
                RemoveValidationErrorFromViewModel(e);
                return true;
            }

            AddValidationErrorToViewModel(e, "Input can not be empty.");
            return false;
        }

        /// <summary>
        /// Here only the args change: IsValid becomes false and the message becomes ErrorContent;
        /// nothing is written to the view model.
        /// </summary>
        public virtual void AddValidationErrorToViewModel(ValidationEventArgs e, string errorMessage)
        {
            e.IsValid = false;
            e.ErrorContent = errorMessage;
        }

        /// <summary>
        /// Only IsValid is set; ErrorContent is left as it was.
        /// </summary>
        public virtual void RemoveValidationErrorFromViewModel(ValidationEventArgs e)
        {
            e.IsValid = true;
        }

        /// <summary>
        /// Acts only when the control is a CheckBoxControl: true makes its checkBox three-state and
        /// allows null input, and any other value turns both off.
        /// </summary>
        static void IsNullableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as CheckBoxControl;
            if(ctrl != null)
            {
                if(e.NewValue is bool && (bool)e.NewValue)
                {
                    ctrl.checkBox.IsThreeState = true;
                    ctrl.checkBox.AllowNullInput = true;
                }
                else
                {
                    ctrl.checkBox.IsThreeState = false;
                    ctrl.checkBox.AllowNullInput = false;
                }
            }
        }
    }
}
