/*
 * Converts doubles to text and back for a WPF binding, writing exact whole powers of two as "2^n"
 * and other values as invariant-culture text. Convert tries FormatAsBinaryExponent first and falls
 * back to plain text when that returns empty. ConvertBack takes a double as it is, computes
 * "base^exponent" text with Math.Pow, or parses plain invariant numbers, and yields 0 for anything
 * it cannot read.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace torneTec.SystemDesk.DialogFoundationWPF.WPFHelper.Converter
{
    public class NumericTextExponentConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double)
            {
                string attemptToFormat = FormatAsBinaryExponent((double)value);
                if (false == string.IsNullOrEmpty(attemptToFormat))
                {
                    return attemptToFormat;
                }  
                else
                {
                    return ((double)value).ToString(NumberFormatInfo.InvariantInfo);
                }
            }
            else
            {
                // Any input that is not a double, null included, is shown as "0".
                return 0.0.ToString(NumberFormatInfo.InvariantInfo);
            }  
        }

        private string FormatAsBinaryExponent(double numericValue)
        {                        
            // Zero gives negative infinity and negative numbers give NaN. Neither is a whole
            // exponent, so both fall back to plain invariant text. For example, 8 gives "2^3".
            double value = Math.Log(numericValue, 2);
            // A fraction fails the rounding test: 6 gives about 2.585. Positive infinity passes
            // Round but is caught by IsInfinity. Powers below one still pass: 0.25 gives -2, shown
            // as "2^-2".
            if (Math.Round(value) == value && !double.IsInfinity(value))
            {
                return "2^" + value.ToString(NumberFormatInfo.InvariantInfo);
            }
            else
            {
                return string.Empty;
            }    
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double)
            {
                return value;
            }

            double result = 0.0;

            // binary exponent
            if (value is string)
            {
                string stringValue = (string)value;
                if (stringValue.Contains("^"))
                {
                    int exponentIndex = stringValue.IndexOf("^");
                    if (exponentIndex < 0)
                    {
                        return 0;
                    }
                    double baseNumber = 2.0;
                    // The text before "^" is the base, so "2^10" gives 1024 and "10^3" gives 1000.
                    // An empty base, as in "^3", does not parse, so the result is 0.
                    if (!double.TryParse(stringValue.Substring(0, exponentIndex), NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo, out baseNumber))
                    {
                        return 0;
                    }

                    double exponent = 0.0;
                    // The exponent is everything after the first "^". So "2^3^2" leaves "3^2",
                    // which does not parse and gives 0.
                    if (!double.TryParse(stringValue.Substring(exponentIndex + 1, stringValue.Length - exponentIndex - 1), NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo, out exponent))
                    {
                        return 0;
                    }

                    return Math.Pow(baseNumber, exponent);
                }

                // Plain numbers are parsed as invariant text, the way Convert writes them, and text
                // that cannot be parsed falls through to 0.
                if (double.TryParse(stringValue, NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo, out result))
                {
                    return result;
                }
            }

            // Input that is neither a double nor a string ends here as 0.0.
            return result;
        }       
    }
}
