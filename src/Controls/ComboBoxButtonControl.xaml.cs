using System;
using System.Collections;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors.Validation;
using DevExpress.Xpf.Editors;
using torneTec.SystemDesk.DialogFoundationWPF.PropertyChanged;
using System.Windows.Controls;

namespace torneTec.SystemDesk.DialogFoundationWPF.Controls
{
	/// <summary>
	///  Control for building a ComboBox with a button on the right side
	/// </summary>
	public partial class ComboBoxButtonControl : ValidationDataBaseControl
	{
		/// <summary>
		/// Label property
		/// </summary>
		public static readonly DependencyProperty LabelProperty = DependencyProperty.RegisterAttached("Label", typeof(string), typeof(ComboBoxButtonControl), new PropertyMetadata(new PropertyChangedCallback(LabelChanged)));

		/// <summary>
		/// LabelWidth property
		/// </summary>
		public static readonly DependencyProperty LabelWidthProperty = DependencyProperty.RegisterAttached("LabelWidth", typeof(double), typeof(ComboBoxButtonControl), new PropertyMetadata(new PropertyChangedCallback(LabelWidthChanged)));
		
		/// <summary>
		/// ItemSource property
		/// </summary>
		public static readonly DependencyProperty ItemSourceProperty = DependencyProperty.RegisterAttached("ItemSource", typeof(object), typeof(ComboBoxButtonControl), new PropertyMetadata(new PropertyChangedCallback(ItemSourceChanged)));
					
		/// <summary>
		/// SelectedItem property
		/// </summary>
		public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.RegisterAttached("SelectedItem", typeof(object), typeof(ComboBoxButtonControl));
		
		/// <summary>
		/// IsEnabled property
		/// </summary>
		public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(ComboBoxButtonControl), new PropertyMetadata(new PropertyChangedCallback(IsEnabledChanged)));
		
		/// <summary>
		/// IsReadOnly property
		/// </summary>
		public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.RegisterAttached("IsReadOnly", typeof(bool), typeof(ComboBoxButtonControl), new PropertyMetadata(new PropertyChangedCallback(IsReadOnlyChanged)));
		
		/// <summary>
		/// ButtonCommand property
		/// </summary>
		public static readonly DependencyProperty ButtonCommandProperty = DependencyProperty.RegisterAttached("ButtonCommand", typeof(ICommand), typeof(ComboBoxButtonControl), new PropertyMetadata(null, new PropertyChangedCallback(ButtonCommandChanged)));
		
		/// <summary>
		/// ButtonText property
		/// </summary>
		public static readonly DependencyProperty ButtonTextProperty = DependencyProperty.RegisterAttached("ButtonText", typeof(string), typeof(ComboBoxButtonControl), new PropertyMetadata(new PropertyChangedCallback(ButtonTextChanged)));
				
		/// <summary>
		/// IsTextEditable property
		/// </summary>
		public static readonly DependencyProperty IsTextEditableProperty = DependencyProperty.RegisterAttached("IsTextEditable", typeof(bool), typeof(ComboBoxButtonControl), new PropertyMetadata(new PropertyChangedCallback(IsTextEditableChanged)));
		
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
		/// Gets or sets the width of the label.
		/// </summary>
		/// <value>
		/// The width of the label.
		/// </value>
		public double LabelWidth
		{
			get { return (double)this.GetValue(LabelWidthProperty); }
			set { this.SetValue(LabelWidthProperty, value); }
		}

		/// <summary>
		///  Gets or sets the item source.
		/// </summary>
		/// <value>
		/// The item source.
		/// </value>
		public IEnumerable ItemSource
		{
			get { return this.GetValue(ItemSourceProperty) as IEnumerable; }
			set { this.SetValue(ItemSourceProperty, value); }
		}

		/// <summary>
		/// Gets or sets the selected item.
		/// </summary>
		/// <value>
		/// The selected item.
		/// </value>
		public object SelectedItem
		{
			get { return this.GetValue(SelectedItemProperty); }
			set { this.SetValue(SelectedItemProperty, value); }
		}

		/// <summary>
		///  Gets or sets the value IsEnabled.
		/// </summary>
		/// <value>
		///  Value IsEnabled.
		/// </value>
		public bool IsEnabled
		{
			get { return (bool)this.GetValue(IsEnabledProperty); }
			set { this.SetValue(IsEnabledProperty, value); }
		}

		/// <summary>
		///  Get or sets the value IsReadOnly.
		/// </summary>
		/// <value>
		///  Value IsReadOnly.
		/// </value>
		public bool IsReadOnly
		{
			get { return (bool)this.GetValue(IsReadOnlyProperty); }
			set { this.SetValue(IsReadOnlyProperty, value); }
		}

		/// <summary>
		/// Gets or sets the button command.
		/// </summary>
		/// <value>
		/// The button command.
		/// </value>
		public ICommand ButtonCommand
		{
			get { return (ICommand)this.GetValue(ButtonCommandProperty); }
			set { this.SetValue(ButtonCommandProperty, value); }
		}

		/// <summary>
		/// Sets the text on button.
		/// </summary>
		/// <value>
		/// The text on the button
		/// </value>
		public string ButtonText
		{
			get { return (string)GetValue(ButtonTextProperty); }
			set { SetValue(ButtonTextProperty, value); }
		}
		
		/// <summary>
		/// Get or sets the value IsTextEditable.
		/// </summary>
		/// <value>
		/// The value IsTextEditable.
		/// </value>
		public bool IsTextEditable
		{
			get { return (bool)GetValue(IsTextEditableProperty); }
			set { SetValue(IsTextEditableProperty, value); }
		}

		/// <summary>
		/// SelectionChanged event.
		/// </summary>
		public event FocusedRowChangedEventHandler SelectionChanged;

		/// <summary>
		/// Initializes a new instance of the <see cref="ComboBoxButtonControl"/> class.
		/// </summary>
		public ComboBoxButtonControl()
		{
			InitializeComponent();
			base.DataContextChanged += DataContextChanged;
			// IsEnabled starts true so the inner controls stay usable; without it the property
			// would read as false.
			this.SetValue(IsEnabledProperty, true);
		}

		/// <summary>
		/// Change the item source.
		/// </summary>
		private static void ItemSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ComboBoxButtonControl tb = (ComboBoxButtonControl)d;
			// An enum value as source lists the names of all members of its type, not only the
			// given value.
			if(e.NewValue is Enum)
			{
				tb.cmbBox.ItemsSource = Enum.GetNames(e.NewValue.GetType());
			}
			else
			{
				// Values that are neither enums nor IEnumerable give null here, which empties the
				// list.
				tb.cmbBox.ItemsSource = e.NewValue as IEnumerable;
			}
		}

		/// <summary>
		/// Change the label.
		/// </summary>
		private static void LabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ComboBoxButtonControl tb = (ComboBoxButtonControl)d;

			// A null label collapses the label column to zero width; any text gives it a star
			// share of the row.
			if(e.NewValue == null)
			{
				tb.labelItem.Text = string.Empty;
				tb.labelColumn.Width = new GridLength(0);
			}
			else
			{
				tb.labelItem.Text = (string)e.NewValue;
				// This overwrites any width set earlier by LabelWidth, so setting Label after
				// LabelWidth discards the fixed width.
				tb.labelColumn.Width = new GridLength(1, GridUnitType.Star);
			}
		}

		/// <summary>
		/// Change the LabelWidth.
		/// </summary>
		private static void LabelWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ComboBoxButtonControl tb = (ComboBoxButtonControl)d;
			if (e.NewValue != null)
			{
				// A fixed pixel width replaces the star or zero width that LabelChanged set, so
				// the later of the two settings wins.
				tb.labelColumn.Width = new GridLength((double)(e.NewValue));
			}
		}

		/// <summary>
		/// Change the value IsEnabled.
		/// </summary>
		private static void IsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ComboBoxButtonControl cmbbutton = (ComboBoxButtonControl)d;
			bool value = (bool)e.NewValue;
			cmbbutton.cmbBox.IsEnabled = value;
			// The label, list and button are all switched together, so the whole row reads as
			// disabled.
			cmbbutton.labelItem.IsEnabled = value;
			cmbbutton.buttonRight.IsEnabled = value;
		}

		/// <summary>
		/// Change the value IsReadOnly.
		/// </summary>
		private static void IsReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ComboBoxButtonControl cmbbutton = (ComboBoxButtonControl)d;
			bool value = (bool)e.NewValue;
			// Read-only disables only the button; the list stays enabled. A later IsEnabled change
			// can enable the button again.
			cmbbutton.buttonRight.IsEnabled = !value;
		}

		/// <summary>
		/// Change the ButtonCommand.
		/// </summary>
		private static void ButtonCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// A null command clears the button's command; a non-command value is ignored.
			if (e.NewValue == null || e.NewValue is ICommand)
			{
				ComboBoxButtonControl cmbbutton = (ComboBoxButtonControl)d;
				cmbbutton.buttonRight.Command = e.NewValue as ICommand;
			}
		}

		/// <summary>
		/// Change the ButtonText.
		/// </summary>
		private static void ButtonTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ComboBoxButtonControl cmbButton = (ComboBoxButtonControl)d;
			cmbButton.buttonRight.Content = (string)e.NewValue;
		}

		/// <summary>
		/// Change the SelectionedItem.
		/// </summary>
		private void cmbBox_SelectedIndexChanged(object sender, RoutedEventArgs e)
		{
			if (SelectionChanged != null)
			{
				// The current item is passed as both old and new value, since the earlier
				// selection is not kept.
				SelectionChanged(this, new FocusedRowChangedEventArgs(cmbBox.SelectedItem, cmbBox.SelectedItem));
			}
		}

		/// <summary>
		/// Change the value IsTextEditable.
		/// </summary>
		private static void IsTextEditableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ComboBoxButtonControl tb = (ComboBoxButtonControl)d;
			bool value = (bool)e.NewValue;
			tb.cmbBox.IsTextEditable = value;
			// Popup on typing and incremental filtering follow IsTextEditable, so a non-editable
			// list neither filters nor opens on input.
			tb.cmbBox.ImmediatePopup = value;
			tb.cmbBox.IncrementalFiltering = value;
		}

		/// <summary>
		/// Handles the DataContextChanged event of the sender control.
		/// </summary>		
		private void DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (((System.Windows.Controls.UserControl)sender).DataContext != null)
			{
				if (((System.Windows.Controls.UserControl)sender).DataContext is BasePropertyChanged)
				{
					// Only a BasePropertyChanged context is kept as the error target; other
					// contexts leave the previous one in place.
					ViewModelDataError = (BasePropertyChanged)((System.Windows.Controls.UserControl)sender).DataContext;

					BindingExpression expression = GetBindingExpression(ComboBoxButtonControl.SelectedItemProperty);
					if (expression != null)
					{
						if (expression.ParentBinding.Path != null)
						{
							// Maps "SelectedItem" to the bound view model path, so validation
							// errors are keyed by that path.
							AddErrorProperty("SelectedItem", expression.ParentBinding.Path.Path);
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

			// Without a path binding on SelectedItem, only the base class handles the error.
			BindingExpression expression = GetBindingExpression(ComboBoxButtonControl.SelectedItemProperty);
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

			BindingExpression expression = GetBindingExpression(ComboBoxButtonControl.SelectedItemProperty);
			if (expression != null)
			{
				if (expression.ParentBinding.Path != null)
				{
					// Must use the same path key as AddValidationErrorToViewModel so the entry can
					// be found and removed.
					RemoveErrorFromViewModel(expression.ParentBinding.Path.Path);
				}
			}
		}

		/// <summary>
		/// Handles the EditValueChanged event of the cmbBox control, changes the text within the combobox.
		/// </summary>
		/// <remarks>
		/// The EditValueChanged event is fired every time the contents of a combobox's lookup editor is changed. In the case of text editable comboboxes it is required to update the text since it is not done by the control automatically.
		/// </remarks>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">Event args for the EditValueChanged event.</param>
		private void cmbBox_EditValueChanged(object sender, EditValueChangedEventArgs e)
		{
			if (e.NewValue != null)
			{
				// The text is taken from ToString, so items show whatever their ToString returns.
				cmbBox.Text = e.NewValue.ToString();
			}
			else
			{
				cmbBox.Text = null;
			}

		}
	}
}
