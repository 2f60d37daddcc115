namespace FCProConvert.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FCProConvert.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static string CODE_ERROR_MSG {
            get {
                return ResourceManager.GetString("CODE_ERROR_MSG", resourceCulture);
            }
        }
        internal static string ERR_CONNECTION {
            get {
                return ResourceManager.GetString("ERR_CONNECTION", resourceCulture);
            }
        }
        internal static string ERR_CONVERT {
            get {
                return ResourceManager.GetString("ERR_CONVERT", resourceCulture);
            }
        }
        internal static string ERR_DELETED {
            get {
                return ResourceManager.GetString("ERR_DELETED", resourceCulture);
            }
        }
        internal static string ERR_DOWNLOAD {
            get {
                return ResourceManager.GetString("ERR_DOWNLOAD", resourceCulture);
            }
        }
        internal static string ERR_JOB {
            get {
                return ResourceManager.GetString("ERR_JOB", resourceCulture);
            }
        }
        internal static string ERR_MOVED {
            get {
                return ResourceManager.GetString("ERR_MOVED", resourceCulture);
            }
        }
        internal static string ERR_PRC_FILE {
            get {
                return ResourceManager.GetString("ERR_PRC_FILE", resourceCulture);
            }
        }
        internal static string ERR_RECTTYPE {
            get {
                return ResourceManager.GetString("ERR_RECTTYPE", resourceCulture);
            }
        }
        internal static string ERR_SERVER_CANCELED {
            get {
                return ResourceManager.GetString("ERR_SERVER_CANCELED", resourceCulture);
            }
        }
        internal static string ERR_SERVER_ERROR {
            get {
                return ResourceManager.GetString("ERR_SERVER_ERROR", resourceCulture);
            }
        }
        internal static string ERR_SERVER_EXPIRED {
            get {
                return ResourceManager.GetString("ERR_SERVER_EXPIRED", resourceCulture);
            }
        }
        internal static string ERR_TIMEOUT {
            get {
                return ResourceManager.GetString("ERR_TIMEOUT", resourceCulture);
            }
        }
        internal static string ERR_UPLOAD {
            get {
                return ResourceManager.GetString("ERR_UPLOAD", resourceCulture);
            }
        }
        internal static string ERR_UPLOAD_PG0 {
            get {
                return ResourceManager.GetString("ERR_UPLOAD_PG0", resourceCulture);
            }
        }
        internal static string ERR_WEB_SRV {
            get {
                return ResourceManager.GetString("ERR_WEB_SRV", resourceCulture);
            }
        }
        internal static string INFO_AVG {
            get {
                return ResourceManager.GetString("INFO_AVG", resourceCulture);
            }
        }
        internal static string INFO_CANCELED {
            get {
                return ResourceManager.GetString("INFO_CANCELED", resourceCulture);
            }
        }
        internal static string INFO_PAGES {
            get {
                return ResourceManager.GetString("INFO_PAGES", resourceCulture);
            }
        }
        internal static string INFO_SERVER {
            get {
                return ResourceManager.GetString("INFO_SERVER", resourceCulture);
            }
        }
        internal static string INVALID_PSW {
            get {
                return ResourceManager.GetString("INVALID_PSW", resourceCulture);
            }
        }
        internal static string INVALID_URL {
            get {
                return ResourceManager.GetString("INVALID_URL", resourceCulture);
            }
        }
        internal static string INVALID_USER {
            get {
                return ResourceManager.GetString("INVALID_USER", resourceCulture);
            }
        }
        internal static string PRC_ERRS {
            get {
                return ResourceManager.GetString("PRC_ERRS", resourceCulture);
            }
        }
        internal static string PRC_JOBS {
            get {
                return ResourceManager.GetString("PRC_JOBS", resourceCulture);
            }
        }
        internal static string PRC_UPLOADS {
            get {
                return ResourceManager.GetString("PRC_UPLOADS", resourceCulture);
            }
        }
        internal static string SUCCESS_FILE {
            get {
                return ResourceManager.GetString("SUCCESS_FILE", resourceCulture);
            }
        }
    }
}
