namespace PoINT.RegSvc.Admin.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PoINT.RegSvc.Admin.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ErrorBadParameter {
            get {
                return ResourceManager.GetString("ErrorBadParameter", resourceCulture);
            }
        }
        
        internal static string ErrorBadPermission {
            get {
                return ResourceManager.GetString("ErrorBadPermission", resourceCulture);
            }
        }
        
        internal static string ErrorConnectionClosed {
            get {
                return ResourceManager.GetString("ErrorConnectionClosed", resourceCulture);
            }
        }
        
        internal static string ErrorGetParameters {
            get {
                return ResourceManager.GetString("ErrorGetParameters", resourceCulture);
            }
        }
        
        internal static string ErrorGetServerList {
            get {
                return ResourceManager.GetString("ErrorGetServerList", resourceCulture);
            }
        }
        
        internal static string ErrorGetUserList {
            get {
                return ResourceManager.GetString("ErrorGetUserList", resourceCulture);
            }
        }
        
        internal static string ErrorInternal {
            get {
                return ResourceManager.GetString("ErrorInternal", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidUserName {
            get {
                return ResourceManager.GetString("ErrorInvalidUserName", resourceCulture);
            }
        }
        
        internal static string ErrorNoAccess {
            get {
                return ResourceManager.GetString("ErrorNoAccess", resourceCulture);
            }
        }
        
        internal static string ErrorNoConfigAccess {
            get {
                return ResourceManager.GetString("ErrorNoConfigAccess", resourceCulture);
            }
        }
        
        internal static string ErrorNoPermission {
            get {
                return ResourceManager.GetString("ErrorNoPermission", resourceCulture);
            }
        }
        
        internal static string ErrorRestartService {
            get {
                return ResourceManager.GetString("ErrorRestartService", resourceCulture);
            }
        }
        
        internal static string ErrorServiceNotRunning {
            get {
                return ResourceManager.GetString("ErrorServiceNotRunning", resourceCulture);
            }
        }
        
        internal static string ErrorSetConfigPath {
            get {
                return ResourceManager.GetString("ErrorSetConfigPath", resourceCulture);
            }
        }
        
        internal static string ErrorSetParameters {
            get {
                return ResourceManager.GetString("ErrorSetParameters", resourceCulture);
            }
        }
        
        internal static string ErrorSetPermissions {
            get {
                return ResourceManager.GetString("ErrorSetPermissions", resourceCulture);
            }
        }
        
        internal static string ErrorSetPriviledge {
            get {
                return ResourceManager.GetString("ErrorSetPriviledge", resourceCulture);
            }
        }
        
        internal static string ErrorSetServerList {
            get {
                return ResourceManager.GetString("ErrorSetServerList", resourceCulture);
            }
        }
        
        internal static string ErrorSetServiceAccount {
            get {
                return ResourceManager.GetString("ErrorSetServiceAccount", resourceCulture);
            }
        }
        
        internal static string ErrorStartService {
            get {
                return ResourceManager.GetString("ErrorStartService", resourceCulture);
            }
        }
        
        internal static string InfoRestartRequired {
            get {
                return ResourceManager.GetString("InfoRestartRequired", resourceCulture);
            }
        }
        
        internal static string LabelNote {
            get {
                return ResourceManager.GetString("LabelNote", resourceCulture);
            }
        }
        
        internal static string OpenLogViewerFailed {
            get {
                return ResourceManager.GetString("OpenLogViewerFailed", resourceCulture);
            }
        }
        
        internal static string QuestionApplyChanges {
            get {
                return ResourceManager.GetString("QuestionApplyChanges", resourceCulture);
            }
        }
        
        internal static string QuestionRestartService {
            get {
                return ResourceManager.GetString("QuestionRestartService", resourceCulture);
            }
        }
        
        internal static string TitleSelectComputer {
            get {
                return ResourceManager.GetString("TitleSelectComputer", resourceCulture);
            }
        }
        
        internal static string WarningServerAlreadyInList {
            get {
                return ResourceManager.GetString("WarningServerAlreadyInList", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap help_24x24 {
            get {
                object obj = ResourceManager.GetObject("help_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
