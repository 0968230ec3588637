// Stand-in for the DevExpress WPF editors: the namespace mapping, events and enums the controls use.
using System;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// Only None and RegEx are defined here. The DevExpress MaskType also has other kinds, such as
    /// Numeric and DateTime.
    /// </summary>
    public enum MaskType
    {
        None,
        RegEx
    }

    public enum InvalidValueBehavior
    {
        AllowLeaveEditor
    }

    public enum GlyphKind
    {
        Search,
        Cancel
    }

    public class ValidationEventArgs : EventArgs
    {
        public ValidationEventArgs(object value)
        {
            Value = value;
            IsValid = true;
        }

        public object Value { get; }

        public bool IsValid { get; set; }

        public object ErrorContent { get; set; }
    }

    public class EditValueChangedEventArgs : EventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }

        public object NewValue { get; }
    }

    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);
}

namespace DevExpress.Xpf.Editors.Validation
{
    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}

namespace DevExpress.Xpf.Grid
{
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(object oldRow, object newRow)
        {
            OldRow = oldRow;
            NewRow = newRow;
        }

        public object OldRow { get; }

        public object NewRow { get; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
}
