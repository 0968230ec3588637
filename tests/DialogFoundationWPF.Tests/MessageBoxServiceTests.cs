/*
 * Tests MessageBoxService's three questions without showing a box. The constructor sets
 * SubmittedMessage.Answer, so each submitted message is stored in shown and answered with the
 * answer field. Dispose clears that hook again. Each test checks the severity, code and buttons of
 * the message built, then the boolean that each answer maps to.
 */
using System;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DialogFoundationWPF.DialogBase.Helper;
using Xunit;

namespace torneTec.SystemDesk.DialogFoundationWPF.Tests
{
    public class MessageBoxServiceTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of this class, and disposes it, for each test, so the hook
        /// and fields start fresh every time.
        /// </summary>
        private readonly MessageBoxService service = new MessageBoxService();
        private DialogResultCode answer;
        private RawMessage shown;

        public MessageBoxServiceTests()
        {
            SubmittedMessage.Answer = message =>
            {
                shown = message;
                return answer;
            };
        }

        /// <summary>
        /// Answer is static, so leaving it set would silently answer messages for any code that
        /// runs later.
        /// </summary>
        public void Dispose()
        {
            SubmittedMessage.Answer = null;
        }

        [Fact]
        public void CloseInvalidPropertiesAsksYesNoAndClosesOnYes()
        {
            answer = DialogResultCode.Yes;
            Assert.True(service.ShowDialogCloseInvalidPropertiesDialog("is 1 invalid property"));

            Assert.Equal(Severity.Error, shown.Severity);
            Assert.Equal(1000, shown.MessageCode);
            Assert.Equal(DialogFormat.YesNo, shown.DialogFormat);
            // The caller's text is expected in the formatted message, which lists the message's
            // parameters.
            Assert.Contains("is 1 invalid property", MessageForwarder.GetMessageText(shown));

            answer = DialogResultCode.No;
            Assert.False(service.ShowDialogCloseInvalidPropertiesDialog("is 1 invalid property"));
        }

        [Fact]
        public void CloseWarningPropertiesAsksOkCancelAndClosesOnOk()
        {
            answer = DialogResultCode.Ok;
            Assert.True(service.ShowDialogCloseWarningPropertiesDialog("are 2 properties"));

            Assert.Equal(Severity.Warning, shown.Severity);
            Assert.Equal(1001, shown.MessageCode);
            Assert.Equal(DialogFormat.OkCancel, shown.DialogFormat);

            answer = DialogResultCode.Cancel;
            Assert.False(service.ShowDialogCloseWarningPropertiesDialog("are 2 properties"));
        }

        [Fact]
        public void OpeningDeletedElementAsksYesNoAndAnswersTrueOnNo()
        {
            answer = DialogResultCode.No;
            // Here No gives true and Yes gives false, the reverse of the other yes/no question.
            Assert.True(service.ShowDialogOpeningDeletedElement());

            Assert.Equal(1002, shown.MessageCode);
            Assert.Equal(DialogFormat.YesNo, shown.DialogFormat);

            answer = DialogResultCode.Yes;
            Assert.False(service.ShowDialogOpeningDeletedElement());
        }
    }
}
