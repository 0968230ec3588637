// Stand-in for the DevExpress WPF editors: a text edit whose EditValue is the decimal typed, stepped
// by the Up and Down keys.
using System;
using System.Globalization;
using System.Windows.Input;

namespace DevExpress.Xpf.Editors
{
    public class SpinEdit : TextEditBase
    {
        public decimal Increment { get; set; } = 1m;

        public decimal MinValue { get; set; } = decimal.MinValue;

        public decimal MaxValue { get; set; } = decimal.MaxValue;

        public bool IsFloatValue { get; set; }

        protected override object ParseText(string text)
        {
            decimal value;
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out value) ? (object)value : null;
        }

        protected override string FormatValue(object value)
        {
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if(!IsReadOnly && (e.Key == Key.Up || e.Key == Key.Down))
            {
                decimal value = EditValue is decimal ? (decimal)EditValue : 0m;
                value += e.Key == Key.Up ? Increment : -Increment;
                EditValue = Math.Min(MaxValue, Math.Max(MinValue, value));
                e.Handled = true;
                return;
            }

            base.OnPreviewKeyDown(e);
        }
    }
}
