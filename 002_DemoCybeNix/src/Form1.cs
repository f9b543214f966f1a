/*
 * Main window of a demo that drives a printer through a CybeNix object from Custom.PP54SM. The
 * constructor builds the controls, fills each tab's starting data in a fixed order, shows that
 * nothing is connected yet and creates a wait form owned by this window. The Load handler then
 * refreshes the window title. InitPP54Object is the one place shown here that creates the printer
 * object. It reads the log verbosity and read timeout text boxes, takes down any previous object
 * through DisconnectDevice, builds a new one, subscribes to its printer event and applies the
 * timeout. The public cybeNix field holds that object for the rest of the form, and it stays null
 * until the first successful creation.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO.Ports;

using Custom.PP54SM;

namespace DemoCybeNix
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Printer control object
        /// </summary>
        public CybeNix cybeNix;

        /// <summary>
        /// Wait form
        /// </summary>
        private WaitForm ww;

        /// <summary>
        /// Container for non-visual components created with the form's controls; in the usual
        /// WinForms pattern it is disposed together with the form.
        /// </summary>
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Tab control that holds the tab pages declared in this list of fields.
        /// </summary>
        private TabControl tabControl1;
        private TabPage tabPage2;
        private TabPage tabPage4;
        private TabPage tabPage5;
        private TabPage tabPage6;
        private TableLayoutPanel tableLayoutPanel4;
        private Button buttonUSBPortNameSearch;
        private ComboBox comboBoxUSBDevices;
        private Label label1;
        private TableLayoutPanel tableLayoutPanel5;
        private Button buttonSerialPortNameSearch;
        private ComboBox comboBoxSerialPortName;
        private Label label2;
        private TableLayoutPanel tableLayoutPanel6;
        private Label label4;
        private Label label3;
        private TextBox textBoxEthernetPortNumber;
        private Button buttonEthDevicesNameSearch;
        /// <summary>
        /// Declared as a ComboBox even though its name starts with textBox, so code that uses it
        /// needs ComboBox members such as Items and SelectedItem, not TextBox-only ones.
        /// </summary>
        private ComboBox textBoxEthernetIP;
        private TableLayoutPanel tableLayoutPanel7;
        private Label label6;
        private Label label7;
        /// <summary>
        /// Read only by InitPP54Object. Empty text keeps the timeout the CybeNix constructor set;
        /// any other text must parse as an int, or initialization returns false.
        /// </summary>
        private TextBox textBoxReadTimeout;
        private Label label5;
        /// <summary>
        /// Read only by InitPP54Object. Empty text selects the parameterless CybeNix constructor;
        /// any other text must parse as an int, which is then passed to the constructor.
        /// </summary>
        private TextBox textBoxLogVerbosity;
        private Label label9;
        private Label label8;
        private TextBox textBoxMinTimeoutToSearch;
        private TextBox textBoxSearchTime;
        private TabPage tabPage1;
        private TableLayoutPanel tableLayoutPanel14;
        private GroupBox groupBox4;
        private Button buttonInitEthComm;
        private GroupBox groupBox5;
        private Button buttonInitSerialComm;
        private GroupBox groupBox6;
        private Button buttonInitUSBComm;
        private GroupBox groupBox7;
        private TableLayoutPanel tableLayoutPanel3;
        private TableLayoutPanel tableLayoutPanel2;
        private GroupBox groupBox1;
        private TableLayoutPanel tableLayoutPanel8;
        private Button buttonDualFeederLoad;
        private ComboBox comboBoxDualFeederLoadSelection;
        private Label label10;
        private Label label11;
        private GroupBox groupBox16;
        private TableLayoutPanel tableLayoutPanel9;
        private ComboBox comboBoxEjectionChannel;
        private Button buttonEject;
        private Label label12;
        private Label label13;
        private GroupBox groupBox17;
        private TableLayoutPanel tableLayoutPanel10;
        private Label label14;
        private Button buttonFeed;
        private GroupBox groupBox18;
        private TableLayoutPanel tableLayoutPanel11;
        private Button buttonReset;
        private ComboBox comboBoxEjectDirectionAfterReset;
        private Label label15;
        private Label label16;
        private GroupBox groupBox19;
        private TableLayoutPanel tableLayoutPanel12;
        private Button buttonUnload;
        private ComboBox comboBoxFeederSelectionAferUnload;
        private Label label17;
        private Label label18;
        private GroupBox groupBox20;
        private TableLayoutPanel tableLayoutPanel13;
        private Button buttonPark;
        private ComboBox comboBoxParkChannel;
        private Label label19;
        private Label label20;
        private GroupBox groupBox21;
        private TableLayoutPanel tableLayoutPanel15;
        private Button buttonResume;
        private ComboBox comboBoxResumeParkChannel;
        private Label label21;
        private Label label22;
        private GroupBox groupBox22;
        private TableLayoutPanel tableLayoutPanel16;
        private Label label23;
        private GroupBox groupBox23;
        private TableLayoutPanel tableLayoutPanel17;
        private Button buttonPrint;
        private Label label25;
        private TableLayoutPanel tableLayoutPanel18;
        private ComboBox comboBoxPrintLayoutOrientation;
        private ComboBox comboBoxPrintFeed;
        private Label label26;
        private Label label27;
        private GroupBox groupBox24;
        private TableLayoutPanel tableLayoutPanel19;
        private Button buttonVerify;
        private Label label28;
        private TableLayoutPanel tableLayoutPanel20;
        private ComboBox comboBoxVerifyFeed;
        private Label label29;
        private Label label30;
        private Label label31;
        private ComboBox comboBoxVerifyLayoutOrientation;
        private TextBox textBoxVerifyOffset;
        private TableLayoutPanel tableLayoutPanel21;
        private TableLayoutPanel tableLayoutPanel22;
        private GroupBox groupBox2;
        private TableLayoutPanel tableLayoutPanel23;
        private Label label32;
        private Button buttonSetSearchArea;
        private Label label33;
        private Label label34;
        private Label label35;
        private Label label38;
        private Label label39;
        private Label label36;
        private Label label43;
        private TextBox textBoxSearchAreaHeight;
        private TextBox textBoxSearchAreaWidth;
        private TextBox textBoxSearchAreaYPoint;
        private TextBox textBoxSearchAreaXPoint;
        private ComboBox comboBoxSearchROIncis;
        private GroupBox groupBox3;
        private TableLayoutPanel tableLayoutPanel24;
        private Label label49;
        private TableLayoutPanel tableLayoutPanel25;
        private TableLayoutPanel tableLayoutPanel26;
        private Button buttonReadNumberOfBarcodeFound;
        private Label label50;
        private ComboBox comboBoxGetNumberBarcodeFoundncis;
        private Label label51;
        private Label label52;
        private Label label53;
        private Label label54;
        private TextBox textBoxGetNumberBarcodeFoundroi1;
        private TextBox textBoxGetNumberBarcodeFoundroi2;
        private TextBox textBoxGetNumberBarcodeFoundroi3;
        private TextBox textBoxGetNumberBarcodeFoundroi4;
        private TextBox textBoxGetNumberBarcodeFoundroi5;
        private Label label56;
        private Label label57;
        private Label label58;
        private Label label55;
        private Label label59;
        private Label label60;
        private TableLayoutPanel tableLayoutPanel27;
        private GroupBox groupBox8;
        private GroupBox groupBox9;
        private TableLayoutPanel tableLayoutPanel28;
        private Label label61;
        private Button buttonGetBarcodeInfo;
        private Label label62;
        private Label label63;
        private Label label71;
        private ComboBox comboBoxGetBarcodeInfocis;
        private TextBox textBoxGetBarcodeInfo;
        private TableLayoutPanel tableLayoutPanel29;
        private Button buttonSetDebugFeatures;
        private Label label64;
        private TableLayoutPanel tableLayoutPanel30;
        private GroupBox groupBox10;
        private TableLayoutPanel tableLayoutPanel31;
        private Button buttonGetDeviceStatus;
        private Label label66;
        private GroupBox groupBox31;
        private TableLayoutPanel tableLayoutPanel49;
        private Button buttonDisconnect;
        /// <summary>
        /// Set to "No Device Connected" in the constructor, before any printer object exists.
        /// </summary>
        private Label labelConnectionStatus;
        private Label label68;
        private TextBox textBoxSearchEventsDelay;
        private Label label69;
        private GroupBox groupBox32;
        private TableLayoutPanel tableLayoutPanel52;
        private ListView listViewEventList;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Button buttonClearEventList;
        private TableLayoutPanel tableLayoutPanel51;
        private TableLayoutPanel tableLayoutPanel53;
        private TableLayoutPanel tableLayoutPanel54;
        private GroupBox groupBox34;
        private GroupBox groupBox35;
        private TabPage tabPage7;
        private TableLayoutPanel tableLayoutPanel55;
        private TableLayoutPanel tableLayoutPanel56;
        private GroupBox groupBox37;
        private Label label75;
        private GroupBox groupBox38;
        private TableLayoutPanel tableLayoutPanel58;
        private TableLayoutPanel tableLayoutPanel59;
        private Label label79;
        private Label label78;
        private ComboBox comboBoxClearLCDMode;
        private Button buttonClearLCD;
        private TableLayoutPanel tableLayoutPanel60;
        private Label label81;
        private Label label80;
        private ComboBox comboBoxLCDMessagePosition;
        private Button buttonWriteLCDMessage;
        private TextBox textBoxLCDMessage;
        private TableLayoutPanel tableLayoutPanel61;
        private Button buttonSetLCDContrast;
        private Label label83;
        private TextBox textBoxLCDContrastPer;
        private Label label84;
        private Label label82;
        private TableLayoutPanel tableLayoutPanel62;
        private Label label85;
        private Button buttonShowLCDImage;
        private Label label86;
        private TextBox textBoxLCDFilename;
        private TableLayoutPanel tableLayoutPanel69;
        private Label label99;
        private Label label102;
        private Label label103;
        private Label label104;
        private TableLayoutPanel tableLayoutPanel70;
        private Button buttonDeleteDisplayLogos;
        private Button buttonDeleteScript;
        private Button buttonDeleteLayouts;
        private Button buttonDeleteTicketLogos;
        private Label label105;
        private Label label106;
        private Label label107;
        private Label label109;
        private Button buttonDeleteFonts;
        private TableLayoutPanel tableLayoutPanel74;
        private Label label110;
        private TextBox textBoxFontNumber;
        private Label label92;
        private Button buttonSaveFont;
        private TextBox textBoxFontDataPath;
        private Button buttonSearchFontData;
        private TableLayoutPanel tableLayoutPanel71;
        private Button buttonSaveTicketLogo;
        private Label label93;
        private TextBox textBoxTicketLogoDataPath;
        private TextBox textBoxTicketLogoNumber;
        private Button buttonSearchTicketLogoData;
        private TableLayoutPanel tableLayoutPanel72;
        private Button buttonSaveScript;
        private Label label95;
        private TextBox textBoxScriptPath;
        private Button buttonSearchScript;
        private TableLayoutPanel tableLayoutPanel73;
        private Button buttonSaveDisplayLogo;
        private Label label96;
        private TextBox textBoxDisplayLogoDataPath;
        private Label label97;
        private TextBox textBoxDisplayLogoNumber;
        private Button buttonSearchDisplayLogoData;
        private Label label94;
        private Button buttonSaveLayout;
        private TextBox textBoxLayoutConfFilePath;
        private Button buttonSearchLayoutFile;
        private OpenFileDialog openFileDialogOM;
        private GroupBox groupBox39;
        private TableLayoutPanel tableLayoutPanel76;
        private TableLayoutPanel tableLayoutPanel78;
        private Button buttonClearPrintData;
        private TableLayoutPanel tableLayoutPanel79;
        private TableLayoutPanel tableLayoutPanel80;
        private Button buttonSendPrintData;
        private TextBox textBoxPrintDataFilePath;
        private Label label114;
        private Button buttonSearchPrintDataFile;
        private TableLayoutPanel tableLayoutPanel81;
        private Label label101;
        private Label label111;
        private Label label112;
        private Label label113;
        private Label label115;
        private Label label98;
        private Button buttonGetDeviceStatusClass;
        private Label label40;
        private ListView listViewSetROIBarcodeType;
        private ColumnHeader columnHeader3;
        private ComboBox comboBoxSearchROIroinum;
        private ComboBox comboBoxGetBarcodeInfoRoiNum;
        private ComboBox comboBoxSearchROInbarcode;
        private ComboBox comboBoxGetBarcodeInfoNBarcode;
        private Label label41;
        private TextBox textBoxSearchROItimeout;
        private Button buttonSelectAllBarcodeTypesToSearch;
        private Label label37;
        private CheckBox checkBoxCreationLogFile;
        private CheckBox checkBoxCreationImage;
        private CheckBox checkBoxBcodeCreationLog;
        private TableLayoutPanel tableLayoutPanel75;
        private Button buttonLoad;
        private ComboBox comboBoxFrontalLoadMode;
        private Label label24;
        private Label label44;
        private TextBox textBoxReconnectionTimeoutAfterResetCommand;
        private Label label42;
        private TableLayoutPanel tableLayoutPanel77;
        private GroupBox groupBox40;
        private TableLayoutPanel tableLayoutPanel82;
        private TableLayoutPanel tableLayoutPanel83;
        private Label label45;
        private Label label46;
        private Label label47;
        private Button buttonReadDatetime;
        private TextBox textBoxDatetimeRead;
        private ComboBox comboBoxDatetimeReadFormat;
        private TableLayoutPanel tableLayoutPanel84;
        private Label label48;
        private Label label65;
        private Label label100;
        private Button buttonSetDatetime;
        private TextBox textBoxDatetimeWrite;
        private ComboBox comboBoxDatetimeWriteFormat;
        private GroupBox groupBox41;
        private TableLayoutPanel tableLayoutPanel85;
        private TableLayoutPanel tableLayoutPanel86;
        private Label label108;
        private Button buttonDisableRFIDPT;
        private TableLayoutPanel tableLayoutPanel87;
        private Label label116;
        private Button buttonEnableRFIDPT;
        private TableLayoutPanel tableLayoutPanel57;
        private TextBox textBoxGenericDataRead;
        private TableLayoutPanel tableLayoutPanel64;
        private Label label77;
        private TextBox textBoxGenericDataToSendPath;
        private Button buttonSelectGenericDataToSend;
        private Label label91;
        private Button buttonReadWriteGenericData;
        private TableLayoutPanel tableLayoutPanel63;
        private Label label88;
        private Label label89;
        private TextBox textBoxReadGenericDataTimeout;
        private Button buttonClearReadGenericDataPanel;
        private CheckBox checkBoxWaitGenericResponse;
        private TabPage tabPage3;
        private TableLayoutPanel tableLayoutPanel65;
        private GroupBox groupBox11;
        private TableLayoutPanel tableLayoutPanel32;
        private Button buttonGetIoStatusClass;
        private Label label67;
        private TableLayoutPanel tableLayoutPanel46;
        private GroupBox groupBox33;
        private TableLayoutPanel tableLayoutPanel50;
        private Label label72;
        private ComboBox comboBoxOutputState;
        private Label label73;
        private ComboBox comboBoxOutputStatus;
        private TextBox textBoxSetOutTimeout;
        private Label label70;
        private Button buttonSetIoStatus;
        private GroupBox groupBox30;
        private TableLayoutPanel tableLayoutPanel48;
        private CheckBox checkBoxIOSTS_2_3;
        private CheckBox checkBoxIOSTS_2_2;
        private CheckBox checkBoxIOSTS_2_1;
        private CheckBox checkBoxIOSTS_2_0;
        private GroupBox groupBox29;
        private TableLayoutPanel tableLayoutPanel47;
        private CheckBox checkBoxIOSTS_1_4;
        private CheckBox checkBoxIOSTS_1_3;
        private CheckBox checkBoxIOSTS_1_2;
        private CheckBox checkBoxIOSTS_1_1;
        private CheckBox checkBoxIOSTS_1_0;
        private Button buttonGetIoStatus;
        private TableLayoutPanel tableLayoutPanel33;
        private TableLayoutPanel tableLayoutPanel43;
        private GroupBox groupBox27;
        private TableLayoutPanel tableLayoutPanel44;
        private CheckBox checkBoxSTS_12_7;
        private CheckBox checkBoxSTS_12_6;
        private CheckBox checkBoxSTS_12_5;
        private TableLayoutPanel tableLayoutPanel40;
        private GroupBox groupBox25;
        private TableLayoutPanel tableLayoutPanel41;
        private CheckBox checkBoxSTS_11_1;
        private CheckBox checkBoxSTS_11_0;
        private GroupBox groupBox26;
        private TableLayoutPanel tableLayoutPanel42;
        private CheckBox checkBoxSTS_6_7;
        private CheckBox checkBoxSTS_6_6;
        private CheckBox checkBoxSTS_6_5;
        private CheckBox checkBoxSTS_6_4;
        private CheckBox checkBoxSTS_6_3;
        private CheckBox checkBoxSTS_6_2;
        private CheckBox checkBoxSTS_6_1;
        private CheckBox checkBoxSTS_6_0;
        private TableLayoutPanel tableLayoutPanel37;
        private GroupBox groupBox14;
        private TableLayoutPanel tableLayoutPanel38;
        private CheckBox checkBoxSTS_10_7;
        private CheckBox checkBoxSTS_10_6;
        private CheckBox checkBoxSTS_10_5;
        private CheckBox checkBoxSTS_10_4;
        private CheckBox checkBoxSTS_10_3;
        private CheckBox checkBoxSTS_10_2;
        private CheckBox checkBoxSTS_10_1;
        private CheckBox checkBoxSTS_10_0;
        private GroupBox groupBox15;
        private TableLayoutPanel tableLayoutPanel39;
        private CheckBox checkBoxSTS_5_7;
        private CheckBox checkBoxSTS_5_6;
        private CheckBox checkBoxSTS_5_5;
        private CheckBox checkBoxSTS_5_4;
        private CheckBox checkBoxSTS_5_3;
        private CheckBox checkBoxSTS_5_2;
        private CheckBox checkBoxSTS_5_1;
        private CheckBox checkBoxSTS_5_0;
        private TableLayoutPanel tableLayoutPanel34;
        private GroupBox groupBox13;
        private TableLayoutPanel tableLayoutPanel36;
        private CheckBox checkBoxSTS_9_7;
        private CheckBox checkBoxSTS_9_6;
        private CheckBox checkBoxSTS_9_5;
        private CheckBox checkBoxSTS_9_4;
        private CheckBox checkBoxSTS_9_3;
        private CheckBox checkBoxSTS_9_2;
        private CheckBox checkBoxSTS_9_1;
        private CheckBox checkBoxSTS_9_0;
        private GroupBox groupBox12;
        private TableLayoutPanel tableLayoutPanel35;
        private CheckBox checkBoxSTS_3_7;
        private CheckBox checkBoxSTS_3_6;
        private CheckBox checkBoxSTS_3_5;
        private CheckBox checkBoxSTS_3_4;
        private CheckBox checkBoxSTS_3_3;
        private CheckBox checkBoxSTS_3_2;
        private CheckBox checkBoxSTS_3_1;
        private CheckBox checkBoxSTS_3_0;
        private TableLayoutPanel tableLayoutPanel66;
        private GroupBox groupBox36;
        private TableLayoutPanel tableLayoutPanel88;
        private CheckBox checkBoxSTS_4_5;
        private CheckBox checkBoxSTS_4_4;
        private CheckBox checkBoxSTS_4_3;
        private CheckBox checkBoxSTS_4_2;
        private CheckBox checkBoxSTS_4_1;
        private CheckBox checkBoxSTS_4_0;
        private TableLayoutPanel tableLayoutPanel67;
        private GroupBox groupBox28;
        private TableLayoutPanel tableLayoutPanel45;
        private CheckBox checkBoxSTS_7_2;
        private CheckBox checkBoxSTS_7_1;
        private CheckBox checkBoxSTS_7_0;
        private GroupBox groupBox42;
        private TableLayoutPanel tableLayoutPanel68;
        private TableLayoutPanel tableLayoutPanel89;
        private Button buttonDeleteDisplayLogo;
        private Label label76;
        private TextBox textBoxDeleteDisplayLogoNumber;
        private Label label90;
        private Label label117;
        private TableLayoutPanel tableLayoutPanel91;
        private Button buttonDeleteTicketLogo;
        private Label label119;
        private TextBox textBoxDeleteTicketLogoNumber;
        private Label label121;
        private TableLayoutPanel tableLayoutPanel92;
        private Button buttonDeleteFont;
        private Label label123;
        private TextBox textBoxDeleteFontNumber;
        private TableLayoutPanel tableLayoutPanel96;
        private TableLayoutPanel tableLayoutPanel95;
        private TableLayoutPanel tableLayoutPanel94;
        private TableLayoutPanel tableLayoutPanel90;


        /// <summary>
        /// Default constructor
        /// </summary>
        public Form1()
        {
            // Must come first: the control fields are null until InitializeComponent creates them,
            // and the label assignment below would throw a NullReferenceException without it.
            InitializeComponent();

            // The four tab data loads run only after the controls exist, one call per tab, in this
            // order: ticket management, status, scanner, miscellaneous.
            LoadTicketManagementTabData();
            LoadStatusTabData();
            LoadScannerTabData();
            LoadMiscellaneousTabData();

            // The form starts with no connection; cybeNix stays null until InitPP54Object
            // succeeds.
            labelConnectionStatus.Text = "No Device Connected";

            // The wait form is created once here and kept in ww, not created per operation.
            ww = new WaitForm();
            // Making this form the Owner follows WinForms owned-form behaviour: the wait form
            // stays above this window, minimizes with it and closes with it.
            ww.Owner = this;
        }

        /// <summary>
        /// Event handler for the Form Load event
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // Runs when the form loads, after the constructor has finished building and filling
            // every control.
            RefreshWindowTitle();
        }
       
        /// <summary>
        /// Initializes the main Printer object using values from the LOG VERBOSITY and READ TIMEOUT text boxes
        /// </summary>
        private bool InitPP54Object()
        {
            // Both branches end with the same steps and differ only in which constructor is used.
            // An empty box calls CybeNix(). Other text must parse as an int: "3" gives CybeNix(3),
            // while "abc" returns false. In both cases a new object is built even if one already
            // exists, so calling this again always replaces the previous object.
            if (textBoxLogVerbosity.Text == "")
            {
                // The existing object is handed to DisconnectDevice before its reference is
                // dropped, so the device it was talking to is disconnected through the usual path
                // and not just abandoned.
                if( cybeNix!=null )
                {
                    // DisconnectDevice still works on the current cybeNix, which is why this call
                    // has to come before the field is cleared.
                    DisconnectDevice();
                    // The field is cleared before the constructor runs. If new CybeNix() throws,
                    // cybeNix is then null instead of still pointing at an object that has already
                    // been disconnected.
                    cybeNix = null;
                }
                // No verbosity argument is passed, so the logging level is whatever the
                // parameterless CybeNix constructor sets.
                cybeNix = new CybeNix();
            }
            else
            {
                // Zero is only the initial value the out parameter needs; TryParse overwrites it
                // whether it succeeds or not.
                int logVerbosity = 0;
                // The text is parsed before the old object is touched. For example, "x2" returns
                // false right here, and the current cybeNix and its connection stay exactly as
                // they were.
                if (!int.TryParse(textBoxLogVerbosity.Text, out logVerbosity)) return false;
                // This is the same replacement as in the empty-text branch, reached only after the
                // verbosity text has parsed.
                if (cybeNix != null)
                {
                    // This has to come before the field is cleared, for the same reason as in the
                    // empty-text branch.
                    DisconnectDevice();
                    // The field is cleared before construction, so a constructor that throws
                    // leaves it null.
                    cybeNix = null;
                }
                // The parsed value goes straight to the constructor with no range check here; for
                // example, the text "2" becomes CybeNix(2), and a negative number is passed on
                // unchanged.
                cybeNix = new CybeNix(logVerbosity);
            }

            // Add printerevent event
            cybeNix.printerEventFoundValue +=new EventHandler<Custom.PP54SM.Events.GenericEventArgs>(cybeNix_PrinterEventFoundValue);

            // Each new CybeNix instance has its own event, which is why the subscription just
            // above happens every time an object is created. Callbacks from the new object reach
            // cybeNix_PrinterEventFoundValue. The timeout step is optional: an empty box skips it
            // and keeps the constructor's timeout, and "5000" would call SetReadTimeout(5000).
            if (textBoxReadTimeout.Text != "")
            {
                // Zero is only the initial value the out parameter needs; TryParse overwrites it.
                int readTimeout = 0;
                // By this point the new object is already assigned and subscribed. A false return
                // here does not mean cybeNix was left untouched: it holds the new object with
                // the default timeout.
                if (!int.TryParse(textBoxReadTimeout.Text, out readTimeout)) return false;

                // Any int that parses is applied as given, including zero or a negative value; no
                // limits are checked here.
                cybeNix.SetReadTimeout(readTimeout);
            }

            // True means a new CybeNix object exists, is subscribed and has any requested timeout
            // applied. It does not mean a device is connected, because this method makes no
            // connect call.
            return true;
        }
    }
}
