using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Editors.Validation;
using DevExpress.Xpf.Editors;
using torneTec.SystemDesk.DialogFoundationWPF.PropertyChanged;
using System.ComponentModel;

namespace torneTec.SystemDesk.DialogFoundationWPF.Controls
{
	/// <summary>
	///   Control for building a CheckBox 
	/// </summary>
	public partial class CheckBoxControl : ValidationDataBaseControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Label property
		/// </summary>
		public static readonly DependencyProperty LabelProperty = DependencyProperty.RegisterAttached("Label", typeof(string), typeof(CheckBoxControl), new PropertyMetadata(new PropertyChangedCallback(LabelChanged)));
		
		/// <summary>
		///   LeftMargin property.
		/// </summary>
		public static readonly DependencyProperty LeftMarginProperty = DependencyProperty.RegisterAttached("LeftMargin", typeof(double), typeof(CheckBoxControl), new PropertyMetadata(new PropertyChangedCallback(LeftMarginChanged)));

		/// <summary>
		/// IsChecked property.
		/// </summary>
		public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.RegisterAttached("IsChecked", typeof(bool?), typeof(CheckBoxControl));

		/// <summary>
		/// IsReadOnly property.
		/// </summary>
		public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.RegisterAttached("IsReadOnly", typeof(bool), typeof(CheckBoxControl), new PropertyMetadata(new PropertyChangedCallback(IsReadOnlyChanged)));

		/// <summary>
		/// Initializes a new instance of the <see cref="CheckBoxControl"/> class.
		/// </summary>
		public CheckBoxControl()
		{
			// The IsNullable value set here makes the check box two-state, so IsChecked starts at
			// false and never begins as null.
			InitializeComponent();
			base.DataContextChanged += DataContextChanged;
			this.SetValue(IsNullableProperty, false);
			this.SetValue(IsReadOnlyProperty, false);
			this.SetValue(CheckBoxControl.IsCheckedProperty, false);
		}

		/// <summary>
		/// Gets or sets the label.
		/// </summary>
		/// <value>
		/// The label.
		/// </value>
		public string Label
		{
			get { return (string)this.GetValue(LabelProperty); }
			set { this.SetValue(LabelProperty, value); }
		}

		/// <summary>
		/// Gets or sets the left margin.
		/// </summary>
		/// <value>
		/// The left margin.
		/// </value>
		public double LeftMargin
		{
			get { return (double)this.GetValue(LeftMarginProperty); }
			set { this.SetValue(LeftMarginProperty, value); }
		}

		/// <summary>
		/// Gets or sets the value IsChecked.
		/// </summary>
		/// <value>
		/// The value IsChecked.
		/// </value>
		public bool? IsChecked
		{
			// The "as" cast gives null when the stored value is not a bool, matching the nullable
			// type of the property.
			get { return this.GetValue(IsCheckedProperty) as bool?; }
			set { this.SetValue(IsCheckedProperty, value); }
		}

		/// <summary>
		/// Gets or sets the value IsReadOnly.
		/// </summary>
		/// <value>
		/// The value IsReadOnly.
		/// </value>
		public bool IsReadOnly
		{
			get { return (bool)this.GetValue(IsReadOnlyProperty); }
			set { this.SetValue(IsReadOnlyProperty, value); }
		}

		/// <summary>
		/// Change the label
		/// </summary>
		private static void LabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			CheckBoxControl tb = (CheckBoxControl)d;

			// A null label clears the content to an empty string, so no stale text stays on the
			// check box.
			if (e.NewValue == null)
			{
				tb.checkBox.Content = string.Empty;
			}
			else
			{
				tb.checkBox.Content = (string)e.NewValue;
			}
		}

		/// <summary>
		/// Change the left margin
		/// </summary> 
		private static void LeftMarginChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			CheckBoxControl tb = (CheckBoxControl)d;

			// LeftMargin is registered as a double, so the value is never null here; the check
			// only guards the unboxing cast.
			if (e.NewValue != null)
			{
				// The indent is set as the pixel width of the empty first column, so 20 moves the
				// check box 20 units to the right.
				tb.labelColumn.Width = new GridLength((double)(e.NewValue));
			}
		}

		/// <summary>
		/// Change the value IsReadOnly
		/// </summary>
		private static void IsReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			CheckBoxControl cb = (CheckBoxControl)d;
			cb.checkBox.IsReadOnly = (bool)e.NewValue;
			// Writing the same value back is a no-op for the dependency property, so this does not
			// recurse.
			cb.IsReadOnly = (bool)e.NewValue;
		}

		/// <summary>
		/// Handles the DataContextChanged event of the sender control.
		/// </summary>		
		private void DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// The view model is picked up only when the new context derives from
			// BasePropertyChanged; other contexts leave ViewModelDataError as it was.
			if (((System.Windows.Controls.UserControl)sender).DataContext != null)
			{
				if(((System.Windows.Controls.UserControl)sender).DataContext is BasePropertyChanged)
				{
					ViewModelDataError = (BasePropertyChanged)((System.Windows.Controls.UserControl)sender).DataContext;

					BindingExpression expression = GetBindingExpression(CheckBoxControl.IsCheckedProperty);
					if (expression != null)
					{
						if (expression.ParentBinding.Path != null)
						{
							// Maps the control property "IsChecked" to the bound view model path,
							// so errors are keyed by the path the view model knows.
							AddErrorProperty("IsChecked", expression.ParentBinding.Path.Path);
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds a error to the view model.
		/// </summary>
		/// <param name="e">The <see cref="DevExpress.Xpf.Editors.ValidationEventArgs"/> instance containing the event data.</param>
		/// <param name="errorMessage">The error message.</param>
		public override void AddValidationErrorToViewModel(ValidationEventArgs e, string errorMessage)
		{
			base.AddValidationErrorToViewModel(e, errorMessage);

			// Errors are stored under the binding path of IsChecked; with no binding or no path,
			// only the base class records the error.
			BindingExpression expression = GetBindingExpression(CheckBoxControl.IsCheckedProperty);
			if (expression != null)
			{
				if (expression.ParentBinding.Path != null)
				{
					AddErrorToViewModel(expression.ParentBinding.Path.Path, errorMessage);
				}
			}
		}

		/// <summary>
		/// Removes a error from view model.
		/// </summary>
		/// <param name="e">The <see cref="DevExpress.Xpf.Editors.ValidationEventArgs"/> instance containing the event data.</param>
		public override void RemoveValidationErrorFromViewModel(ValidationEventArgs e)
		{
			base.RemoveValidationErrorFromViewModel(e);

			// The key must match the one used when adding, or the entry would stay in the view
			// model error list.
			BindingExpression expression = GetBindingExpression(CheckBoxControl.IsCheckedProperty);
			if (expression != null)
			{
				if (expression.ParentBinding.Path != null)
				{
					RemoveErrorFromViewModel(expression.ParentBinding.Path.Path);
				}
			}
		}

		/// <summary>
		/// Called when [validate].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DevExpress.Xpf.Editors.ValidationEventArgs"/> instance containing the event data.</param>
		private void OnValidate(object sender, ValidationEventArgs e)
		{
			Validate(sender, e);
			// HasErrors and ErrorMessage are computed on every read, so these notifications are
			// the only way the UI learns they changed after validation.
			OnPropertyChanged("HasErrors");
			OnPropertyChanged("ErrorMessage");
		}

		#region INotifyPropertyChanged Members

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged = delegate { };

		/// <summary>
		/// Called when [property changed].
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		public void OnPropertyChanged(String propertyName)
		{
			// The event starts with an empty delegate, so it is null only if every handler,
			// including that one, is removed.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		#region Custom HasError and ErrorMessage

		/// <summary>
		/// Gets a value indicating whether this instance has errors.
		/// </summary>
		/// <value>
		/// <see langword="true"/> if this instance has errors; otherwise, <see langword="false"/>.
		/// </value>
		public bool HasErrors
		{
			get
			{
				BindingExpression expression = GetBindingExpression(CheckBoxControl.IsCheckedProperty);
				// True only when IsChecked has a path binding and the data context holds an entry
				// for that path.
				return (expression != null) && (expression.ParentBinding.Path != null) && (this.DataContext is BasePropertyChanged) && ((BasePropertyChanged)this.DataContext).errorList.ContainsKey(expression.ParentBinding.Path.Path);
			}
		}

		/// <summary>
		/// Gets the error message.
		/// </summary>
		/// <value>
		/// The error message.
		/// </value>
		public string ErrorMessage
		{
			get
			{
				BindingExpression expression = GetBindingExpression(CheckBoxControl.IsCheckedProperty);
				// Same lookup as HasErrors; with no matching entry the message is an empty string,
				// never null.
				if ((expression != null) && (expression.ParentBinding.Path != null) && (this.DataContext is BasePropertyChanged) && ((BasePropertyChanged)this.DataContext).errorList.ContainsKey(expression.ParentBinding.Path.Path))
				{
					return ((BasePropertyChanged)this.DataContext).errorList[expression.ParentBinding.Path.Path];
				}
				return string.Empty;
			}
		}
		#endregion
	}
}
