/*
 * Tests small helpers: ValidationMessage built from a core RawMessage, RelayCommand and
 * RelayCommand<T>, AbortableBackgroundWorker's Abort, and the RegexPattern constants UINT, INT and
 * DECIMAL.
 */
using System;
using System.ComponentModel;
using System.Threading;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Messages;
using torneTec.SystemDesk.DialogFoundationWPF.DialogBase;
using torneTec.SystemDesk.DialogFoundationWPF.DialogBase.Helper;
using torneTec.SystemDesk.DialogFoundationWPF.RegularExpression;
using torneTec.SystemDesk.DialogFoundationWPF.WPFHelper;
using Xunit;

namespace torneTec.SystemDesk.DialogFoundationWPF.Tests
{
    public class HelperTests
    {
        [Fact]
        public void ValidationMessageTakesTextAndSeverityFromTheRawMessage()
        {
            var rawMessage = new WarningMessage { ModuleName = "Editor", MessageCode = 7 };
            rawMessage.AddParameter("Name");

            // MessageType is expected to be the raw message's severity, and MessageText the host's
            // formatted text, parameter included.
            var message = new ValidationMessage(rawMessage);

            Assert.Equal(Severity.Warning, message.MessageType);
            Assert.Equal(MessageForwarder.GetMessageText(rawMessage), message.MessageText);
        }

        [Fact]
        public void RelayCommandsHandOnTheParameterAndAskTheirPredicate()
        {
            object received = null;
            var command = new RelayCommand(parameter => received = parameter);
            // The predicate casts its parameter to int, so guarded must only be asked with boxed
            // ints.
            var guarded = new RelayCommand(parameter => { }, parameter => (int)parameter > 0);
            var typed = new RelayCommand<string>(text => received = text, text => text == "go");

            command.Execute(5);
            Assert.Equal(5, received);
            typed.Execute("x");
            Assert.Equal("x", received);

            // A command made without a predicate can always execute, even with a null parameter.
            Assert.True(command.CanExecute(null));
            Assert.False(guarded.CanExecute(0));
            Assert.True(guarded.CanExecute(1));
            Assert.True(typed.CanExecute("go"));
            Assert.False(typed.CanExecute("stop"));

            // Both command types refuse a null action at construction.
            Assert.Throws<ArgumentNullException>(() => new RelayCommand(null));
            Assert.Throws<ArgumentNullException>(() => new RelayCommand<string>(null));
        }

        /// <summary>
        /// Calls the protected OnDoWork on the calling thread, so the work runs and finishes
        /// without RunWorkerAsync or a background thread.
        /// </summary>
        private class InlineWorker : AbortableBackgroundWorker
        {
            public void RunHere()
            {
                OnDoWork(new DoWorkEventArgs(null));
            }
        }

        [Fact]
        public void AbortEndsRunningWorkAsCancelledAndLeavesTheThreadAloneOnceTheWorkIsDone()
        {
            var started = new ManualResetEventSlim();
            var completed = new ManualResetEventSlim();
            RunWorkerCompletedEventArgs result = null;
            var worker = new AbortableBackgroundWorker();
            // This work blocks forever, so only Abort can end it.
            worker.DoWork += (sender, e) =>
            {
                started.Set();
                Thread.Sleep(Timeout.Infinite);
            };
            worker.RunWorkerCompleted += (sender, e) =>
            {
                result = e;
                completed.Set();
            };

            worker.RunWorkerAsync();
            // The test waits up to ten seconds for the work to start, so Abort meets a running
            // thread rather than one not yet begun.
            Assert.True(started.Wait(10000));
            worker.Abort();

            Assert.True(completed.Wait(10000));
            // Aborted work is expected to complete with Cancelled set.
            Assert.True(result.Cancelled);

            var survived = false;
            // Aborting a worker whose work has already finished must leave the current thread
            // alone. On this separate thread, survived becomes true only if execution gets past
            // Abort.
            var thread = new Thread(() =>
            {
                var done = new InlineWorker();
                done.RunHere();
                done.Abort();
                survived = true;
            });
            thread.Start();
            // Join gives false if the thread is still running after ten seconds.
            Assert.True(thread.Join(10000));
            Assert.True(survived);
        }

        [Fact]
        public void RegexPatternsAcceptTheirNumbersOnly()
        {
            // UINT takes no sign, no leading zero except a lone 0, and no fraction.
            foreach(var text in new[] { "0", "42" })
                Assert.Matches(RegexPattern.UINT, text);
            foreach(var text in new[] { "", "042", "-1", "+1", "1.5" })
                Assert.DoesNotMatch(RegexPattern.UINT, text);

            // INT allows an optional sign, but not -0, a leading zero or a fraction.
            foreach(var text in new[] { "0", "-12", "+7" })
                Assert.Matches(RegexPattern.INT, text);
            foreach(var text in new[] { "-0", "01", "1.0", "--1" })
                Assert.DoesNotMatch(RegexPattern.INT, text);

            // DECIMAL allows an optional sign and digits with a fraction that may start at the
            // point, plus an optional exponent. A trailing point or a bare exponent fails.
            foreach(var text in new[] { "7", "1.5", "-.5", "2e10", "+3E-2" })
                Assert.Matches(RegexPattern.DECIMAL, text);
            foreach(var text in new[] { "", "1.", "e5", "1.2.3", "1e" })
                Assert.DoesNotMatch(RegexPattern.DECIMAL, text);
        }
    }
}
