/*
 * Pulls one tagged value out of a separated text for a one-way WPF binding. ConvertBack always
 * gives null, and any input that is not a non-empty string, or that has no entry starting with the
 * tag, is passed back unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace torneTec.SystemDesk.DialogFoundationWPF.WPFHelper.Converter
{
    public class ErrorContentConverter : IValueConverter
    {
        /// <summary>
        /// Entries are matched against this name plus "=", case-sensitively and by ordinal
        /// comparison.
        /// </summary>
        public string GetValueTag { get; set; }
        public string Separator { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (null == value || false == (value is string))
            {
                return value;
            }

            string strVal = System.Convert.ToString(value, culture);

            if (string.IsNullOrEmpty(strVal))
            {
                return value;
            }

            // Returns the text after "Tag=" from the first separated entry that starts with it. For
            // example, with tag "Msg" and separator ";", "Id=3;Msg=Too long" gives "Too long".
            string findEntry = GetValueTag + "=";

            // Empty pieces, such as those from doubled separators, are dropped, and the first
            // matching entry wins, so later duplicates are ignored.
            foreach (string s in strVal.Split(new string[] { Separator }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (s.StartsWith(findEntry, StringComparison.Ordinal))
                {
                    return s.Substring(findEntry.Length);
                }
            }
            
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
