namespace RALDATIA.Plugin.OrderStation {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Localization {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Localization() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RALDATIA.Plugin.OrderStation.Localization", typeof(Localization).Assembly);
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
        
        public static string BarcodeScanned {
            get {
                return ResourceManager.GetString("BarcodeScanned", resourceCulture);
            }
        }
        
        public static string Command_Canceled {
            get {
                return ResourceManager.GetString("Command.Canceled", resourceCulture);
            }
        }
        
        public static string Command_Error_CommandInProgress {
            get {
                return ResourceManager.GetString("Command.Error.CommandInProgress", resourceCulture);
            }
        }
        
        public static string Command_Error_Message {
            get {
                return ResourceManager.GetString("Command.Error.Message", resourceCulture);
            }
        }
        
        public static string Command_Error_PrinterDeviceNotFound {
            get {
                return ResourceManager.GetString("Command.Error.PrinterDeviceNotFound", resourceCulture);
            }
        }
        
        public static string Command_Error_TerminalDeviceNotFound {
            get {
                return ResourceManager.GetString("Command.Error.TerminalDeviceNotFound", resourceCulture);
            }
        }
        
        public static string Command_Error_UnknownCommand {
            get {
                return ResourceManager.GetString("Command.Error.UnknownCommand", resourceCulture);
            }
        }
        
        public static string CommandAbort_Completed {
            get {
                return ResourceManager.GetString("CommandAbort.Completed", resourceCulture);
            }
        }
        
        public static string CommandAbort_NoCommandInProgress {
            get {
                return ResourceManager.GetString("CommandAbort.NoCommandInProgress", resourceCulture);
            }
        }
        
        public static string CommandEndOfDay_Completed {
            get {
                return ResourceManager.GetString("CommandEndOfDay.Completed", resourceCulture);
            }
        }
        
        public static string CommandEndOfDay_Error {
            get {
                return ResourceManager.GetString("CommandEndOfDay.Error", resourceCulture);
            }
        }
        
        public static string CommandEndOfDay_Error_EmptyReport {
            get {
                return ResourceManager.GetString("CommandEndOfDay.Error.EmptyReport", resourceCulture);
            }
        }
        
        public static string CommandPay_Completed {
            get {
                return ResourceManager.GetString("CommandPay.Completed", resourceCulture);
            }
        }
        
        public static string CommandPay_Error {
            get {
                return ResourceManager.GetString("CommandPay.Error", resourceCulture);
            }
        }
        
        public static string CommandPay_Error_Amount {
            get {
                return ResourceManager.GetString("CommandPay.Error.Amount", resourceCulture);
            }
        }
        
        public static string CommandPrint_Completed {
            get {
                return ResourceManager.GetString("CommandPrint.Completed", resourceCulture);
            }
        }
        
        public static string CommandPrint_Error {
            get {
                return ResourceManager.GetString("CommandPrint.Error", resourceCulture);
            }
        }
        
        public static string CommandPrint_Error_NoReceipt {
            get {
                return ResourceManager.GetString("CommandPrint.Error.NoReceipt", resourceCulture);
            }
        }
        
        public static string CommandRefund_Completed {
            get {
                return ResourceManager.GetString("CommandRefund.Completed", resourceCulture);
            }
        }
        
        public static string CommandRefund_Error {
            get {
                return ResourceManager.GetString("CommandRefund.Error", resourceCulture);
            }
        }
        
        public static string CommandRefund_Error_Amount {
            get {
                return ResourceManager.GetString("CommandRefund.Error.Amount", resourceCulture);
            }
        }
        
        public static string CommandReversal_Completed {
            get {
                return ResourceManager.GetString("CommandReversal.Completed", resourceCulture);
            }
        }
        
        public static string CommandReversal_Error {
            get {
                return ResourceManager.GetString("CommandReversal.Error", resourceCulture);
            }
        }
        
        public static string CommandReversal_Error_ReceiptNumber {
            get {
                return ResourceManager.GetString("CommandReversal.Error.ReceiptNumber", resourceCulture);
            }
        }
        
        public static string StartSession {
            get {
                return ResourceManager.GetString("StartSession", resourceCulture);
            }
        }
        
        public static string StopSession {
            get {
                return ResourceManager.GetString("StopSession", resourceCulture);
            }
        }
    }
}
