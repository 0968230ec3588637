/*
 * Describes error message 1000 of this module, shown with Yes and No buttons and carrying the
 * given property text as its one parameter.
 */
namespace torneTec.SystemDesk.DialogFoundationWPF.Messages
{
    using System;
    using Core;
    using Core.Messages;
    using DialogFoundationWPF.Properties;

    public class DialogCloseInvalidProperties : ErrorMessage
    {
        internal DialogCloseInvalidProperties(string errorProperties)
        {
            ModuleName = Resources.SystemDeskComponentName;
            MainModuleNumber = Convert.ToInt32(Resources.MainModuleNumber);
            SubModuleNumber = Convert.ToInt32(Resources.SubModuleNumber);

            MessageCode = 1000;
            // errorProperties must not be null, since ToString is called on it.
            AddParameter(errorProperties.ToString());
            DialogFormat = DialogFormat.YesNo;
        }
    }
}
