/*
 * Shows three dialogs and turns each answer into a bool. Each method builds a message object and
 * shows it through Submit and Display. It returns true only for one answer code: Yes for invalid
 * properties, Ok for warnings and No for the third message.
 */
namespace torneTec.SystemDesk.DialogFoundationWPF.DialogBase.Helper
{
    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.DialogFoundationWPF.Messages;

    public class MessageBoxService
    {
        public bool ShowDialogCloseInvalidPropertiesDialog(string errorProperties)
        {
            var rawMessage = new DialogCloseInvalidProperties(errorProperties);

            var result = rawMessage.Submit().Display();
            if(result.DialogResult == DialogResultCode.Yes)
                return true;

            return false;
        }

        public bool ShowDialogCloseWarningPropertiesDialog(string warningProperties)
        {
            var rawMessage = new DialogCloseWarningProperties(warningProperties);

            var result = rawMessage.Submit().Display();
            // Ok means the user still wants to close despite the warnings.
            if(result.DialogResult == DialogResultCode.Ok)
                return true;

            return false;
        }

        public bool ShowDialogOpeningDeletedElement()
        {
            var rawMessage = new DialogOpeningDeletedElement();

            var result = rawMessage.Submit().Display();
            // Here No, not Yes, is the answer that yields true; any other answer gives false.
            if(result.DialogResult == DialogResultCode.No)
                return true;

            return false;
        }
    }
}
