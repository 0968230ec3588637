/*
 * Turns a RawMessage into display text through MessageForwarder and keeps the message's severity
 * alongside it.
 */
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.DialogFoundationWPF.DialogBase.Helper
{
    public class ValidationMessage
    {
        public ValidationMessage(RawMessage rawMessage)
        {
            MessageText = MessageForwarder.GetMessageText(rawMessage);
            MessageType = rawMessage.Severity;
        }

        public string MessageText { get; set; }

        public Severity MessageType { get; set; }
    }
}
