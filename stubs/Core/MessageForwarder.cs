// Stand-in for the host application's core library (torneTec.SystemDesk.Core). The host's message
// catalogue is not rebuilt: the text is made from the message's own fields.
namespace torneTec.SystemDesk.Core
{
    public static class MessageForwarder
    {
        public static string GetMessageText(RawMessage message)
        {
            string text = string.Format("{0} {1}.{2}.{3}: {4}", message.ModuleName, message.MainModuleNumber,
                                        message.SubModuleNumber, message.MessageCode, message.GetType().Name);

            if(message.Parameters.Count > 0)
                text += " (" + string.Join(", ", message.Parameters) + ")";

            return text;
        }
    }
}
