// Stand-in for the host application's core library (torneTec.SystemDesk.Core.Messages).
namespace torneTec.SystemDesk.Core.Messages
{
    public class ErrorMessage : RawMessage
    {
        public ErrorMessage()
            : base(Severity.Error)
        {
        }
    }

    public class WarningMessage : RawMessage
    {
        public WarningMessage()
            : base(Severity.Warning)
        {
        }
    }
}
