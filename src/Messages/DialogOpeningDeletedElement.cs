/*
 * Describes error message 1002 of this module, shown with Yes and No buttons and carrying no
 * parameter; the module name and numbers come from the assembly's resources.
 */
namespace torneTec.SystemDesk.DialogFoundationWPF.Messages
{
    using System;
    using Core;
    using Core.Messages;
    using DialogFoundationWPF.Properties;

    public class DialogOpeningDeletedElement : ErrorMessage
    {
        internal DialogOpeningDeletedElement()
        {
            ModuleName = Resources.SystemDeskComponentName;
            MainModuleNumber = Convert.ToInt32(Resources.MainModuleNumber);
            SubModuleNumber = Convert.ToInt32(Resources.SubModuleNumber);

            MessageCode = 1002;
            DialogFormat = DialogFormat.YesNo;
        }
    }
}
