using System.Collections.Generic;

using System.Windows;
using System.Windows.Forms;

using torneTec.SystemDesk.DialogFoundationWPF.DialogBase.Helper;

namespace torneTec.SystemDesk.DialogFoundationWPF.ViewModelBase
{
  /// <summary>
  /// This interface should be implemented by all DialogManager classes which are used as parameter in a dialog opening method
  /// It is provided to reduce the number of references to the actual implementation and to be able to work a Mock-up DialogManager during test
  /// </summary>
  public interface IDialogManagerWPF
  {
    /// <summary>
    /// Shows the dialog. Is neccessary for the "IDialogManager"-interface
    /// </summary>
    /// <param name="data"> object element, for example version</param>        
    /// <param name="parentViewModel"> holds the parent viewModel, for example for attaching, can be null</param>        
    /// <returns> DialogResult of the dialog</returns>
    DialogResult ShowDialog(object data, IBaseViewModel parentViewModel);

    /// <summary>
    /// This method returns the ViewModel for the handed over BaseElement - for example version 
    /// </summary>
    /// <param name="baseElement"> element should by used as BaseElement, for example for versions the "version model"</param>    
    /// <returns> the corresponding ViewModel, for example for versions the "VersionViewModel" </returns>
    IBaseViewModel GetViewModelForBaseElement(object baseElement);

    /// <summary>
    /// This method is not triggered by ShowDialog, but directly by the ViewModel, to attatch its dialog instance to the Modman-window
    /// </summary>
    /// <param name="dialog"> this is the dialog instance (version.Dialog)</param>
    void AttatchToMainForm(Window dialog);

    /// <summary>
    /// Reports whether a dialog is already open for the given data object.
    /// </summary>
    bool ExistsDialog(object data);

    /// <summary>
    /// Makes a clone of the element, when the dialog is openin so that it can be closed with cancel without changes. Also needed for copy / paste
    /// </summary>
    /// <param name="element">element should by used</param>   
    /// <returns>clone</returns>
    object GetOriginalForPrefetch(object element);

    /// <summary>
    /// Returns the elements to be used inside the dialog in place of the given ones.
    /// </summary>
    IEnumerable<object> CopyElementsToDialog(IEnumerable<object> elements);

    /// <summary>
    /// Validation messages for the element. An empty list means there is nothing to report.
    /// </summary>
    IList<ValidationMessage> Validate(object element);
  }
}
