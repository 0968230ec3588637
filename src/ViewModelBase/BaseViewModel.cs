using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Linq.Expressions;


using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DialogFoundationWPF.DialogBase;
using torneTec.SystemDesk.DialogFoundationWPF.DialogBase.Helper;
using torneTec.SystemDesk.DialogFoundationWPF.PropertyChanged;
using torneTec.SystemDesk.DialogFoundationWPF.WPFHelper;

namespace torneTec.SystemDesk.DialogFoundationWPF.ViewModelBase
{
  /// <summary>
  /// This class should be the base class of all BaseViewModel classes. It provides all basic data required to work with SystemDesk object elements.
  /// </summary>
  /// <typeparam name="TObjectElement"> Class of the object element that this class will represent.</typeparam>
  /// <typeparam name="TDialog"> The dialog class, which is derived of BaseView and is used in the "ShowDialog"-method, for example "DialogVersion"</typeparam>
  public class BaseViewModel<TObjectElement, TDialog> : BasePropertyChanged, IBaseViewModel
    where TDialog: BaseView, new()
  {
    private TObjectElement element;
        
    private IDialogManagerWPF dialogManager;
       
    private bool isReadOnly;
       
    private bool isElementDeleted;
        
    private IBaseViewModel parentViewModel;

    private BaseView dialog;

    private ICommand okCommand;
    private ICommand cancelCommand;
    private ICommand helpCommand;
    private IHelpContext helpContext;

    private bool hasElementToBeCloned = true;

    /// <summary>
    /// Indicates whether or not the object element should be cloned or not, default is true, must be set before opening the dialog and immediatly after "ShowDialog"
    /// </summary>
    public bool HasElementToBeCloned
    {
      get { return hasElementToBeCloned; }
      set
      {
        hasElementToBeCloned = value;
        OnPropertyChanged("HasElementToBeCloned");
      }
    }

    private double minWidth = 550;
    private double minHeight = 350;
    private Size size = new Size(660, 555);
    private Point position = new Point(330, 100);
    private int dialogOffset = 25;
    private MessageBoxService messageBoxService = new MessageBoxService();

    /// <summary>
    /// Constructor of BaseViewModel
    /// </summary>
    public BaseViewModel()
    {
    }

    /// <summary>
    /// Indicates whether or not the dialog is open, necessary because sometimes that information is needed and the method or function does not know any Details about the state of the Dialog - for example "RefreshHasChangedItemState"
    /// </summary>
    public bool IsDialogOpen { get; set; }

    /// <summary>
    /// Indicates whether or not the dialog has been closed
    /// </summary>
    public bool IsDialogClosed { get; set; }

    /// <summary>
    /// Holds the Object element that this ViewModel represents
    /// </summary>
    public TObjectElement Element
    {
      get { return element; }

      set
      {
        element = value;

        OnPropertyChanged("Element");
      }
    }

    /// <summary>
    /// Is set to true if the dialog opens and the "real" element can no longer be modified
    /// </summary>
    public bool IsReadOnly
    {
      get { return isReadOnly; }
      set
      {
        isReadOnly = value;

        OnPropertyChanged("IsReadOnly");
      }
    }

    /// <summary>
    /// Indicates whether or not the element was or is deleted, starts always as "false" and turns to "true" if the Element is added into the Dialog and then deleted in SystemDesk
    /// </summary>
    public bool IsElementDeleted
    {
      get { return isElementDeleted; }
      set
      {
        isElementDeleted = value;

        OnPropertyChanged("IsElementDeleted");
      }
    }

    /// <summary>
    /// Parent ViewModel of the dialog, is used to shift the dialog position, so that it doesn't overlap the parent
    /// </summary>
    public IBaseViewModel ParentViewModel
    {
      get { return parentViewModel; }
      set
      {
        parentViewModel = value;
        OnPropertyChanged("ParentViewModel");
      }
    }

    /// <summary>
    /// Holds the dialog for the ViewModel - for example in "ShowDialog-method
    /// </summary>
    public BaseView Dialog
    {
      get { return dialog; }
      set
      {
        dialog = value;
        OnPropertyChanged("Dialog");
      }
    }

    /// <summary>
    /// Width of the dialog        
    /// </summary>
    public double DialogWidth
    {
      get { return DialogSize.Width; }

      set
      {
        size.Width = value;
        OnPropertyChanged("DialogWidth");
        OnPropertyChanged("DialogSize");
      }
    }

    /// <summary>
    /// DialogManager object is necessary if the data object should be copied into the dialog - this works for example for versions, but not for flatmaps
    /// </summary>
    public IDialogManagerWPF DialogManager
    {
      get
      {
        return dialogManager;
      }

      set
      {
        dialogManager = value;
        OnPropertyChanged("DialogManager");
      }
    }

    /// <summary>
    /// Height of the dialog
    /// </summary>
    public double DialogHeight
    {
      get { return DialogSize.Height; }

      set
      {
        size.Height = value;
        OnPropertyChanged("DialogHeight");
        OnPropertyChanged("DialogSize");
      }
    }

    public Size DialogSize
    {
      get { return size; }
      set
      {
        size = value;
        OnPropertyChanged("DialogSize");
        OnPropertyChanged("DialogHeight");
        OnPropertyChanged("DialogWidth");
      }
    }

    /// <summary>
    /// Minimum width of the dialog, should not be changed, because the dialogs are resizable themselves
    /// </summary>
    public double DialogMinWidth
    {
      get { return minWidth; }
      set
      {
        minWidth = value;
        OnPropertyChanged("DialogMinWidth");
      }
    }

    /// <summary>
    /// Minimum height of the dialog, should not be changed, because the dialogs are resizable themselves
    /// </summary>
    public double DialogMinHeight
    {
      get { return minHeight; }
      set
      {
        minHeight = value;
        OnPropertyChanged("DialogMinHeight");
      }
    }

    public Point DialogPosition
    {
      get { return position; }
      set
      {
        position = value;
        OnPropertyChanged("DialogPosition");
        OnPropertyChanged("DialogLeft");
        OnPropertyChanged("DialogTop");
      }
    }

    public double DialogLeft
    {
      get { return position.X; }
      set
      {
        position.X = value;
        OnPropertyChanged("DialogLeft");
        OnPropertyChanged("DialogPosition");
      }
    }

    public double DialogTop
    {
      get { return position.Y; }
      set
      {
        position.Y = value;
        OnPropertyChanged("DialogTop");
        OnPropertyChanged("DialogPosition");
      }
    }

    private int mainModuleNumber;

    /// <summary>
    /// Is necessary to open the help, must be set from the parent that inherits from "BaseViewModel"
    /// </summary>
    public int MainModuleNumber
    {
      get { return mainModuleNumber; }
      set
      {
        mainModuleNumber = value;
        OnPropertyChanged("MainModuleNumber");
      }
    }

    private int subModuleNumber;

    /// <summary>
    /// Is necessary to open the help, must be set from the parent that inherits from "BaseViewModel"
    /// </summary>
    public int SubModuleNumber
    {
      get { return subModuleNumber; }
      set
      {
        subModuleNumber = value;
        OnPropertyChanged("SubModuleNumber");
      }
    }

    private int contextId;

    /// <summary>
    /// Is necessary to open the help, must be set from the parent that inherits from "BaseViewModel"
    /// </summary>
    public int ContextId
    {
      get { return contextId; }
      set
      {
        contextId = value;
        OnPropertyChanged("ContextId");
      }
    }

    public virtual string DialogTitle
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// Instance of MessageBoxService
    /// </summary>
    protected MessageBoxService MessageBoxService
    {
      get { return this.messageBoxService; }
      set { this.messageBoxService = value; }
    }

    /// <summary>
    /// This event is fired just before the dialog opens.
    /// </summary>
    public event EventHandler BeforeOpeningDialogEvent;

    /// <summary>
    /// This event is fired just before the dialog closes.
    /// </summary>
    public event EventHandler BeforeClosingDialogEvent;

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>Complete memberwise clone of the original instance.</returns>
    public object Clone()
    {
      // The copy is shallow, so it shares the element, the dialog manager and the message box
      // service with this view model. Its OK, Cancel and Help commands are made anew on first use,
      // so that they act on the copy.
      var clone = (BaseViewModel<TObjectElement, TDialog>)this.MemberwiseClone();
      clone.okCommand = clone.cancelCommand = clone.helpCommand = null;
      return clone;
    }

    public ICommand OKButtonClicked
    {
      get
      {
        if (this.okCommand == null)
        { 
          this.okCommand = new RelayCommand((param) => this.OnOkButtonClicked(), (can) => this.CanHitOkButton());
        }

        return okCommand;
      }
    }

    public ICommand CancelButtonClicked
    {
      get
      {
        if (this.cancelCommand == null)
        {
          this.cancelCommand = new RelayCommand((param) => this.OnCancelButtonClicked(), (can) => this.CanHitCancelButton());
        }

        return cancelCommand;
      }
    }

    public ICommand HelpButtonClicked
    {
      get
      {
        if (this.helpCommand == null)
        {
          this.helpCommand = new RelayCommand((param) => this.OnHelpButtonClicked(), (can) => this.CanHitHelpButton());
        }

        return helpCommand;
      }
    }

    /// <summary>
    /// Trigger the Dialog with the elements values, without adding a parent Dialog
    /// </summary>
    /// <param name="objectElement">The SystemDesk element should handed over - for example version</param>
    /// <param name="dialogManager">The DialogManager</param>
    /// <returns>The dialog result</returns>
    /// <example>version.ShowDialog(version)," to open the dialog with the element "version"</example>
    public Nullable<bool> ShowDialog(object objectElement, IDialogManagerWPF dialogManager)
    {
      return this.ShowDialog(objectElement, dialogManager, null);
    }

    /// <summary>
    /// Trigger the Dialog with the elements values, with a parent Dialog 
    /// </summary>
    /// <param name="objectElement">The SystemDesk element should handed over - for example version</param>        
    /// <param name="dialogManager">The DialogManager</param>
    /// <param name="parentViewModel"> ViewModel of the parent dialog, if set the dialog is shifted by an offset so that it doesn't overlap the parent</param>        
    /// <returns>The dialog result</returns>
    public Nullable<bool> ShowDialog(object objectElement, IDialogManagerWPF dialogManager, IBaseViewModel parentViewModel)
    {
      // The cast throws when objectElement is not a TObjectElement. A null element is accepted
      // only when TObjectElement is a reference type.
      this.Element = (TObjectElement)objectElement;

      this.ParentViewModel = parentViewModel;
      
      if (this.ParentViewModel != null)
      {
        // The parent offset is added before the dialog is created and subtracted again after it
        // closes, so nested dialogs cascade by 25 units per level and this view model returns to
        // its own position afterwards.
        this.DialogLeft += this.dialogOffset;
        this.DialogTop += this.dialogOffset;
      }

      // A new dialog window is created for every call because a WPF window cannot be shown again
      // once it has been closed.
      this.dialog = new TDialog();
      
      this.dialog.DataContext = this;

      // With no manager the dialog opens unattached and DialogManager keeps its previous value.
      if (null != dialogManager)
      {
        this.DialogManager = dialogManager;

        this.DialogManager.AttatchToMainForm(this.dialog);
      }
      
      // BeforeOpeningDialog runs even when the element is deleted and the dialog is never shown,
      // so overrides must not assume the window will appear.
      this.BeforeOpeningDialog();

      // Stays false when the dialog is skipped for a deleted element, so callers see the same
      // result as a cancel.
      Nullable<bool> dialogResult = false;

      if (this.IsElementDeleted == false)
      {
        dialogResult = this.dialog.ShowDialog();
      }
      else
      {
        this.MessageBoxService.ShowDialogOpeningDeletedElement();
      }      
      
      // BeforeClosingDialog runs after ShowDialog has returned, when the window is already closed,
      // and it clears the error, warning and info lists.
      this.BeforeClosingDialog();

      // This undoes the offset only while the parent is still set. The parent is cleared so the
      // next call without a parent starts from the unshifted position.
      if (this.ParentViewModel != null)
      {
        this.DialogLeft -= this.dialogOffset;
        this.DialogTop -= this.dialogOffset;

        this.ParentViewModel = null;
      }

      // The DataContext is released so the closed window no longer holds this view model through
      // its bindings.
      this.dialog.DataContext = null;

      this.dialog = null;

      return dialogResult;
    }

    /// <summary>
    /// Virtual Method for BeforeOpeningDialog, is triggered before the window is opeing. All children of "BaseViewModel" can override this virtual method
    /// For example versions writes the original version into a private member
    /// </summary>
    public virtual void BeforeOpeningDialog()
    {
      if (BeforeOpeningDialogEvent != null)
        this.BeforeOpeningDialogEvent(this, System.EventArgs.Empty);

      this.IsDialogOpen = true;
      this.IsDialogClosed = false;
    }

    /// <summary>
    /// Virtual Method for BeforeClosingDialog, is triggered before the window is closed. All children of "BaseViewModel" can override this method
    /// For example versions writes the edited version into owner property, to detect changes
    /// </summary>
    public virtual void BeforeClosingDialog()
    {
      if (BeforeClosingDialogEvent != null)
        BeforeClosingDialogEvent(this, System.EventArgs.Empty);

      this.errorList.Clear();
      this.warningList.Clear();
      this.infoList.Clear();

      this.IsDialogOpen = false;
      this.IsDialogClosed = true;
    }

    /// <summary>
    /// Returns the Control which might be used to enable or disable the whole content of the dialog.
    /// </summary>
    public virtual Control GetContentControl()
    {
      // to be overwritten in derived dialogs
      return null;
    }     

    /// <summary>
    /// Logic which is triggered after the Ok button is clicked.
    /// </summary>
    protected virtual void OnOkButtonClicked()
    {
      if (null != this.Dialog)
      {
        // Raising PropertyChanged with an empty name refreshes every binding, so validation runs
        // again and ErrorCount and WarningCount are current before they are checked.
        this.OnPropertyChanged(string.Empty);

        // Any error keeps the dialog open. Warnings only keep it open when the user declines the
        // confirmation.
        if (this.ErrorCount > 0)
        {
          // The text completes a sentence, for example 1 gives "is 1 invalid property" and 3 gives
          // "are 3 invalid properties".
          string errorText = ErrorCount == 1 ? "is 1 invalid property" : "are " + ErrorCount + " invalid properties";
          this.MessageBoxService.ShowDialogCloseInvalidPropertiesDialog(errorText);
          return;
        }
        else if (this.WarningCount > 0)
        {
          string errorText = WarningCount == 1 ? "is 1 property" : "are " + WarningCount + " properties";
          if (this.MessageBoxService.ShowDialogCloseWarningPropertiesDialog(errorText) == false)
          {
            return;
          }
        }

        // Setting DialogResult on a modal WPF window already closes it and makes ShowDialog return
        // true.
        this.Dialog.DialogResult = true;
        this.Dialog.Close();

      }
    }

    protected virtual bool CanHitOkButton()
    {
      return true;
    }

    /// <summary>
    /// Logic which is triggered after the Cancel button is clicked.
    /// </summary>
    protected virtual void OnCancelButtonClicked()
    {
      if (null != this.Dialog)
      {
        // DialogResult is left unset, so ShowDialog returns false.
        this.Dialog.Close();
      }
    }

    protected virtual bool CanHitCancelButton()
    {
      return true;
    }

    /// <summary>
    /// Logic which is triggered after the Help button is clicked.
    /// </summary>
    protected virtual void OnHelpButtonClicked()
    {
      // A new help context is created on every click, and the help is only shown if the manager
      // returns one.
      this.helpContext = HelpManager.CreateHelpContext(this.MainModuleNumber, this.SubModuleNumber, this.ContextId);
      if (this.helpContext != null)
      {
        this.helpContext.Show();
      }
    }

    protected virtual bool CanHitHelpButton()
    {
      // Help is only offered when all three help ids are non-zero, so every derived dialog must
      // set them for the button to be enabled.
      return (this.MainModuleNumber != 0 && this.SubModuleNumber != 0 && this.ContextId != 0);
    }
  }
}  
