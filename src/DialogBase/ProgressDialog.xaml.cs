using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace torneTec.SystemDesk.DialogFoundationWPF.DialogBase
{ 
    public partial class ProgressDialog : Window
    {
        /// <summary>
        /// Volatile because these flags are written on one thread and read on others.
        /// </summary>
        private volatile bool isCanceled = false;
        private volatile bool isBusy = false;
        private volatile bool isShown = false;
        private volatile object lockSetProgress;

        private AbortableBackgroundWorker backgroundWorker;

        #region properties

        /// <summary>
        /// Gets the current instance of the progress dialog.
        /// </summary>
        public static ProgressDialog Current
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the settings of the progress dialog.
        /// </summary>
        public ProgressDialogSettings Settings
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is canceled.
        /// </summary>
        public bool IsCanceled
        {
            get { return this.isCanceled; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is busy.
        /// </summary>
        public bool IsBusy
        {
            get { return this.isBusy; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is shown.
        /// </summary>
        public bool IsShown
        {
            get { return this.isShown; }
        }

        /// <summary>
        /// Gets and sets the value of the progress dialog's progress bar.
        /// </summary>
        public double ProgressValue
        {
            get
            {
                // Invoke sends the access to the progress bar's dispatcher thread, so this can be
                // read from any thread; the caller blocks until it returns.
                return this.progressBar.Dispatcher.Invoke(new Func<double>(() => this.progressBar.Value));
            }
            set
            {
                this.progressBar.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => this.progressBar.Value = value));
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has reached maximum.
        /// </summary>
        public bool HasReachedMaximum
        {
            get
            {
                // A determinate bar counts as full only when its value is exactly equal to
                // Maximum.
                return !this.Settings.IsIndeterminate && this.ProgressValue == this.Settings.Maximum;
            }
        }
        #endregion



        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressDialog"/> class.
        /// </summary>
        private ProgressDialog()
        {
            InitializeComponent();
            // The XAML bindings to Settings.* depend on the dialog being its own DataContext.
            this.DataContext = this;
            this.lockSetProgress = new object();
            // isShown is set only after the first render; the waiting loop in OpenDialog depends
            // on it.
            this.ContentRendered += OnContentRendered;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressDialog"/> class.
        /// </summary>
        /// <param name="settings">The settings.</param>
        private ProgressDialog(ProgressDialogSettings settings) : this()
        {
            this.Settings = settings;

            if (settings.ParentWindowBounds != null)
            {
                this.WindowStartupLocation = WindowStartupLocation.Manual;
                this.SetStartupLocation(settings.ParentWindowBounds.Value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressDialog"/> class.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <param name="operation">The operation.</param>
        private ProgressDialog(ProgressDialogSettings settings, Action operation) : this()
        {
            this.Settings = settings;

            if (settings.ParentWindowBounds != null)
            {
                this.WindowStartupLocation = WindowStartupLocation.Manual;
                this.SetStartupLocation(settings.ParentWindowBounds.Value);
            }

            this.backgroundWorker = new AbortableBackgroundWorker();
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.DoWork += (object d, DoWorkEventArgs e) =>
            {
                operation();
            };

            this.backgroundWorker.ProgressChanged += OnBackgroundWorkerProgressChanged;
            
            this.backgroundWorker.RunWorkerCompleted += OnRunBackgroundWorkerCompleted;
            // The work starts before ShowDialog is called, so it may already be running before the
            // window appears.
            this.backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Handles when content has finished rendering
        /// </summary>
        private void OnContentRendered(object sender, EventArgs e)
        {
            this.isShown = true;
        }

        /// <summary>
        /// Close the Dialog window all threads
        /// </summary>
        protected void Close()
        {
            // Close may be called from worker threads, so it is sent to the UI thread when needed.
            if (this.Dispatcher.CheckAccess())
                base.Close();
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => base.Close()));
            }
        }

        /// <summary>
        /// Executed when the form is closing
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // The window refuses to close while an operation is flagged busy, so isBusy must be
            // cleared before Close.
            e.Cancel = this.IsBusy;

            if (e.Cancel == false)
            {
                // Clearing Current allows the next OpenDialog call to create a new dialog.
                Current = null;
                base.OnClosing(e);
            }
        }

        private void OnRunBackgroundWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cleared first so that the OnClosing check lets the window close.
            this.isBusy = false;
            this.Close();
        }

        public void OnBackgroundWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.SetProgressText(e.ProgressPercentage.ToString() + "%");
        }

        private void SetStartupLocation(System.Drawing.Rectangle parentWindowBounds)
        {
            // Centres the dialog on the parent bounds. Example: a parent at Left 100, Width 800
            // and the dialog Width 400 gives Left = 100 + 400 - 200 = 300.
            this.Left = (parentWindowBounds.Left + parentWindowBounds.Width / 2) - (this.Width / 2);
            this.Top = (parentWindowBounds.Top + parentWindowBounds.Height / 2) - (this.Height / 2);
        }

        /// <summary>
        /// Cancel the current operation
        /// </summary>
        private void Cancel()
        {
            this.isBusy = false;
        }

        /// <summary>
        /// Sets the progress text and increments the progress bar.
        /// </summary>
        /// <param name="text">The text.</param>
        private void SetProgressText(string text)
        {
            lock (this.lockSetProgress)
            {
                // After a cancel, further reports only clear the busy flag and leave the text and
                // bar unchanged.
                if (this.isCanceled)
                {
                    this.Cancel();
                    return;
                }

                // avoid infinite looping
                if (this.HasReachedMaximum)
                {
                    return;
                }

                this.IncrementProgressValue();
                this.txtProgress.Dispatcher.Invoke(
                    DispatcherPriority.Background, new Action(() => this.txtProgress.Text = text));
            }
        }

        /// <summary>
        /// Increments the value of the progress bar by 1.
        /// </summary>
        private void IncrementProgressValue()
        {
            if (!this.Settings.IsIndeterminate)
            {
                // Each report moves the bar by exactly 1, whatever Settings.Step is.
                this.ProgressValue += 1;
            }
        }

        private void PerformOperation(object operation, string label = null)
        {
            if (operation == null)
            {
                throw new ArgumentNullException("operation");
            }

            // Set before the work starts so that the window cannot be closed while the operation
            // runs.
            this.isBusy = true;
            
            SetProgressText(label);
            try
            {
                // Only Action and Func<object> are accepted; a Func's return value is discarded.
                if (operation is Action)
                {
                    ((Action)operation)();
                }
                else if (operation is Func<object>)
                {
                    ((Func<object>)operation)();
                }
                else
                {
                    throw new InvalidOperationException(
                        "Operation type is not supoorted");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and on failure alike, so the dialog always closes after the
                // operation.
                isBusy = false;
                Close();
            }
        }

        #region Event Handlers

        /// <summary>
        /// Handles the click event of the Cancel button.
        /// </summary>
        private void OnClickCancel(object sender, RoutedEventArgs e)
        {
            // Set first so that later SetProgressText calls see the cancel.
            isCanceled = true;
            this.btnCancel.IsEnabled = false;

            if (this.backgroundWorker != null && backgroundWorker.WorkerSupportsCancellation)
            {
                backgroundWorker.CancelAsync();
                // CancelAsync only requests a cancel; Abort then stops the worker thread outright.
                backgroundWorker.Abort();
                backgroundWorker.Dispose();
            }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Create a progress dialog of a specified type as the owner
        /// </summary>
        /// <param name="settings">The settings of the new dialog</param>
        public static void OpenDialog(ProgressDialogSettings settings)
        {
            if (Current == null)
            {
                // Deadline for the dialog to appear: 15 seconds from now.
                var limit = DateTime.Now.AddSeconds(15).Ticks;
               
                // this communicates with the WPF form
                var thread = new Thread(() =>
                                            {
                                                Current = new ProgressDialog(settings);

                                                Current.ShowDialog();
                                            });

                thread.SetApartmentState(ApartmentState.STA);
                // A background thread does not keep the process alive on exit.
                thread.IsBackground = true;
                thread.Start();

                // Busy-waits until the dialog thread has created the window and rendered it once,
                // so Current is usable when this method returns.
                while (Current == null || (Current != null && Current.isShown == false))
                {
                    // check if its too long, the probable problem might be about
                    // lack of resources or wrong intializations
                    if (DateTime.Now.Ticks >= limit)
                    {
                        throw new Exception("Cannot find Progress Dialog instance or is not shown");
                    }
                }
                
            }
        }

        public static void OpenDialog(ProgressDialogSettings settings, Action performAction)
        {
            if (Current == null)
            {
                // Runs on the calling thread and blocks in ShowDialog until the worker completes
                // and closes the dialog.
                Current = new ProgressDialog(settings, performAction);
                Current.ShowDialog();
            }
        }

        /// <summary>
        /// Does nothing when no dialog is open.
        /// </summary>
        public static void PerformAction(Action operation, string label = null)
        {
            if (Current != null)
            {
                Current.PerformOperation(operation, label);
            }
        }

        /// <summary>
        /// Report the progress of the operation
        /// </summary>
        /// <param name="text"></param>
        /// <param name="arg"></param>
        public static void ReportProgress(string text, params object[] arg)
        {
            if (Current != null)
            {
                // The text is a composite format string filled from arg, so literal braces in it
                // must be doubled.
                Current.SetProgressText(String.Format(text, arg));
            }
        }

        /// <summary>
        /// Determined if the user has aborted the operation.
        /// </summary>
        public static bool UserAborted
        {
            get
            {
                // Returns false when no dialog is open.
                return Current != null ? Current.IsCanceled : false;
            }
        }
        #endregion
    }
}
