// Stand-in for the host application's core library (torneTec.SystemDesk.Core): a message that a
// module raises and the host shows to the user.
using System.Collections.Generic;

namespace torneTec.SystemDesk.Core
{
    public enum DialogFormat
    {
        YesNo,
        OkCancel
    }

    public class RawMessage
    {
        internal readonly List<string> Parameters = new List<string>();

        protected RawMessage(Severity severity)
        {
            Severity = severity;
        }

        public Severity Severity { get; }

        public string ModuleName { get; set; }

        public int MainModuleNumber { get; set; }

        public int SubModuleNumber { get; set; }

        public int MessageCode { get; set; }

        public DialogFormat DialogFormat { get; set; }

        public void AddParameter(string parameter)
        {
            Parameters.Add(parameter);
        }

        public SubmittedMessage Submit()
        {
            return new SubmittedMessage(this);
        }
    }
}
