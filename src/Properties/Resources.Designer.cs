namespace torneTec.SystemDesk.DialogFoundationWPF.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the strings in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if(resourceManager == null)
                    resourceManager = new ResourceManager("torneTec.SystemDesk.DialogFoundationWPF.Properties.Resources",
                                                          typeof(Resources).Assembly);

                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string SystemDeskComponentName
        {
            get { return ResourceManager.GetString("SystemDeskComponentName", Culture); }
        }

        internal static string MainModuleNumber
        {
            get { return ResourceManager.GetString("MainModuleNumber", Culture); }
        }

        internal static string SubModuleNumber
        {
            get { return ResourceManager.GetString("SubModuleNumber", Culture); }
        }
    }
}
