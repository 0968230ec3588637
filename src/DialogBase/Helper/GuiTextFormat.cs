namespace torneTec.SystemDesk.DialogFoundationWPF.DialogBase.Helper
{
    using System;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Text formatting.
    /// </summary>
    public static class GuiTextFormat
    {
        /// <summary>
        /// Splits String at upper case.
        /// corresponding entries of Enumeration Acronyms will be converted in upper case
        /// All other characters will remain.
        /// </summary>
        /// <example>
        /// "DisplayComponentNameThatIsTooLong" -> "Display Component Name That Is Too Long"
        /// "DisplayHTMLWithAcronyms" -> "Display HTML With Acronyms"
        /// </example>
        /// <param name="displayText">String to convert</param>
        /// <returns>converted string</returns>
        public static string TitleCaps(string displayText)
        {
            if(!String.IsNullOrEmpty(displayText))
            {
                // Inserts a space before each capital followed by a lower case letter and before
                // each capital after a lower case letter, so a run of capitals stays one word:
                // "DisplayHTMLWith" gives "Display HTML With".
                string splittedText = Regex.Replace(displayText, "([A-Z][a-z]|(?<=[a-z])[A-Z])", " $1", RegexOptions.Compiled).Trim();

                string[] words = splittedText.Split(' ');

                for(int i = 0; i < words.Length; ++i)
                {
                    // A word is upper-cased only when it matches an Acronyms name exactly,
                    // including case.
                    foreach(string s in Enum.GetNames(typeof(Acronyms)))
                    {
                        if(words[i] == s)
                            words[i] = words[i].ToUpper();
                    }
                }

                return String.Join(" ", words);
            }
            else
                return displayText;
        }

        /// <summary>
        /// Splits String at upper case.
        /// All words after the first one will be converted in lower case,
        /// corresponding entries of Enumeration Acronyms will be converted in upper case
        /// All other characters will remain.
        /// </summary>
        /// <example>
        /// "DisplayComponentNameThatIsTooLong" -> "Display component name that is too long"
        /// </example>
        /// <param name="displayText">String to convert</param>
        /// <returns>converted string</returns>
        public static string SentenceCaps(string displayText)
        {
            if(!String.IsNullOrEmpty(displayText))
            {
                string splittedText = TitleCaps(displayText);

                string[] words = splittedText.Split(' ');

                // Starts at 1 so the first word keeps its capital.
                for(int i = 1; i < words.Length; ++i)
                {
                    bool checkLowerCase = true;
                    // check whether this word is acronym or not
                    foreach(string s in Enum.GetNames(typeof(Acronyms)))
                    {
                        // TitleCaps has already upper-cased acronyms, so the match is against the
                        // upper-case name here.
                        if(words[i] == s.ToUpper())
                            checkLowerCase = false;
                    }
                    // if not acronym convert to lower case
                    if(checkLowerCase)
                        words[i] = words[i].ToLower();
                }

                return String.Join(" ", words);
            }
            else
                return displayText;
        }
    }
}
