#region using

using System;
using System.Windows;
using torneTec.SystemDesk.DialogFoundationWPF.DialogBase.Helper;
using DevExpress.Xpf.Editors;
using System.Windows.Controls;
using torneTec.SystemDesk.DialogFoundationWPF.ViewModelBase;

#endregion using

namespace torneTec.SystemDesk.DialogFoundationWPF.Controls
{
	/// <summary>
	/// Provides a Spin Button Control with validation and number input filter.
	/// </summary>
	///
	/// <example>
	/// Default Spin Control:
	///		<code>
	/// 		<DialogFoundationWPF:SpinButtonControl 
	///			IsEnabled="True" 
	///			Value="{Binding TestSpinButton, ValidatesOnDataErrors = True,  Mode = TwoWay, UpdateSourceTrigger =  PropertyChanged}"
	///			Label="Controller Slider"
	///			IsFloatValue="True"
	///			Increment="0.1"
	///			MinValue="0.1"
	///			MaxValue="100.0"/>
	///		</code>
	///</example>
	///<remarks>
	///		The Control can be created completely in XAML as follows:	
	///		<code>
	///		<DialogFoundationWPF:SpinButtonControl 
	///			IsEnabled="True" 
	///			Value="{Binding TestSpinButton, ValidatesOnDataErrors = True, Mode = TwoWay, UpdateSourceTrigger =  PropertyChanged}"
	///			Label="Controller Slider"
	///			IsFloatValue="True"
	///			Increment="0.1"
	///			MinValue="0.1"
	///			MaxValue="100.0"/>
	///		</code>
	///		The Value is bound to the viewModel-property. Mode="TwoWay" makes it possible to update the viewModel-property if the value is changed.
	/// </remarks>
	public partial class SpinButtonControl : ValidationDataBaseControl
	{
		#region Dependency Property

		/// <summary>
		/// Identifies the Label dependency poperty.
		/// </summary>
		public static readonly DependencyProperty LabelProperty = DependencyProperty.RegisterAttached("Label", typeof(string), typeof(SpinButtonControl), new PropertyMetadata(LabelChanged));

		/// <summary>
		/// Identifies the LabelWidth dependency poperty.
		/// </summary>
		public static readonly DependencyProperty LabelWidthProperty = DependencyProperty.RegisterAttached("LabelWidth", typeof(double), typeof(SpinButtonControl), new PropertyMetadata(LabelWidthChanged));

		/// <summary>
		/// Identifies the Value dependency poperty.
		/// </summary>
		public static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached("Value", typeof(decimal), typeof(SpinButtonControl));

		/// <summary>
		/// Identifies the IsFloatValue dependency poperty.
		/// </summary>
		public static readonly DependencyProperty IsFloatValueProperty = DependencyProperty.RegisterAttached("IsFloatValue", typeof(bool), typeof(SpinButtonControl), new PropertyMetadata(IsFloatValueChanged));

		/// <summary>
		/// Identifies the Increment dependency poperty.
		/// </summary>
		public static readonly DependencyProperty IncrementProperty = DependencyProperty.RegisterAttached("Increment", typeof(decimal), typeof(SpinButtonControl), new PropertyMetadata(IncrementChanged));

		/// <summary>
		/// Identifies the IsReadOnly dependency poperty.
		/// </summary>
		public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.RegisterAttached("IsReadOnly", typeof(bool), typeof(SpinButtonControl));

		#endregion Dependency Property

		#region Properties

		/// <summary>
		/// Gets or sets the Label.
		/// </summary>
		/// <value>
		/// A string that represents the Label.
		/// </value>
		public string Label
		{
			get { return (string)GetValue(LabelProperty); }
			set { SetValue(LabelProperty, value); }
		}

		/// <summary>
		/// Gets or sets the LabelWidth.
		/// </summary>
		/// <value>
		/// The with of the label.
		/// </value>
		public double LabelWidth
		{
			get { return (double)GetValue(LabelWidthProperty); }
			set { SetValue(LabelWidthProperty, value); }
		}

		/// <summary>
		/// Gets or sets the Value.
		/// </summary>
		/// <value>
		/// A decimal that represents the Value.
		/// </value>
		public decimal Value
		{
			get { return (decimal)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		/// <summary>
		/// Gets or sets the IsFloatValue.
		/// </summary>
		/// <value>
		/// True if the Value will be used as Float, False for Decimal.
		/// </value>
		public bool IsFloatValue
		{
			get { return (bool)GetValue(IsFloatValueProperty); }
			set { SetValue(IsFloatValueProperty, value); }
		}

		/// <summary>
		/// Gets or sets the Increment.
		/// </summary>
		/// <value>
		/// A decimal that represents the amount at which the value is increased or decreased.
		/// </value>
		public decimal Increment
		{
			get { return (decimal)GetValue(IncrementProperty); }
			set { SetValue(IncrementProperty, value); }
		}

		/// <summary>
		/// Gets or sets the IsReadOnly.
		/// </summary>
		/// <value>
		/// True if the value is only for displaying, False for user editing.
		/// </value>
		public bool IsReadOnly
		{
			get { return (bool)GetValue(IsReadOnlyProperty); }
			set { SetValue(IsReadOnlyProperty, value); }
		}

		/// <summary>
		/// Gets or sets the ValueType.
		/// </summary>
		/// <value>
		/// The <see cref="ValueTypes"/> of the valueType.
		/// </value>
		public override ValueTypes ValueType { get; set; }

		#endregion Properties

		/// <summary>
		/// MinValue and MaxValue are the base control's; these callbacks pass them on to the spin
		/// edit.
		/// </summary>
		static SpinButtonControl()
		{
			MinValueProperty.OverrideMetadata(typeof(SpinButtonControl), new PropertyMetadata(MinValueChanged));
			MaxValueProperty.OverrideMetadata(typeof(SpinButtonControl), new PropertyMetadata(MaxValueChanged));
		}

		public SpinButtonControl()
		{
			InitializeComponent();
			base.DataContextChanged += DataContextChanged;

			// These start-up limits make the spin edit accept any whole-number range until the
			// consumer sets MinValue and MaxValue. Setting IsFloatValue to true later widens them
			// to the decimal range.
			ValueType = ValueTypes.Decimal;
			MinValue = Int32.MinValue;
			MaxValue = Int32.MaxValue;
		}

		#region Event handling

		/// <summary>
		/// If the Label is changed, then the Label width is setted to normal.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/>.</param>
		/// <param name="e">The event data.</param>
		private static void LabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var s = (SpinButtonControl)d;

			// A null label collapses the label column to zero width so the spin edit takes the
			// whole row. An empty string still gets a star-sized column, which splits the row with
			// the editor.
			if (e.NewValue == null)
			{
				s.labelItem.Text = String.Empty;
				s.labelColumn.Width = new GridLength(0);
			}
			else
			{
				s.labelItem.Text = (string)e.NewValue;
				// A star width shares the row equally with the content column. A later LabelWidth
				// replaces this with a fixed pixel width.
				s.labelColumn.Width = new GridLength(1, GridUnitType.Star);
			}
		}

		/// <summary>
		/// If the LabelWidth is changed, then the Label width is changed.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/>.</param>
		/// <param name="e">The event data.</param>
		private static void LabelWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var s = (SpinButtonControl)d;

			if (e.NewValue != null)
			{
				// This fixed width holds until Label changes again, because LabelChanged
				// overwrites the column width each time.
				s.labelColumn.Width = new GridLength((double)e.NewValue);
			}
		}

		/// <summary>
		/// If the IsFloatValue changed, the ValueType , MinValue , MaxValue is updated.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/>.</param>
		/// <param name="e">The event data.</param>
		private static void IsFloatValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var s = (SpinButtonControl)d;

			if (e.NewValue != null && e.NewValue is bool)
			{
				// Turning IsFloatValue on resets the limits to the full decimal range. MinValue
				// and MaxValue set in XAML therefore need to be applied after IsFloatValue, or the
				// limits are overwritten. Turning it off leaves ValueType and the limits as they
				// were.
				if ((bool)e.NewValue)
				{
					s.ValueType = ValueTypes.Decimal;
					s.MinValue = (double)Decimal.MinValue;
					s.MaxValue = (double)Decimal.MaxValue;
				}

				// The editor's own IsFloatValue follows the flag in both directions, even though
				// ValueType only changes when the flag is true.
				s.spinEdit.IsFloatValue = (bool)e.NewValue;
			}
		}

		/// <summary>
		/// If the Increment changed, the SpinEdit.Increment is updated.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/>.</param>
		/// <param name="e">The event data.</param>
		private static void IncrementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var s = (SpinButtonControl)d;

			// Only a decimal value is forwarded, so the editor keeps its previous increment when
			// the new value is not a decimal.
			if (e.NewValue != null && e.NewValue is decimal)
			{
				s.spinEdit.Increment = (decimal)e.NewValue;
			}
		}

		/// <summary>
		/// If the MinValue changed, the SpinEdit.MinValue is updated.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/>.</param>
		/// <param name="e">The event data.</param>
		private static void MinValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var s = (SpinButtonControl)d;

			// The double limit is held to the decimal range, which the editor's decimal limit
			// cannot leave.
			if (e.NewValue != null && e.NewValue is double)
			{
				s.spinEdit.MinValue = ToDecimalLimit((double)e.NewValue);
			}
		}

		/// <summary>
		/// If the MaxValue changed, the SpinEdit.MaxValue is updated.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/>.</param>
		/// <param name="e">The event data.</param>
		private static void MaxValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var s = (SpinButtonControl)d;

			// As with MinValue, the limit is held to the decimal range.
			if (e.NewValue != null && e.NewValue is double)
			{
				s.spinEdit.MaxValue = ToDecimalLimit((double)e.NewValue);
			}
		}

		/// <summary>
		/// The decimal range as a double rounds outwards and no longer converts to decimal, so the
		/// ends of the range are given as Decimal.MinValue and Decimal.MaxValue.
		/// </summary>
		private static decimal ToDecimalLimit(double limit)
		{
			if (limit <= (double)Decimal.MinValue)
				return Decimal.MinValue;
			if (limit >= (double)Decimal.MaxValue)
				return Decimal.MaxValue;
			return (decimal)limit;
		}

		/// <summary>
		/// Validates the SpinButtonControl input and starts the appropriate validation.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DevExpress.Xpf.Editors.ValidationEventArgs"/> instance containing the event data.</param>
		private void ValidateSpinButtonControl(object sender, ValidationEventArgs e)
		{
			// ValueType selects the check. Every type other than Float, including the Decimal type
			// that the constructor and IsFloatValue set, goes through the decimal path.
			switch (ValueType)
			{
				case ValueTypes.Float:
					ValidateSpinButtonDouble(sender, e);
					break;
				default:
					ValidateSpinButtonDecimal(sender, e);
					break;
			}
		}

		/// <summary>
		/// Validates the SpinButton decimal input.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DevExpress.Xpf.Editors.ValidationEventArgs"/> instance containing the event data.</param>
		private void ValidateSpinButtonDecimal(object sender, ValidationEventArgs e)
		{
			// An empty entry is accepted only when the base control allows null values. The stale
			// error is still cleared so the view model does not keep reporting an earlier
			// out-of-range entry.
			if (IsNullable && e.Value == null)
			{
				RemoveValidationErrorFromViewModel(e);
				return;
			}

			// The value is compared as a double against the inherited limits, so an entry is valid
			// only when it lies inside MinValue and MaxValue inclusive; for example, with limits
			// 0.1 and 100.0, an entry of 100.0 passes and 100.1 is reported.
			double value = (double)(decimal)e.Value;
			if (value < (double)MinValue || value > (double)MaxValue)
			{
				AddValidationErrorToViewModel(e, "Input must be an valid Decimal.");
			}
			else
			{
				RemoveValidationErrorFromViewModel(e);
			}
		}

		/// <summary>
		/// Validates the SpinButton double input.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DevExpress.Xpf.Editors.ValidationEventArgs"/> instance containing the event data.</param>
		private void ValidateSpinButtonDouble(object sender, ValidationEventArgs e)
		{
			var decimalValue = (decimal)e.Value;

			// Compared as doubles: the decimal-range limits that IsFloatValue sets do not convert
			// back to decimal.
			if ((double)decimalValue < MinValue || (double)decimalValue > MaxValue)
			{
				AddValidationErrorToViewModel(e, "Input must be a valid Float.");
			}
			else
			{
				RemoveValidationErrorFromViewModel(e);
			}
		}

		/// <summary>
		/// Refreshes the <see cref="ViewModelBase"/> connection to this control on DataContextChanged
		/// and registers the binding path of the Value as error property.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/>></param>
		private void DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Only an IBaseViewModel data context can receive errors. Any other data context
			// leaves the previous ViewModelDataError reference in place.
			if (((UserControl)sender).DataContext != null && ((UserControl)sender).DataContext is IBaseViewModel)
			{
				ViewModelDataError = (IBaseViewModel)((UserControl)sender).DataContext;

				// The error key is the binding path on the consumer's side, not the name of this
				// control's property. This lets the view model flag its own property, such as
				// TestSpinButton, for ValidatesOnDataErrors.
				var bindingExpression = GetBindingExpression(ValueProperty);
				if (bindingExpression != null && bindingExpression.ParentBinding.Path != null)
				{
					AddErrorProperty("Value", bindingExpression.ParentBinding.Path.Path);
				}
			}
		}

		public override void AddValidationErrorToViewModel(ValidationEventArgs e, string errorMessage)
		{
			base.AddValidationErrorToViewModel(e, errorMessage);

			// After the base bookkeeping, the error is also pushed under the bound path. Without a
			// binding on Value, or with a binding that has no path, only the base class records
			// it.
			var bindingExpression = GetBindingExpression(ValueProperty);
			if (bindingExpression != null && bindingExpression.ParentBinding.Path != null)
			{
				AddErrorToViewModel(bindingExpression.ParentBinding.Path.Path, errorMessage);
			}
		}

		public override void RemoveValidationErrorFromViewModel(ValidationEventArgs e)
		{
			base.RemoveValidationErrorFromViewModel(e);

			// This mirrors AddValidationErrorToViewModel so that an error added under the bound
			// path is removed under the same key.
			var bindingExpression = GetBindingExpression(ValueProperty);
			if (bindingExpression != null && bindingExpression.ParentBinding.Path != null)
			{
				RemoveErrorFromViewModel(bindingExpression.ParentBinding.Path.Path);
			}
		}

		#endregion Event handling

		private void spinEdit_EditValueChanged(object sender, EditValueChangedEventArgs e)
		{
		}
	}
}
