using System.ComponentModel;
using System.Threading;
using System.Windows.Threading;

namespace torneTec.SystemDesk.DialogFoundationWPF.DialogBase
{
    /// <summary>
    /// BackgroundWorker that remembers the thread running DoWork so that it can be aborted hard.
    /// </summary>
    public class AbortableBackgroundWorker : BackgroundWorker
    {
        private Thread workerThread;

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Captured on entry so that Abort can target the thread that is running the work.
            workerThread = Thread.CurrentThread;

            try
            {
                base.OnDoWork(e);
            }
            catch (ThreadAbortException)
            {
                e.Cancel = true; //We must set Cancel property to true!
                Thread.ResetAbort(); //Prevents ThreadAbortException propagation
            }
            finally
            {
                // Once the work is over the thread goes back to the pool, so Abort must no longer
                // reach it.
                workerThread = null;
            }
        }

        public void Abort()
        {
            if (workerThread != null)
            {
                // The abort surfaces in OnDoWork as a ThreadAbortException, where it is turned
                // into a cancel.
                workerThread.Abort();
                workerThread = null;
            }
        }
    }
}
