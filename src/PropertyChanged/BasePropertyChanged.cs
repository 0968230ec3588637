/*
 * Base for view models that raise PropertyChanged and report per-property messages through
 * IDataErrorInfo. Messages are kept in three dictionaries keyed by property name, one each for
 * errors, warnings and information, and each stored text starts with an ErrorType marker.
 * AddError, UpdateErrorState and DeleteError change those dictionaries and raise changes of the
 * matching counts so bindings refresh. The indexer reads messages back, with errors taking
 * precedence over warnings and warnings over information. The SetValue helpers store a new value
 * only when it differs, then raise a change.
 */
namespace torneTec.SystemDesk.DialogFoundationWPF.PropertyChanged
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq.Expressions;
    using System.Reflection;
    using Core;

    public class BasePropertyChanged : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Values look like 'ErrorType=Critical;ErrorContent=Too long'; one property can have
        /// entries in several of the lists at once.
        /// </summary>
        protected internal readonly Dictionary<string, string> errorList = new Dictionary<string, string>();
        protected internal readonly Dictionary<string, string> warningList = new Dictionary<string, string>();
        protected internal readonly Dictionary<string, string> infoList = new Dictionary<string, string>();

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Starts with an empty handler, so the event always has at least one subscriber.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (sender, e) => { };

        #endregion

        public int ErrorCount
        {
            get { return errorList.Count; }
        }

        public int WarningCount
        {
            get { return warningList.Count; }
        }

        public int InfoCount
        {
            get { return infoList.Count; }
        }

        public void OnPropertyChanged<T>(Expression<Func<T>> propertyExpresion)
        {
            // The lambda body must be a member access such as () => Name; any other body makes
            // this cast throw InvalidCastException.
            var memberExpression = (MemberExpression)propertyExpresion.Body;

            OnPropertyChanged(memberExpression.Member.Name);
        }

        public void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;

            if(handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Has the shape of a PropertyChangedEventHandler, so it can be subscribed to another
        /// object's PropertyChanged. That object's change drops all messages for the same property
        /// name here and raises the name as a change of this object.
        /// </summary>
        public void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DeleteError(e.PropertyName);
            OnPropertyChanged(e.PropertyName);
        }

        public void SetValue<T>(ref T refValue, T newValue, Expression<Func<T>> propertyExpresion)
        {
            // object.Equals treats two nulls as equal and otherwise calls Equals on refValue, so
            // storing the same value again raises nothing.
            if(!object.Equals(refValue, newValue))
            {
                refValue = newValue;
                OnPropertyChanged(propertyExpresion);
            }
        }

        /// <summary>
        /// Same comparison; on a change the caller's action runs in place of a property
        /// notification.
        /// </summary>
        public void SetValue<T>(ref T refValue, T newValue, Action valueChanged)
        {
            if(!object.Equals(refValue, newValue))
            {
                refValue = newValue;
                valueChanged();
            }
        }

        /// <summary>
        /// Conditional DEBUG: calls to this method are left out of builds without the DEBUG symbol.
        /// </summary>
        [Conditional("DEBUG")]
        internal void VerifyPropertyExpression<T>(Expression<Func<T>> propertyExpresion, MemberExpression property)
        {
            if(property.Member.GetType().IsAssignableFrom(typeof(PropertyInfo)))
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Invalid Property Expression {0}",
                                                          propertyExpresion));
        }

        #region IDataErrorInfo Members

        /// <summary>
        /// No object-level message is kept; all messages are per property through the indexer.
        /// </summary>
        public string Error
        {
            get { return string.Empty; }
        }

        public string this[string columnName]
        {
            get
            {
                // An error wins over a warning and a warning over information: with an error and a
                // warning stored for one property, only the error text is returned. Empty means no
                // message.
                string message;
                if(errorList.TryGetValue(columnName, out message))
                    return message;

                if(warningList.TryGetValue(columnName, out message))
                    return message;

                if(infoList.TryGetValue(columnName, out message))
                    return message;

                return string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// A null or empty message removes all of the property's messages, of all three severities,
        /// whatever errorType says, instead of adding one.
        /// </summary>
        public virtual void UpdateErrorState(string message, string propertyName, Severity errorType = Severity.Critical)
        {
            if(string.IsNullOrEmpty(message))
            {
                DeleteError(propertyName);
                return;
            }

            AddError(propertyName, message, errorType);
        }

        public virtual void UpdateErrorState<T>(string message, Expression<Func<T>> propertyExpresion,
                                                Severity errorType = Severity.Critical)
        {
            // Same as the string overload, with the name taken from the member in the lambda; the
            // same cast rule as in OnPropertyChanged applies.
            var memberExpression = (MemberExpression)propertyExpresion.Body;

            if(string.IsNullOrEmpty(message))
            {
                DeleteError(memberExpression.Member.Name);
                return;
            }

            AddError(memberExpression.Member.Name, message, errorType);
        }

        public virtual void AddError(string propertyName, string message, Severity errorType = Severity.Critical)
        {
            // Unlike UpdateErrorState, an empty message is ignored here and leaves any existing
            // message in place.
            if(string.IsNullOrEmpty(message))
                return;

            string errorTypeMarker;
            switch(errorType)
            {
                // Error and Critical share the error list and both store the Critical marker. A
                // second message for a property replaces the first in that list, while messages in
                // the other lists stay.
                case Severity.Error:
                case Severity.Critical:
                    errorTypeMarker = "ErrorType=Critical;ErrorContent=" + message;
                    if(!errorList.ContainsKey(propertyName))
                        errorList.Add(propertyName, errorTypeMarker);
                    else
                        errorList[propertyName] = errorTypeMarker;

                    // Only the count's change is raised here, not a change of propertyName itself.
                    OnPropertyChanged("ErrorCount");
                    break;

                case Severity.Warning:
                    errorTypeMarker = "ErrorType=Warning;ErrorContent=" + message;
                    if(!warningList.ContainsKey(propertyName))
                        warningList.Add(propertyName, errorTypeMarker);
                    else
                        warningList[propertyName] = errorTypeMarker;

                    OnPropertyChanged("WarningCount");
                    break;

                case Severity.Information:
                    errorTypeMarker = "ErrorType=Information;ErrorContent=" + message;
                    if(!infoList.ContainsKey(propertyName))
                        infoList.Add(propertyName, errorTypeMarker);
                    else
                        infoList[propertyName] = errorTypeMarker;

                    OnPropertyChanged("InfoCount");
                    break;

                default:
                    // Any other Severity value throws.
                    throw new ArgumentOutOfRangeException("errorType");
            }
        }

        /// <summary>
        /// Null clears every property in all three lists. The counts are raised as changed, and so is
        /// the property, or every property for null, so that bound error displays ask again.
        /// </summary>
        public virtual void DeleteError(string propertyName = null)
        {
            if(propertyName != null)
            {
                errorList.Remove(propertyName);
                warningList.Remove(propertyName);
                infoList.Remove(propertyName);
            }
            else
            {
                errorList.Clear();
                warningList.Clear();
                infoList.Clear();
            }

            // The counts are raised even when nothing was removed.
            OnPropertyChanged("ErrorCount");
            OnPropertyChanged("WarningCount");
            OnPropertyChanged("InfoCount");
            OnPropertyChanged(propertyName);
        }
    }
}
