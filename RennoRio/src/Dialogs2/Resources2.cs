namespace Dialogs2 {
    
    internal partial class Resources2 {
        
        internal static string SIG_ConfigGlobalCaption {
            get {
                return ResourceManager.GetString("SIG_ConfigGlobalCaption", resourceCulture);
            }
        }
        
        internal static string SIG_ConfigLinkCaption {
            get {
                return ResourceManager.GetString("SIG_ConfigLinkCaption", resourceCulture);
            }
        }
        
        internal static string SIG_ConfigUpdateCaption {
            get {
                return ResourceManager.GetString("SIG_ConfigUpdateCaption", resourceCulture);
            }
        }
    }
}
