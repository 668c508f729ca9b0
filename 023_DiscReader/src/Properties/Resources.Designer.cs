namespace DiscReader.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DiscReader.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string BinModeIndividual {
            get {
                return ResourceManager.GetString("BinModeIndividual", resourceCulture);
            }
        }

        internal static string BinModeIndividualNoReject {
            get {
                return ResourceManager.GetString("BinModeIndividualNoReject", resourceCulture);
            }
        }

        internal static string BinModeSequential {
            get {
                return ResourceManager.GetString("BinModeSequential", resourceCulture);
            }
        }

        internal static string BinModeSequentialNoReject {
            get {
                return ResourceManager.GetString("BinModeSequentialNoReject", resourceCulture);
            }
        }

        internal static string BinModeUnknown {
            get {
                return ResourceManager.GetString("BinModeUnknown", resourceCulture);
            }
        }

        internal static string CopyModeData {
            get {
                return ResourceManager.GetString("CopyModeData", resourceCulture);
            }
        }

        internal static string CopyModeRaw {
            get {
                return ResourceManager.GetString("CopyModeRaw", resourceCulture);
            }
        }

        internal static string CopyModeTOC {
            get {
                return ResourceManager.GetString("CopyModeTOC", resourceCulture);
            }
        }

        internal static string CopyStatusAborting {
            get {
                return ResourceManager.GetString("CopyStatusAborting", resourceCulture);
            }
        }

        internal static string CopyStatusDirBad {
            get {
                return ResourceManager.GetString("CopyStatusDirBad", resourceCulture);
            }
        }

        internal static string CopyStatusDirGood {
            get {
                return ResourceManager.GetString("CopyStatusDirGood", resourceCulture);
            }
        }

        internal static string CopyStatusDirGoodCreationError {
            get {
                return ResourceManager.GetString("CopyStatusDirGoodCreationError", resourceCulture);
            }
        }

        internal static string CopyStatusDirInProgress {
            get {
                return ResourceManager.GetString("CopyStatusDirInProgress", resourceCulture);
            }
        }

        internal static string CopyStatusDiscBad {
            get {
                return ResourceManager.GetString("CopyStatusDiscBad", resourceCulture);
            }
        }

        internal static string CopyStatusDiscGood {
            get {
                return ResourceManager.GetString("CopyStatusDiscGood", resourceCulture);
            }
        }

        internal static string CopyStatusDiscInProgress {
            get {
                return ResourceManager.GetString("CopyStatusDiscInProgress", resourceCulture);
            }
        }

        internal static string CopyStatusError {
            get {
                return ResourceManager.GetString("CopyStatusError", resourceCulture);
            }
        }

        internal static string CopyStatusFileBad {
            get {
                return ResourceManager.GetString("CopyStatusFileBad", resourceCulture);
            }
        }

        internal static string CopyStatusFileBadCreationError {
            get {
                return ResourceManager.GetString("CopyStatusFileBadCreationError", resourceCulture);
            }
        }

        internal static string CopyStatusFileGood {
            get {
                return ResourceManager.GetString("CopyStatusFileGood", resourceCulture);
            }
        }

        internal static string CopyStatusFileGoodCreationError {
            get {
                return ResourceManager.GetString("CopyStatusFileGoodCreationError", resourceCulture);
            }
        }

        internal static string CopyStatusFileInProgress {
            get {
                return ResourceManager.GetString("CopyStatusFileInProgress", resourceCulture);
            }
        }

        internal static string CopyStatusInitializing {
            get {
                return ResourceManager.GetString("CopyStatusInitializing", resourceCulture);
            }
        }

        internal static string CopyStatusLoadingBad {
            get {
                return ResourceManager.GetString("CopyStatusLoadingBad", resourceCulture);
            }
        }

        internal static string CopyStatusLoadingInProgress {
            get {
                return ResourceManager.GetString("CopyStatusLoadingInProgress", resourceCulture);
            }
        }

        internal static string CopyStatusLoadingNoDisc {
            get {
                return ResourceManager.GetString("CopyStatusLoadingNoDisc", resourceCulture);
            }
        }

        internal static string CopyStatusTrackBad {
            get {
                return ResourceManager.GetString("CopyStatusTrackBad", resourceCulture);
            }
        }

        internal static string CopyStatusTrackGood {
            get {
                return ResourceManager.GetString("CopyStatusTrackGood", resourceCulture);
            }
        }

        internal static string CopyStatusTrackInProgress {
            get {
                return ResourceManager.GetString("CopyStatusTrackInProgress", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap DialogHeader {
            get {
                object obj = ResourceManager.GetObject("DialogHeader", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string ErrorLogViewerMissing {
            get {
                return ResourceManager.GetString("ErrorLogViewerMissing", resourceCulture);
            }
        }

        internal static string ErrorModuleMissing {
            get {
                return ResourceManager.GetString("ErrorModuleMissing", resourceCulture);
            }
        }

        internal static string FinishModeCancelled {
            get {
                return ResourceManager.GetString("FinishModeCancelled", resourceCulture);
            }
        }

        internal static string FinishModeFailed {
            get {
                return ResourceManager.GetString("FinishModeFailed", resourceCulture);
            }
        }

        internal static string FinishModeFinishedWithErrors {
            get {
                return ResourceManager.GetString("FinishModeFinishedWithErrors", resourceCulture);
            }
        }

        internal static string FinishModeFinishedWithoutDiscs {
            get {
                return ResourceManager.GetString("FinishModeFinishedWithoutDiscs", resourceCulture);
            }
        }

        internal static string FinishModeSucceeded {
            get {
                return ResourceManager.GetString("FinishModeSucceeded", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap header {
            get {
                object obj = ResourceManager.GetObject("header", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Help1 {
            get {
                object obj = ResourceManager.GetObject("Help1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Help_Hover {
            get {
                object obj = ResourceManager.GetObject("Help_Hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Help_Pressed {
            get {
                object obj = ResourceManager.GetObject("Help_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string LabelNoDevice {
            get {
                return ResourceManager.GetString("LabelNoDevice", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Language {
            get {
                object obj = ResourceManager.GetObject("Language", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Language_Hover {
            get {
                object obj = ResourceManager.GetObject("Language_Hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Language_Pressed {
            get {
                object obj = ResourceManager.GetObject("Language_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Pelbevan_Sprinter {
            get {
                object obj = ResourceManager.GetObject("Pelbevan_Sprinter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap PELBEVAN_WP55B {
            get {
                object obj = ResourceManager.GetObject("PELBEVAN_WP55B", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap PELBEVAN_WP55T {
            get {
                object obj = ResourceManager.GetObject("PELBEVAN_WP55T", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Primera_DP2 {
            get {
                object obj = ResourceManager.GetObject("Primera_DP2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Primera_DPPro {
            get {
                object obj = ResourceManager.GetObject("Primera_DPPro", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Primera_DPXR {
            get {
                object obj = ResourceManager.GetObject("Primera_DPXR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Primera_DPXRP {
            get {
                object obj = ResourceManager.GetObject("Primera_DPXRP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string QuestionAbortAndExit {
            get {
                return ResourceManager.GetString("QuestionAbortAndExit", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Report {
            get {
                object obj = ResourceManager.GetObject("Report", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Report_Hover {
            get {
                object obj = ResourceManager.GetObject("Report_Hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Report_Pressed {
            get {
                object obj = ResourceManager.GetObject("Report_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string ReportCopyDisc {
            get {
                return ResourceManager.GetString("ReportCopyDisc", resourceCulture);
            }
        }

        internal static string ReportCopyDiscs {
            get {
                return ResourceManager.GetString("ReportCopyDiscs", resourceCulture);
            }
        }

        internal static string ReportDirectoriesCopied {
            get {
                return ResourceManager.GetString("ReportDirectoriesCopied", resourceCulture);
            }
        }

        internal static string ReportDirectoriesFailed {
            get {
                return ResourceManager.GetString("ReportDirectoriesFailed", resourceCulture);
            }
        }

        internal static string ReportDirectoryCopied {
            get {
                return ResourceManager.GetString("ReportDirectoryCopied", resourceCulture);
            }
        }

        internal static string ReportDirectoryFailed {
            get {
                return ResourceManager.GetString("ReportDirectoryFailed", resourceCulture);
            }
        }

        internal static string ReportFileCopied {
            get {
                return ResourceManager.GetString("ReportFileCopied", resourceCulture);
            }
        }

        internal static string ReportFileFailed {
            get {
                return ResourceManager.GetString("ReportFileFailed", resourceCulture);
            }
        }

        internal static string ReportFilesCopied {
            get {
                return ResourceManager.GetString("ReportFilesCopied", resourceCulture);
            }
        }

        internal static string ReportFilesFailed {
            get {
                return ResourceManager.GetString("ReportFilesFailed", resourceCulture);
            }
        }

        internal static string ReportLoadingDisc {
            get {
                return ResourceManager.GetString("ReportLoadingDisc", resourceCulture);
            }
        }

        internal static string ReportLoadingDiscs {
            get {
                return ResourceManager.GetString("ReportLoadingDiscs", resourceCulture);
            }
        }

        internal static string ReportMediaFailed {
            get {
                return ResourceManager.GetString("ReportMediaFailed", resourceCulture);
            }
        }

        internal static string ReportMediaProcessed {
            get {
                return ResourceManager.GetString("ReportMediaProcessed", resourceCulture);
            }
        }

        internal static string ReportMediumFailed {
            get {
                return ResourceManager.GetString("ReportMediumFailed", resourceCulture);
            }
        }

        internal static string ReportMediumProcessed {
            get {
                return ResourceManager.GetString("ReportMediumProcessed", resourceCulture);
            }
        }

        internal static string ReportTrackCopied {
            get {
                return ResourceManager.GetString("ReportTrackCopied", resourceCulture);
            }
        }

        internal static string ReportTrackFailed {
            get {
                return ResourceManager.GetString("ReportTrackFailed", resourceCulture);
            }
        }

        internal static string ReportTracksCopied {
            get {
                return ResourceManager.GetString("ReportTracksCopied", resourceCulture);
            }
        }

        internal static string ReportTracksFailed {
            get {
                return ResourceManager.GetString("ReportTracksFailed", resourceCulture);
            }
        }

        internal static string TimeLimitIgnoreOnDiscOk {
            get {
                return ResourceManager.GetString("TimeLimitIgnoreOnDiscOk", resourceCulture);
            }
        }

        internal static string TimeLimitOff {
            get {
                return ResourceManager.GetString("TimeLimitOff", resourceCulture);
            }
        }

        internal static string TimeLimitTime {
            get {
                return ResourceManager.GetString("TimeLimitTime", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Title {
            get {
                object obj = ResourceManager.GetObject("Title", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string ToolTipSourceDeviceMissingMessage {
            get {
                return ResourceManager.GetString("ToolTipSourceDeviceMissingMessage", resourceCulture);
            }
        }

        internal static string ToolTipSourceDeviceMissingTitle {
            get {
                return ResourceManager.GetString("ToolTipSourceDeviceMissingTitle", resourceCulture);
            }
        }

        internal static string ToolTipStartSequenceNumberMissingMessage {
            get {
                return ResourceManager.GetString("ToolTipStartSequenceNumberMissingMessage", resourceCulture);
            }
        }

        internal static string ToolTipStartSequenceNumberMissingTitle {
            get {
                return ResourceManager.GetString("ToolTipStartSequenceNumberMissingTitle", resourceCulture);
            }
        }

        internal static string ToolTipTargetPathMissingMessage {
            get {
                return ResourceManager.GetString("ToolTipTargetPathMissingMessage", resourceCulture);
            }
        }

        internal static string ToolTipTargetPathMissingTitle {
            get {
                return ResourceManager.GetString("ToolTipTargetPathMissingTitle", resourceCulture);
            }
        }

        internal static string WarningAbortingMessage {
            get {
                return ResourceManager.GetString("WarningAbortingMessage", resourceCulture);
            }
        }

        internal static string WarningAbortingTitle {
            get {
                return ResourceManager.GetString("WarningAbortingTitle", resourceCulture);
            }
        }

        internal static string WarningNoDeviceMessage {
            get {
                return ResourceManager.GetString("WarningNoDeviceMessage", resourceCulture);
            }
        }

        internal static string WarningNoDeviceTitle {
            get {
                return ResourceManager.GetString("WarningNoDeviceTitle", resourceCulture);
            }
        }

        internal static string WarningNoLicenseMessage {
            get {
                return ResourceManager.GetString("WarningNoLicenseMessage", resourceCulture);
            }
        }

        internal static string WarningNoLicenseTitle {
            get {
                return ResourceManager.GetString("WarningNoLicenseTitle", resourceCulture);
            }
        }
    }
}
