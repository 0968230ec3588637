/*
 * Runs the dialog framework from a console entry point. Part holds default values, and
 * PartViewModel ties Part to PartDialog and sets the title. Main shows the dialog for a new Part
 * and prints the nullable result.
 */
using System;
using torneTec.SystemDesk.DialogFoundationWPF.DialogBase;
using torneTec.SystemDesk.DialogFoundationWPF.ViewModelBase;

namespace DialogFoundationWPF.Example
{
    public class Part
    {
        public string Name { get; set; } = "Bracket";
        public string Count { get; set; } = "4";
        public decimal Weight { get; set; } = 1.5m;
        public bool IsActive { get; set; } = true;
    }

    public class PartViewModel : BaseViewModel<Part, PartDialog>
    {
        public override string DialogTitle
        {
            get { return "Edit part"; }
        }
    }

    public partial class PartDialog : BaseView
    {
        public PartDialog()
        {
            InitializeComponent();
        }
    }

    public static class Program
    {
        /// <summary>
        /// WPF windows must be created on a single-threaded apartment thread, so Main needs this
        /// attribute before any dialog is built.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            bool? result = new PartViewModel().ShowDialog(new Part(), null);
            Console.WriteLine("Dialog result: {0}", result);
        }
    }
}
