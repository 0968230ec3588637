/*
 * Lets a control answer WPF's IDataErrorInfo queries with the messages its view model holds.
 * AddErrorProperty maps a property name of the control to a property name of the view model. The
 * indexer looks the name up and asks ViewModelDataError about that view model property. Messages
 * can also be written to or removed from the view model, but only when it is a
 * BasePropertyChanged.
 */
namespace torneTec.SystemDesk.DialogFoundationWPF.Controls
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Controls;
    using PropertyChanged;

    public class ErrorDataBaseControl : UserControl, IDataErrorInfo
    {
        private Dictionary<string, string> viewModelBindingPathDict = new Dictionary<string, string>();

        protected IDataErrorInfo ViewModelDataError { get; set; }
        protected Dictionary<string, string> ViewModelBindingPathDict { get { return viewModelBindingPathDict; } }

        #region IDataErrorInfo Members

        public string this[string columnName]
        {
            get
            {
                string propertyName;
                // An empty string, meaning no error, comes back when no view model is set or the
                // name has no mapping.
                if(ViewModelDataError != null && ViewModelBindingPathDict.TryGetValue(columnName, out propertyName))
                    return ViewModelDataError[propertyName];

                return string.Empty;
            }
        }

        public void AddErrorToViewModel(string viewModelPropertyName, string errorMessage)
        {
            if(ViewModelDataError != null && ViewModelDataError is BasePropertyChanged)
                ((BasePropertyChanged)ViewModelDataError).AddError(viewModelPropertyName, errorMessage);
        }

        public void RemoveErrorFromViewModel(string viewModelPropertyName)
        {
            if(ViewModelDataError != null && ViewModelDataError is BasePropertyChanged)
                ((BasePropertyChanged)ViewModelDataError).DeleteError(viewModelPropertyName);
        }

        public void AddErrorProperty(string internalPropertyName, string viewModelPropertyName)
        {
            // A second mapping for the same control property is ignored, so the first one stays in
            // force.
            if(!viewModelBindingPathDict.ContainsKey(internalPropertyName))
                viewModelBindingPathDict.Add(internalPropertyName, viewModelPropertyName);
        }

        public string Error
        {
            get { return string.Empty; }
        }

        #endregion
    }
}
