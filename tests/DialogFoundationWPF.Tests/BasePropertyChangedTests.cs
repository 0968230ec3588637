/*
 * Tests the message store and change notification of BasePropertyChanged. Messages are added per
 * property and severity through AddError, UpdateErrorState and DeleteError. The tests then read
 * ErrorCount, WarningCount, InfoCount and the string indexer, which gives a property's message as
 * "ErrorType=...;ErrorContent=..." or an empty string. A small subclass checks that SetValue
 * raises PropertyChanged only when the value changes.
 */
using System.Collections.Generic;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DialogFoundationWPF.PropertyChanged;
using Xunit;

namespace torneTec.SystemDesk.DialogFoundationWPF.Tests
{
    public class BasePropertyChangedTests
    {
        private class Sample : BasePropertyChanged
        {
            private string name;

            public string Name
            {
                get { return name; }
                set { SetValue(ref name, value, () => Name); }
            }
        }

        [Fact]
        public void KeepsOneMessagePerPropertyAndSeverityAndAnswersErrorBeforeWarningBeforeInfo()
        {
            var viewModel = new BasePropertyChanged();

            // Name gets two Critical messages, so the later one, "too long", is expected to
            // replace "old". The count below expects one error, not two.
            viewModel.AddError("Name", "old", Severity.Critical);
            viewModel.AddError("Name", "too long", Severity.Critical);
            viewModel.AddError("Name", "unusual", Severity.Warning);
            viewModel.AddError("Name", "note", Severity.Information);
            viewModel.AddError("Size", "large", Severity.Warning);
            viewModel.AddError("Size", "hint", Severity.Information);
            viewModel.AddError("Note", "hint", Severity.Information);

            // Counts tally properties per severity: errors on Name; warnings on Name and Size;
            // infos on Name, Size and Note. Each indexer read gives the most severe message of its
            // property, so Name shows its error and Size its warning.
            Assert.Equal(1, viewModel.ErrorCount);
            Assert.Equal(2, viewModel.WarningCount);
            Assert.Equal(3, viewModel.InfoCount);
            Assert.Equal("ErrorType=Critical;ErrorContent=too long", viewModel["Name"]);
            Assert.Equal("ErrorType=Warning;ErrorContent=large", viewModel["Size"]);
            Assert.Equal("ErrorType=Information;ErrorContent=hint", viewModel["Note"]);
            // A property with no message reads as an empty string, not null.
            Assert.Equal(string.Empty, viewModel["Other"]);
        }

        [Fact]
        public void AddErrorWithSeverityErrorCountsAsAnError()
        {
            var viewModel = new BasePropertyChanged();

            // Severity.Error is expected to count as an error and to show as Critical.
            viewModel.AddError("Name", "required", Severity.Error);

            Assert.Equal(1, viewModel.ErrorCount);
            Assert.Equal("ErrorType=Critical;ErrorContent=required", viewModel["Name"]);
        }

        [Fact]
        public void EmptyMessageClearsThePropertyAndDeleteErrorWithoutNameClearsAll()
        {
            var viewModel = new BasePropertyChanged();
            viewModel.UpdateErrorState("bad", "Name");
            viewModel.UpdateErrorState("odd", "Name", Severity.Warning);
            viewModel.UpdateErrorState("odd", "Size", Severity.Warning);
            var changed = new List<string>();
            // The handler is subscribed after the setup, so only the notifications of the clearing
            // call are recorded.
            viewModel.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            viewModel.UpdateErrorState(string.Empty, "Name");

            Assert.Equal(string.Empty, viewModel["Name"]);
            Assert.Equal(0, viewModel.ErrorCount);
            Assert.Equal(1, viewModel.WarningCount);
            // Clearing is expected to notify the three counts first, in this order, and then the
            // property itself.
            Assert.Equal(new[] { "ErrorCount", "WarningCount", "InfoCount", "Name" }, changed);

            changed.Clear();
            // A null name is expected to clear the messages of every property, not just one.
            viewModel.DeleteError(null);

            Assert.Equal(string.Empty, viewModel["Size"]);
            Assert.Equal(0, viewModel.WarningCount);
            Assert.Contains("WarningCount", changed);
        }

        [Fact]
        public void SetValueNotifiesOnlyOnAChange()
        {
            var sample = new Sample();
            var changed = new List<string>();
            sample.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            sample.Name = "a";
            // Setting the same value again raises nothing, so three sets give only two entries.
            sample.Name = "a";
            sample.Name = "b";

            Assert.Equal(new[] { "Name", "Name" }, changed);
            Assert.Equal("b", sample.Name);
        }
    }
}
