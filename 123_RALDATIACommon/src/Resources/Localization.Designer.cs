namespace RALDATIA.Common.Resources {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Localization {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Localization() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RALDATIA.Common.Resources.Localization", typeof(Localization).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string NoContentSchedule {
            get {
                return ResourceManager.GetString("NoContentSchedule", resourceCulture);
            }
        }
        
        public static string NonWorkingTime {
            get {
                return ResourceManager.GetString("NonWorkingTime", resourceCulture);
            }
        }
        
        public static string PlsEnterActCode {
            get {
                return ResourceManager.GetString("PlsEnterActCode", resourceCulture);
            }
        }
        
        public static string ActFailed {
            get {
                return ResourceManager.GetString("ActFailed", resourceCulture);
            }
        }
        
        public static string ActFailedF {
            get {
                return ResourceManager.GetString("ActFailedF", resourceCulture);
            }
        }
        
        public static string ActivationFailed_EndMessage {
            get {
                return ResourceManager.GetString("ActivationFailed_EndMessage", resourceCulture);
            }
        }
        public static string BlankPageText {
            get {
                return ResourceManager.GetString("BlankPageText", resourceCulture);
            }
        }
        public static string NonWorkingHoursPlayerText {
            get {
                return ResourceManager.GetString("NonWorkingHoursPlayerText", resourceCulture);
            }
        }
        public static string PlayerName {
            get {
                return ResourceManager.GetString("PlayerName", resourceCulture);
            }
        }
        public static string TitleFWPlayerProject {
            get {
                return ResourceManager.GetString("TitleFWPlayerProject", resourceCulture);
            }
        }
        public static string TitleFWPlayerPlayList {
            get {
                return ResourceManager.GetString("TitleFWPlayerPlayList", resourceCulture);
            }
        }
        public static string TitleFWPlayerShowBoard {
            get {
                return ResourceManager.GetString("TitleFWPlayerShowBoard", resourceCulture);
            }
        }
        public static string TitleFWPlayerModule {
            get {
                return ResourceManager.GetString("TitleFWPlayerModule", resourceCulture);
            }
        }
        
        public static string ActOnlyInOnline {
            get {
                return ResourceManager.GetString("ActOnlyInOnline", resourceCulture);
            }
        }
        
        public static string ButtonReopen {
            get {
                return ResourceManager.GetString("ButtonReopen", resourceCulture);
            }
        }
        
        public static string CheckingForUpd {
            get {
                return ResourceManager.GetString("CheckingForUpd", resourceCulture);
            }
        }
        
        public static string CheckingUpdFailed {
            get {
                return ResourceManager.GetString("CheckingUpdFailed", resourceCulture);
            }
        }
        
        public static string ConfigInvalid {
            get {
                return ResourceManager.GetString("ConfigInvalid", resourceCulture);
            }
        }
        
        public static string ConfigInvalidF {
            get {
                return ResourceManager.GetString("ConfigInvalidF", resourceCulture);
            }
        }
        
        public static string CopyRight {
            get {
                return ResourceManager.GetString("CopyRight", resourceCulture);
            }
        }
        
        public static string DevIdInvalid {
            get {
                return ResourceManager.GetString("DevIdInvalid", resourceCulture);
            }
        }
        
        public static string DevIdIsNotGuid {
            get {
                return ResourceManager.GetString("DevIdIsNotGuid", resourceCulture);
            }
        }
        
        public static string DownloadFailed {
            get {
                return ResourceManager.GetString("DownloadFailed", resourceCulture);
            }
        }
        
        public static string DownloadFailedF {
            get {
                return ResourceManager.GetString("DownloadFailedF", resourceCulture);
            }
        }
        
        public static string Downloading {
            get {
                return ResourceManager.GetString("Downloading", resourceCulture);
            }
        }
        
        public static string EnableOnlineMode {
            get {
                return ResourceManager.GetString("EnableOnlineMode", resourceCulture);
            }
        }
        
        public static string ErrOcur {
            get {
                return ResourceManager.GetString("ErrOcur", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string ErrorCheckingUpdF {
            get {
                return ResourceManager.GetString("ErrorCheckingUpdF", resourceCulture);
            }
        }
        
        public static string ErrorGetDevDtoF {
            get {
                return ResourceManager.GetString("ErrorGetDevDtoF", resourceCulture);
            }
        }
        
        public static string FatalErrorTerminate {
            get {
                return ResourceManager.GetString("FatalErrorTerminate", resourceCulture);
            }
        }
        
        public static string LicAlreadyExpr {
            get {
                return ResourceManager.GetString("LicAlreadyExpr", resourceCulture);
            }
        }
        
        public static string LicExpiredF {
            get {
                return ResourceManager.GetString("LicExpiredF", resourceCulture);
            }
        }
        
        public static string LicExpiredInSoonF {
            get {
                return ResourceManager.GetString("LicExpiredInSoonF", resourceCulture);
            }
        }
        
        public static string LicInfo {
            get {
                return ResourceManager.GetString("LicInfo", resourceCulture);
            }
        }
        
        public static string LicMustUpdate {
            get {
                return ResourceManager.GetString("LicMustUpdate", resourceCulture);
            }
        }
        
        public static string LicNotFound {
            get {
                return ResourceManager.GetString("LicNotFound", resourceCulture);
            }
        }
        
        public static string NewVerAvF {
            get {
                return ResourceManager.GetString("NewVerAvF", resourceCulture);
            }
        }
        
        public static string NoPermissions {
            get {
                return ResourceManager.GetString("NoPermissions", resourceCulture);
            }
        }
        
        public static string NoSpaceForUpdate {
            get {
                return ResourceManager.GetString("NoSpaceForUpdate", resourceCulture);
            }
        }
        
        public static string NoUpdatesAv {
            get {
                return ResourceManager.GetString("NoUpdatesAv", resourceCulture);
            }
        }
        
        public static string PleaseGrantPremissionsF {
            get {
                return ResourceManager.GetString("PleaseGrantPremissionsF", resourceCulture);
            }
        }
        
        public static string SaveSettingsQuestion {
            get {
                return ResourceManager.GetString("SaveSettingsQuestion", resourceCulture);
            }
        }
        
        public static string SavingChanges {
            get {
                return ResourceManager.GetString("SavingChanges", resourceCulture);
            }
        }
        
        public static string ScheduleItemContentNotFound {
            get {
                return ResourceManager.GetString("ScheduleItemContentNotFound", resourceCulture);
            }
        }
        
        public static string Today {
            get {
                return ResourceManager.GetString("Today", resourceCulture);
            }
        }
        
        public static string UpdReqAdminWarn {
            get {
                return ResourceManager.GetString("UpdReqAdminWarn", resourceCulture);
            }
        }
        
        public static string UpdateWindowVersionLine {
            get {
                return ResourceManager.GetString("UpdateWindowVersionLine", resourceCulture);
            }
        }
        
        public static string UserNameNotDef {
            get {
                return ResourceManager.GetString("UserNameNotDef", resourceCulture);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
    }
}
