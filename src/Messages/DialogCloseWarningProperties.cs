/*
 * Describes warning message 1001 of this module, shown with Ok and Cancel buttons and carrying the
 * given property text as its one parameter.
 */
namespace torneTec.SystemDesk.DialogFoundationWPF.Messages
{
    using System;
    using Core;
    using Core.Messages;
    using DialogFoundationWPF.Properties;

    public class DialogCloseWarningProperties : WarningMessage
    {
        internal DialogCloseWarningProperties(string warningProperties)
        {
            ModuleName = Resources.SystemDeskComponentName;
            MainModuleNumber = Convert.ToInt32(Resources.MainModuleNumber);
            SubModuleNumber = Convert.ToInt32(Resources.SubModuleNumber);

            MessageCode = 1001;
            // warningProperties must not be null, since ToString is called on it.
            AddParameter(warningProperties.ToString());
            DialogFormat = DialogFormat.OkCancel;
        }
    }
}
