// Stand-in for the host application's core library (torneTec.SystemDesk.Core): shows a submitted
// message in a plain message box and hands back the button pressed.
using System;
using System.Windows.Forms;

namespace torneTec.SystemDesk.Core
{
    public enum DialogResultCode
    {
        Yes,
        No,
        Ok,
        Cancel
    }

    public class SubmittedMessage
    {
        /// <summary>
        /// Null by default. Only tests set it, to answer in place of the message box.
        /// </summary>
        public static Func<RawMessage, DialogResultCode> Answer { get; set; }

        private readonly RawMessage message;

        internal SubmittedMessage(RawMessage message)
        {
            this.message = message;
        }

        public DialogResultCode DialogResult { get; private set; }

        public SubmittedMessage Display()
        {
            DialogResult = Answer != null ? Answer(message) : ShowMessageBox();
            return this;
        }

        private DialogResultCode ShowMessageBox()
        {
            var buttons = message.DialogFormat == DialogFormat.YesNo ? MessageBoxButtons.YesNo : MessageBoxButtons.OKCancel;
            var icon = message.Severity == Severity.Information ? MessageBoxIcon.Information
                     : message.Severity == Severity.Warning ? MessageBoxIcon.Warning
                     : MessageBoxIcon.Error;

            switch(MessageBox.Show(MessageForwarder.GetMessageText(message), message.ModuleName, buttons, icon))
            {
                case System.Windows.Forms.DialogResult.Yes:
                    return DialogResultCode.Yes;
                case System.Windows.Forms.DialogResult.No:
                    return DialogResultCode.No;
                case System.Windows.Forms.DialogResult.OK:
                    return DialogResultCode.Ok;
                default:
                    return DialogResultCode.Cancel;
            }
        }
    }
}
