// Stand-in for the host application's core library (torneTec.SystemDesk.Core).
namespace torneTec.SystemDesk.Core
{
    public enum Severity
    {
        Information,
        Warning,
        Error,
        Critical
    }
}
