using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DialogFoundationWPF.DialogBase;
using torneTec.SystemDesk.DialogFoundationWPF.DialogBase.Helper;
using torneTec.SystemDesk.DialogFoundationWPF.PropertyChanged;

namespace torneTec.SystemDesk.DialogFoundationWPF.ViewModelBase
{
  /// <summary>
  /// This interface should be implemented by all ViewModel classes
  /// It is provided to reduce the number of references to the actual implementation and to be able to work with a Mock-up ViewModel during test
  /// </summary>
  public interface IBaseViewModel : ICloneable, IDataErrorInfo
  {
    #region IBasePropertyChanged
    /// <summary>
    /// Indicates whether or not the dialog is open, necessary because sometimes that information is needed and the method or function does not know any Details about the state of the Dialog - for example "RefreshHasChangedItemState"
    /// </summary>
    bool IsDialogOpen
    {
      // Set to true by BeforeOpeningDialog and to false by BeforeClosingDialog.
      get;
      set;
    }

    /// <summary>
    /// Indicates whether or not the dialog has been closed
    /// </summary>
    bool IsDialogClosed
    {
      // Always the opposite of IsDialogOpen after either hook has run.
      get;
      set;
    }

    /// <summary>
    /// Is set to true if the dialog opens and the "real" element can no longer be modified
    /// </summary>
    bool IsReadOnly
    {
      get;
      set;
    }

    /// <summary>
    /// Opens the dialog with the handed over element element
    /// </summary>
    /// <param name="element"> element is the matching object element - for example "version" for version dialog</param>
    /// <param name="dialogManager"> DialogManager is necessary to trigger the attach process</param>
    /// <returns> false if the dialog was closed by clicking the cancel button, true if it was closed by the ok button</returns>
    /// <example>version.ShowDialog(version)," to open the dialog with the element "version"</example>
    Nullable<bool> ShowDialog(object element, IDialogManagerWPF dialogManager);

    /// <summary>
    /// This method is used to open a dialog, it shifts its position so that is not overlapping the handed over parent dialog
    /// </summary>
    /// <param name="objectElement"> element is the matching object element - for example "version" for version dialog</param>
    /// <param name="dialogManager"> DialogManager is necessary to trigger the attach process</param>
    /// <param name="parentViewModel"> viewModel of the parent, is necessary to trigger the showDialog method, which is directly implemented in BaseViewModel</param>
    /// <returns> false if the dialog was closed by cliking the cancel button, true if it was closed by the ok button</returns>    
    Nullable<bool> ShowDialog(object objectElement, IDialogManagerWPF dialogManager, IBaseViewModel parentViewModel);

    /// <summary>
    /// The top-left position of the dialog. A parent view model passed to ShowDialog shifts it
    /// temporarily.
    /// </summary>
    Point DialogPosition { get; set; }

    /// <summary>
    /// Holds the width of the dialog, is used to change its size immediatly 
    /// </summary>
    double DialogWidth { get; set; }

    /// <summary>
    /// Holds the height of the dialog, is used to change its size immediatly 
    /// </summary>
    double DialogHeight { get; set; }

    /// <summary>
    /// Holds the minimum width of the dialog
    /// </summary>
    double DialogMinWidth { get; set; }

    /// <summary>
    /// Holds the minimum height of the dialog
    /// </summary>
    double DialogMinHeight { get; set; }

    /// <summary>
    /// DialogManager object is necessary if the data object should be copied into the dialog - this works for example for versions, but not for flatmaps
    /// </summary>
    IDialogManagerWPF DialogManager { get; set; }

    /// <summary>
    /// Holds the dialog for the ViewModel - for example in "ShowDialog-method
    /// </summary>
    BaseView Dialog { get; set; }

    /// <summary>
    /// Is necessary to open the help, must be set from the parent that inherits from "BaseViewModel"
    /// </summary>
    int MainModuleNumber { get; set; }

    /// <summary>
    /// Is necessary to open the help, must be set from the parent that inherits from "BaseViewModel"
    /// </summary>
    int SubModuleNumber { get; set; }

    /// <summary>
    /// Is necessary to open the help, must be set from the parent that inherits from "BaseViewModel"
    /// </summary>
    int ContextId { get; set; }

    /// <summary>
    /// Indicates whether or not the object element should be cloned or not, default is true
    /// </summary>
    bool HasElementToBeCloned
    {
      // In the base class the default is true.
      get;
      set;
    }

    /// <summary>
    /// Virtual Method for BeforeOpeningDialog, is triggered before the window is opeing. All children of "BaseViewModel" can override this virtual method
    /// For example versions writes the original version into a private member
    /// </summary>
    void BeforeOpeningDialog();

    /// <summary>
    /// Virtual Method for BeforeClosingDialog, is triggered before the window is closed. All children of "BaseViewModel" can override this method
    /// For example versions writes the edited version into owner property, to detect changes
    /// </summary>
    void BeforeClosingDialog();
    /// <summary>
    /// Raised at the start of BeforeOpeningDialog, before IsDialogOpen is set to true.
    /// </summary>
    event EventHandler BeforeOpeningDialogEvent;
    /// <summary>
    /// Raised at the start of BeforeClosingDialog, before the error, warning and info lists are
    /// cleared.
    /// </summary>
    event EventHandler BeforeClosingDialogEvent;

    /// <summary>
    /// Returns the Control which might be used to enable or disable the whole content of the dialog.
    /// </summary>
    Control GetContentControl();
    #endregion

    #region IBasePropertChanged
    /// <summary>
    /// The property name is read from the lambda expression, so renaming a property keeps the
    /// notification in step with it.
    /// </summary>
    void OnPropertyChanged<T>(Expression<Func<T>> propertyExpresion);
    void OnPropertyChanged(string propertyName);
    void OnPropertyChanged(object sender, PropertyChangedEventArgs e);
    void SetValue<T>(ref T refValue, T newValue, Expression<Func<T>> propertyExpresion);
    void SetValue<T>(ref T refValue, T newValue, Action valueChanged);

    /// <summary>
    /// The default severity is Error. Only errors block the OK button, while warnings ask the user
    /// for confirmation.
    /// </summary>
    void UpdateErrorState(string message, string propertyName, Severity errorType = Severity.Error);
    void UpdateErrorState<T>(string message, Expression<Func<T>> propertyExpresion, Severity errorType = Severity.Error);
    /// <summary>
    /// Errors are recorded per property name.
    /// </summary>
    void AddError(string propertyName, string message, Severity errorType = Severity.Error);
    /// <summary>
    /// Removes the error recorded for the given property name.
    /// </summary>
    void DeleteError(string propertyName);
    #endregion
  }
}
