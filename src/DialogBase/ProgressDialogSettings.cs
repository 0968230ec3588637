/*
 * Holds the options a ProgressDialog is created with: title, cancel flag, determinate or
 * indeterminate bar, range and step, optional parent bounds and a background-worker flag. Both the
 * constructor and all setters are private. Values therefore come only from the static Create and
 * CreateIndeterminate factories and do not change afterwards.
 */
using System.Drawing;

namespace torneTec.SystemDesk.DialogFoundationWPF.DialogBase
{
    public class ProgressDialogSettings
    {
        /// <summary>
        /// Gets the title.
        /// </summary>
        public string Title
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is cancelable.
        /// </summary>
        public bool IsCancelable
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether progress bar is determinate.
        /// </summary>
        public bool IsIndeterminate
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the minimum.
        /// </summary>
        public double Minimum 
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the maximum.
        /// </summary>
        public double Maximum
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets or sets the step.
        /// </summary>
        public double Step 
        {
            get;
            private set;
        }

        /// <summary>
        /// When set, ProgressDialog centres itself on these bounds. For example, parent Left 100,
        /// parent Width 800 and dialog Width 300 give Left = 100 + 400 - 150 = 350.
        /// </summary>
        public Rectangle? ParentWindowBounds
        {
            get;
            private set;
        }

        public bool UseBackgroundWorker
        {
            get;
            private set;
        }

        /// <summary>
        /// Leaves Minimum, Maximum and Step at 0 and UseBackgroundWorker false. Factories that need
        /// other values set them in an object initializer, which the private setters allow inside
        /// the class.
        /// </summary>
        private ProgressDialogSettings(string title, bool isCancelable, bool isIndeterminate, Rectangle? parentWindowBounds = null)
		{
			this.Title = title;
			this.IsCancelable = isCancelable;
			this.IsIndeterminate = isIndeterminate;
            this.ParentWindowBounds = parentWindowBounds;
		}
        
		/// <summary>
		/// Minimum, Maximum and Step stay at 0 whichever bar mode is chosen.
		/// </summary>
		public static ProgressDialogSettings Create(string title, bool isCancelable, bool isIndeterminate, Rectangle? parentWindowBounds = null)
		{
			return new ProgressDialogSettings(title, isCancelable, isIndeterminate, parentWindowBounds);
		}

        /// <summary>
        /// Always determinate; when no range is given, Minimum and Maximum are both 0 and Step is
        /// 1.
        /// </summary>
        public static ProgressDialogSettings Create(string title, double minimum = 0, double maximum = 0, double step = 1,  bool isCancelable = true, Rectangle? parentWindowBounds = null)
        {
            return new ProgressDialogSettings(title, isCancelable, false, parentWindowBounds)
            {
                Minimum = minimum,
                Maximum = maximum,
                Step = step
            };
        }

        /// <summary>
        /// Indeterminate and not cancelable.
        /// </summary>
        public static ProgressDialogSettings CreateIndeterminate(string title, Rectangle? parentWindowBounds = null)
        {
            return new ProgressDialogSettings(title, false, true, parentWindowBounds);
        }

        /// <summary>
        /// Indeterminate and always cancelable, unlike the overload above.
        /// </summary>
        public static ProgressDialogSettings CreateIndeterminate(string title, bool useBackgroundWorker, Rectangle? parentWindowBounds = null)
        {
            return new ProgressDialogSettings(title, true, true, parentWindowBounds)
            {
                UseBackgroundWorker = useBackgroundWorker
            };
        }
    }
    
}
