// Stand-in for the host application's core library (torneTec.SystemDesk.Core). The host's help
// viewer is not rebuilt: the help context shows its three numbers in a message box.
using System.Windows.Forms;

namespace torneTec.SystemDesk.Core
{
    public interface IHelpContext
    {
        void Show();
    }

    public static class HelpManager
    {
        public static IHelpContext CreateHelpContext(int mainModuleNumber, int subModuleNumber, int contextId)
        {
            return new HelpContext(mainModuleNumber, subModuleNumber, contextId);
        }

        private class HelpContext : IHelpContext
        {
            private readonly string topic;

            public HelpContext(int mainModuleNumber, int subModuleNumber, int contextId)
            {
                topic = string.Format("Help topic {0}.{1}.{2}", mainModuleNumber, subModuleNumber, contextId);
            }

            public void Show()
            {
                MessageBox.Show(topic, "Help");
            }
        }
    }
}
