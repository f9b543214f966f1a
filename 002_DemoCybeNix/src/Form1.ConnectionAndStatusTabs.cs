/*
 * Lists the Ethernet, serial and USB devices the library reports, and opens a connection over the
 * chosen link through the shared cybeNix object. It also reads the printer and I/O status into the
 * check boxes of the status tab. Connection and status calls run on a BackgroundWorker while the
 * shared ww dialog is shown modally. Each worker's completion handler updates the form and then
 * closes ww, which ends ShowDialog and returns control to the form. Printer and I/O status each
 * come in two forms, raw bytes or a flag object, and both forms drive the same set of check boxes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Custom.PP54SM;
using System.ComponentModel;


namespace DemoCybeNix
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Fills the Ethernet drop-down with the devices found within the two timeouts typed by the
        /// user. The enumeration runs directly on the UI thread, so the form does not respond until
        /// EnumEthernetLandaBexs returns.
        /// </summary>
        private void buttonEthDevicesNameSearch_Click(object sender, EventArgs e)
        {
            // Both the list and the typed text are cleared first, so a search that finds nothing
            // leaves no address from an earlier search to connect to.
            textBoxEthernetIP.Items.Clear();
            textBoxEthernetIP.Text = "";
            Int32 searchTimeout, minTimeoutToSearch;

            // The && stops at the first failed parse, so a bad minimum timeout shows the error
            // without reading the search time, and nothing is enumerated.
            if (Int32.TryParse(textBoxMinTimeoutToSearch.Text, out minTimeoutToSearch) && Int32.TryParse(textBoxSearchTime.Text, out searchTimeout))
            {

                List<String> deviceList = CybeNix.EnumEthernetLandaBexs(minTimeoutToSearch, searchTimeout);
                String[] deviceStrippedData;

                foreach (String device in deviceList)
                {
                    // Only the text before the first colon is kept as the item, so any suffix the
                    // library adds after a colon is dropped; an entry with no colon is added
                    // whole.
                    deviceStrippedData = device.Split(':');
                    textBoxEthernetIP.Items.Add(deviceStrippedData[0]);
                }

                // Selecting index 0 also sets the box text, which buttonInitEthComm_Click reads as
                // the address to connect to.
                if (textBoxEthernetIP.Items.Count > 0)
                {
                    textBoxEthernetIP.SelectedIndex = 0;
                }
            }
            else
            {
                MessageBox.Show("Invalid Data", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Refills the serial port drop-down from the library's list, synchronously on the UI
        /// thread; an empty result leaves the list empty and nothing selected.
        /// </summary>
        private void buttonSerialPortNameSearch_Click(object sender, EventArgs e)
        {
            comboBoxSerialPortName.Items.Clear();
            List<String> deviceList = CybeNix.EnumSerialPort();

            foreach (String device in deviceList)
            {
                comboBoxSerialPortName.Items.Add(device);
            }

            // Nothing is selected when the list is empty, so buttonInitSerialComm_Click sees
            // SelectedIndex -1 and refuses to connect.
            if (comboBoxSerialPortName.Items.Count > 0)
            {
                comboBoxSerialPortName.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Same pattern as the serial search, for USB devices; an empty list leaves SelectedIndex
        /// at -1, which buttonInitUSBComm_Click rejects.
        /// </summary>
        private void buttonUSBPortNameSearch_Click(object sender, EventArgs e)
        {
            comboBoxUSBDevices.Items.Clear();
            List<String> deviceList = CybeNix.EnumUSBLandaBexs();

            foreach (String device in deviceList)
            {
                comboBoxUSBDevices.Items.Add(device);
            }

            if (comboBoxUSBDevices.Items.Count > 0)
            {
                comboBoxUSBDevices.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Checks the Ethernet fields, rebuilds the printer object, then connects on a worker
        /// thread while ww blocks the form. The status label changes only if InitEthernetComm
        /// returns without throwing.
        /// </summary>
        private void buttonInitEthComm_Click(object sender, EventArgs e)
        {
            UInt32 EthernetPortNumber;
            Int32 SearchEvents_delay;

            // Short-circuit order matters: TryParse runs only on non-empty text, and both out
            // values are assigned on every path that gets past this check. A port such as "-1" or
            // "abc" fails UInt32.TryParse and stops here.
            if (String.IsNullOrEmpty(textBoxEthernetIP.Text) ||
                String.IsNullOrEmpty(textBoxEthernetPortNumber.Text) ||
                !UInt32.TryParse(textBoxEthernetPortNumber.Text, out EthernetPortNumber) ||
                !Int32.TryParse(textBoxSearchEventsDelay.Text, out SearchEvents_delay))
            {
                MessageBox.Show("Invalid Ethernet Data", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The printer object has to be set up from the settings before any Init*Comm call uses
            // cybeNix.
            if (!InitPP54Object())
            {
                MessageBox.Show("Invalid Settings Data", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // A new worker is made on each click, so handlers from earlier clicks are never
            // attached to it.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (s, args) =>
            {
                try
                {
                    // The values arrive boxed in a List<object>, and an unboxing cast must match
                    // the boxed type exactly. That is why the port was added as the UInt32
                    // variable; a boxed Int32 would throw InvalidCastException at the (UInt32)
                    // cast.
                    List<object> deviceData = args.Argument as List<object>;
                    cybeNix.InitEthernetComm((String)deviceData[0], (UInt32)deviceData[1], (Int32)deviceData[2]);
                    // Result is set on every path, including both catch blocks, so the (bool)
                    // unboxing in the completion handler never sees null.
                    args.Result = true;
                }
                catch (CybeNixException ex)
                {
                    args.Result = false;
                    // This call runs on the worker thread, not the UI thread.
                    ShowCybeNixException(ex);
                }
                catch (Exception ex)
                {
                    args.Result = false;
                    ShowException(ex);
                }
            };

            // When RunWorkerAsync is called from the UI thread, this handler runs on the UI
            // thread, so it can update the label and close ww.
            worker.RunWorkerCompleted += (s, args) =>
            {
                if ((bool)args.Result)
                {
                    // The address is read from the box at completion time; ww is modal in the
                    // meantime, so the user cannot change it. The port comes from the captured
                    // local.
                    labelConnectionStatus.Text = String.Format("Connected Ethernet device to IP {0} port {1}", textBoxEthernetIP.Text, EthernetPortNumber);
                }
                // ww is closed whether or not the connection succeeded; otherwise ShowDialog below
                // would never return.
                ww.Close();
            };

            List<object> device = new List<object>();
            device.Add(textBoxEthernetIP.Text);
            device.Add(EthernetPortNumber);
            device.Add(SearchEvents_delay);
            // The worker is started before ShowDialog because ShowDialog blocks until ww closes.
            // The completion handler is posted to the UI message loop, which the modal loop pumps,
            // so an early finish still closes ww.
            worker.RunWorkerAsync(device);
            ww.ShowDialog(); 
        }

        /// <summary>
        /// Serial version of the Ethernet connect: it requires a selected port and a numeric
        /// search-events delay, and rebuilds the printer object before connecting.
        /// </summary>
        private void buttonInitSerialComm_Click(object sender, EventArgs e)
        {
            Int32 SearchEvents_delay;

            // SelectedIndex is -1 when the list is empty or nothing is chosen. The delay must
            // parse as Int32 so the (Int32) unboxing in the worker matches.
            if (comboBoxSerialPortName.SelectedIndex < 0 || !Int32.TryParse(textBoxSearchEventsDelay.Text, out SearchEvents_delay))
            {
                MessageBox.Show("Invalid Data", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (!InitPP54Object())
            {
                MessageBox.Show("Invalid Settings Data", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (s, args) =>
            {
                try
                {
                    List<object> deviceData = args.Argument as List<object>;
                    // The port name is the combo box text captured before the worker started, so
                    // the worker never touches the control.
                    cybeNix.InitSerialComm((String)deviceData[0], (Int32)deviceData[1]);
                    args.Result = true;
                }
                catch (CybeNixException ex)
                {
                    args.Result = false;
                    ShowCybeNixException(ex);
                }
                catch (Exception ex)
                {
                    args.Result = false;
                    ShowException(ex);
                }
            };

            worker.RunWorkerCompleted += (s, args) =>
            {
                if ((bool)args.Result)
                {
                    // The label is set only when InitSerialComm returned without throwing; on
                    // failure the previous label text stays.
                    labelConnectionStatus.Text = String.Format("Connected device to serial port {0}", comboBoxSerialPortName.Text);
                }
                ww.Close();
            };

            List<object> device = new List<object>();
            device.Add(comboBoxSerialPortName.Text);
            device.Add(SearchEvents_delay);
            worker.RunWorkerAsync(device);
            ww.ShowDialog();
        }

        /// <summary>
        /// USB version of the same connect flow, keyed by the device string chosen in
        /// comboBoxUSBDevices.
        /// </summary>
        private void buttonInitUSBComm_Click(object sender, EventArgs e)
        {
            Int32 SearchEvents_delay;

            if (comboBoxUSBDevices.SelectedIndex < 0 || !Int32.TryParse(textBoxSearchEventsDelay.Text, out SearchEvents_delay))
            {
                MessageBox.Show("Invalid USB Data", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (!InitPP54Object())
            {
                MessageBox.Show("Invalid Settings Data", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (s, args) =>
            {
                try
                {
                    List<object> deviceData = args.Argument as List<object>;
                    // The order of the list entries must match these indexes: [0] is the device
                    // text and [1] is the boxed Int32 delay added below.
                    cybeNix.InitUsbComm((String)deviceData[0], (Int32)deviceData[1]);
                    args.Result = true;
                }
                catch (CybeNixException ex)
                {
                    args.Result = false;
                    ShowCybeNixException(ex);
                }
                catch (Exception ex)
                {
                    args.Result = false;
                    ShowException(ex);
                }
            };

            worker.RunWorkerCompleted += (s, args) =>
            {
                if ((bool)args.Result)
                {
                    labelConnectionStatus.Text = String.Format("Connected USB device {0}", comboBoxUSBDevices.Text);
                }
                // ww is closed on success and on failure alike, ending the modal wait in this
                // handler.
                ww.Close();
            };

            List<object> device = new List<object>();
            device.Add(comboBoxUSBDevices.Text);
            device.Add(SearchEvents_delay);
            worker.RunWorkerAsync(device);
            ww.ShowDialog();
        }

        /// <summary>
        /// Delegates to DisconnectDevice.
        /// </summary>
        private void buttonDisconnect_Click(object sender, EventArgs e)
        {
            DisconnectDevice();
        }

        /// <summary>
        /// Binds each status combo box to every value of its enum, so the user can pick only
        /// defined OutputStatus and OutputState values.
        /// </summary>
        private void LoadStatusTabData()
        {
            comboBoxOutputStatus.DataSource = Enum.GetValues(typeof(CybeNix.OutputStatus));
            comboBoxOutputState.DataSource = Enum.GetValues(typeof(CybeNix.OutputState));
        }

        /// <summary>
        /// Unchecks every printer status box. This is needed because FillPrinterStatusCheck only
        /// sets boxes to true, so without it flags from an earlier read would stay checked.
        /// </summary>
        private void CleanPrinterStatusCheck()
        {
            checkBoxSTS_3_0.Checked = false;
            checkBoxSTS_3_1.Checked = false;
            checkBoxSTS_3_2.Checked = false;
            checkBoxSTS_3_3.Checked = false;
            checkBoxSTS_3_4.Checked = false;
            checkBoxSTS_3_5.Checked = false;
            checkBoxSTS_3_6.Checked = false;
            checkBoxSTS_3_7.Checked = false;
            checkBoxSTS_4_0.Checked = false;
            checkBoxSTS_4_1.Checked = false;
            checkBoxSTS_4_2.Checked = false;
            checkBoxSTS_4_3.Checked = false;
            checkBoxSTS_4_4.Checked = false;
            checkBoxSTS_4_5.Checked = false;
            checkBoxSTS_5_0.Checked = false;
            checkBoxSTS_5_1.Checked = false;
            checkBoxSTS_5_2.Checked = false;
            checkBoxSTS_5_3.Checked = false;
            checkBoxSTS_5_4.Checked = false;
            checkBoxSTS_5_5.Checked = false;
            checkBoxSTS_5_6.Checked = false;
            checkBoxSTS_5_7.Checked = false;
            checkBoxSTS_6_0.Checked = false;
            checkBoxSTS_6_1.Checked = false;
            checkBoxSTS_6_2.Checked = false;
            checkBoxSTS_6_3.Checked = false;
            checkBoxSTS_6_4.Checked = false;
            checkBoxSTS_6_5.Checked = false;
            checkBoxSTS_6_6.Checked = false;
            checkBoxSTS_6_7.Checked = false;
            checkBoxSTS_7_0.Checked = false;
            checkBoxSTS_7_1.Checked = false;
            checkBoxSTS_7_2.Checked = false;
            checkBoxSTS_9_0.Checked = false;
            checkBoxSTS_9_1.Checked = false;
            checkBoxSTS_9_2.Checked = false;
            checkBoxSTS_9_3.Checked = false;
            checkBoxSTS_9_4.Checked = false;
            checkBoxSTS_9_5.Checked = false;
            checkBoxSTS_9_6.Checked = false;
            checkBoxSTS_9_7.Checked = false;
            checkBoxSTS_10_0.Checked = false;
            checkBoxSTS_10_1.Checked = false;
            checkBoxSTS_10_2.Checked = false;
            checkBoxSTS_10_3.Checked = false;
            checkBoxSTS_10_4.Checked = false;
            checkBoxSTS_10_5.Checked = false;
            checkBoxSTS_10_6.Checked = false;
            checkBoxSTS_10_7.Checked = false;
            checkBoxSTS_11_0.Checked = false;
            checkBoxSTS_11_1.Checked = false;
            checkBoxSTS_12_5.Checked = false;
            checkBoxSTS_12_6.Checked = false;
            checkBoxSTS_12_7.Checked = false;
        }

        /// <summary>
        /// Unchecks all nine I/O boxes, for the same reason: FillIOStatusCheck never clears a box.
        /// </summary>
        private void CleanIOStatusCheck()
        {
            checkBoxIOSTS_1_0.Checked = false;
            checkBoxIOSTS_1_1.Checked = false;
            checkBoxIOSTS_1_2.Checked = false;
            checkBoxIOSTS_1_3.Checked = false;
            checkBoxIOSTS_1_4.Checked = false;
            checkBoxIOSTS_2_0.Checked = false;
            checkBoxIOSTS_2_1.Checked = false;
            checkBoxIOSTS_2_2.Checked = false;
            checkBoxIOSTS_2_3.Checked = false;
        }

        /// <summary>
        /// Maps status bits to boxes named checkBoxSTS_N_B, where N is the array index plus one and
        /// B is the bit number. PrinterStatus[2] = 0x05 has bits 0 and 2 set, so checkBoxSTS_3_0
        /// and checkBoxSTS_3_2 are checked. Indexes 0, 1 and 7 are not read. The array needs at
        /// least 12 elements or an IndexOutOfRangeException is thrown.
        /// </summary>
        private void FillPrinterStatusCheck(byte[] PrinterStatus)
        {
            if ((PrinterStatus[2] & 0x01) != 0) checkBoxSTS_3_0.Checked = true;
            if ((PrinterStatus[2] & 0x02) != 0) checkBoxSTS_3_1.Checked = true;
            if ((PrinterStatus[2] & 0x04) != 0) checkBoxSTS_3_2.Checked = true;
            if ((PrinterStatus[2] & 0x08) != 0) checkBoxSTS_3_3.Checked = true;
            if ((PrinterStatus[2] & 0x10) != 0) checkBoxSTS_3_4.Checked = true;
            if ((PrinterStatus[2] & 0x20) != 0) checkBoxSTS_3_5.Checked = true;
            if ((PrinterStatus[2] & 0x40) != 0) checkBoxSTS_3_6.Checked = true;
            if ((PrinterStatus[2] & 0x80) != 0) checkBoxSTS_3_7.Checked = true;

            // Only bits 0 to 5 of this byte have boxes; bits 6 and 7 are ignored.
            if ((PrinterStatus[3] & 0x01) != 0) checkBoxSTS_4_0.Checked = true;
            if ((PrinterStatus[3] & 0x02) != 0) checkBoxSTS_4_1.Checked = true;
            if ((PrinterStatus[3] & 0x04) != 0) checkBoxSTS_4_2.Checked = true;
            if ((PrinterStatus[3] & 0x08) != 0) checkBoxSTS_4_3.Checked = true;
            if ((PrinterStatus[3] & 0x10) != 0) checkBoxSTS_4_4.Checked = true;
            if ((PrinterStatus[3] & 0x20) != 0) checkBoxSTS_4_5.Checked = true;

            if ((PrinterStatus[4] & 0x01) != 0) checkBoxSTS_5_0.Checked = true;
            if ((PrinterStatus[4] & 0x02) != 0) checkBoxSTS_5_1.Checked = true;
            if ((PrinterStatus[4] & 0x04) != 0) checkBoxSTS_5_2.Checked = true;
            if ((PrinterStatus[4] & 0x08) != 0) checkBoxSTS_5_3.Checked = true;
            if ((PrinterStatus[4] & 0x10) != 0) checkBoxSTS_5_4.Checked = true;
            if ((PrinterStatus[4] & 0x20) != 0) checkBoxSTS_5_5.Checked = true;
            if ((PrinterStatus[4] & 0x40) != 0) checkBoxSTS_5_6.Checked = true;
            if ((PrinterStatus[4] & 0x80) != 0) checkBoxSTS_5_7.Checked = true;

            if ((PrinterStatus[5] & 0x01) != 0) checkBoxSTS_6_0.Checked = true;
            if ((PrinterStatus[5] & 0x02) != 0) checkBoxSTS_6_1.Checked = true;
            if ((PrinterStatus[5] & 0x04) != 0) checkBoxSTS_6_2.Checked = true;
            if ((PrinterStatus[5] & 0x08) != 0) checkBoxSTS_6_3.Checked = true;
            if ((PrinterStatus[5] & 0x10) != 0) checkBoxSTS_6_4.Checked = true;
            if ((PrinterStatus[5] & 0x20) != 0) checkBoxSTS_6_5.Checked = true;
            if ((PrinterStatus[5] & 0x40) != 0) checkBoxSTS_6_6.Checked = true;
            if ((PrinterStatus[5] & 0x80) != 0) checkBoxSTS_6_7.Checked = true;

            // Only the low three bits of byte index 6 are shown. The next group jumps to index 8,
            // so index 7 has no boxes.
            if ((PrinterStatus[6] & 0x01) != 0) checkBoxSTS_7_0.Checked = true;
            if ((PrinterStatus[6] & 0x02) != 0) checkBoxSTS_7_1.Checked = true;
            if ((PrinterStatus[6] & 0x04) != 0) checkBoxSTS_7_2.Checked = true;

            if ((PrinterStatus[8] & 0x01) != 0) checkBoxSTS_9_0.Checked = true;
            if ((PrinterStatus[8] & 0x02) != 0) checkBoxSTS_9_1.Checked = true;
            if ((PrinterStatus[8] & 0x04) != 0) checkBoxSTS_9_2.Checked = true;
            if ((PrinterStatus[8] & 0x08) != 0) checkBoxSTS_9_3.Checked = true;
            if ((PrinterStatus[8] & 0x10) != 0) checkBoxSTS_9_4.Checked = true;
            if ((PrinterStatus[8] & 0x20) != 0) checkBoxSTS_9_5.Checked = true;
            if ((PrinterStatus[8] & 0x40) != 0) checkBoxSTS_9_6.Checked = true;
            if ((PrinterStatus[8] & 0x80) != 0) checkBoxSTS_9_7.Checked = true;

            if ((PrinterStatus[9] & 0x01) != 0) checkBoxSTS_10_0.Checked = true;
            if ((PrinterStatus[9] & 0x02) != 0) checkBoxSTS_10_1.Checked = true;
            if ((PrinterStatus[9] & 0x04) != 0) checkBoxSTS_10_2.Checked = true;
            if ((PrinterStatus[9] & 0x08) != 0) checkBoxSTS_10_3.Checked = true;
            if ((PrinterStatus[9] & 0x10) != 0) checkBoxSTS_10_4.Checked = true;
            if ((PrinterStatus[9] & 0x20) != 0) checkBoxSTS_10_5.Checked = true;
            if ((PrinterStatus[9] & 0x40) != 0) checkBoxSTS_10_6.Checked = true;
            if ((PrinterStatus[9] & 0x80) != 0) checkBoxSTS_10_7.Checked = true;

            if ((PrinterStatus[10] & 0x01) != 0) checkBoxSTS_11_0.Checked = true;
            if ((PrinterStatus[10] & 0x02) != 0) checkBoxSTS_11_1.Checked = true;

            // Of the last byte read, only bits 5 to 7 have boxes.
            if ((PrinterStatus[11] & 0x20) != 0) checkBoxSTS_12_5.Checked = true;
            if ((PrinterStatus[11] & 0x40) != 0) checkBoxSTS_12_6.Checked = true;
            if ((PrinterStatus[11] & 0x80) != 0) checkBoxSTS_12_7.Checked = true;
        }

        /// <summary>
        /// Flag-object version of the printer status view. It assigns each box directly, true or
        /// false, so unlike the byte version it does not depend on an earlier clear. Each property
        /// goes to the box of the bit the byte version uses at that position.
        /// </summary>
        private void FillPrinterStatusCheckClass(GalriToStatus PrinterStatus)
        {
            checkBoxSTS_3_0.Checked = PrinterStatus.IDLE_STATE;
            checkBoxSTS_3_1.Checked = PrinterStatus.READ_TICKET_EN;
            checkBoxSTS_3_2.Checked = PrinterStatus.COMMAND_IN_PROGRESS;
            checkBoxSTS_3_3.Checked = PrinterStatus.ALARM_IN_PROGRESS;
            checkBoxSTS_3_4.Checked = PrinterStatus.SCRIPT_IN_PROGRESS;
            checkBoxSTS_3_5.Checked = PrinterStatus.FEED_1_EN;
            checkBoxSTS_3_6.Checked = PrinterStatus.FEED_2_EN;
            checkBoxSTS_3_7.Checked = PrinterStatus.JAM_RECOVERED;

            checkBoxSTS_4_0.Checked = PrinterStatus.MOTOR_M1;
            checkBoxSTS_4_1.Checked = PrinterStatus.MOTOR_M2;
            checkBoxSTS_4_2.Checked = PrinterStatus.MOTOR_M3;
            checkBoxSTS_4_3.Checked = PrinterStatus.MOTOR_M4;
            checkBoxSTS_4_4.Checked = PrinterStatus.MOTOR_M6;
            checkBoxSTS_4_5.Checked = PrinterStatus.MOTOR_M7;

            checkBoxSTS_5_0.Checked = PrinterStatus.TICKET_SENS_1;
            checkBoxSTS_5_1.Checked = PrinterStatus.TICKET_SENS_2;
            checkBoxSTS_5_2.Checked = PrinterStatus.TICKET_SENS_3;
            checkBoxSTS_5_3.Checked = PrinterStatus.TICKET_SENS_4;
            checkBoxSTS_5_4.Checked = PrinterStatus.TICKET_SENS_5;
            checkBoxSTS_5_5.Checked = PrinterStatus.TICKET_SENS_6;
            checkBoxSTS_5_6.Checked = PrinterStatus.TICKET_SENS_7;
            checkBoxSTS_5_7.Checked = PrinterStatus.TICKET_SENS_8;

            checkBoxSTS_6_0.Checked = PrinterStatus.TICKET_SENS_9;
            checkBoxSTS_6_1.Checked = PrinterStatus.TICKET_SENS_10;
            checkBoxSTS_6_2.Checked = PrinterStatus.TICKET_SENS_11;
            checkBoxSTS_6_3.Checked = PrinterStatus.TICKET_SENS_12;
            checkBoxSTS_6_4.Checked = PrinterStatus.TICKET_SENS_13;
            checkBoxSTS_6_5.Checked = PrinterStatus.BASCULA_DOWN_FORC_1;
            checkBoxSTS_6_6.Checked = PrinterStatus.COVER_PRES_FORC_2;
            checkBoxSTS_6_7.Checked = PrinterStatus.TICKET_PARK_SLOT_1;

            checkBoxSTS_7_0.Checked = PrinterStatus.TICKET_PARK_SLOT_2;
            checkBoxSTS_7_1.Checked = PrinterStatus.TICKET_PARK_RFID_1;
            checkBoxSTS_7_2.Checked = PrinterStatus.TICKET_PARK_RFID_2;

            checkBoxSTS_9_0.Checked = PrinterStatus.PAPER_NOT_PRES;
            checkBoxSTS_9_1.Checked = PrinterStatus.NEAR_PAPER_END;
            checkBoxSTS_9_2.Checked = PrinterStatus.COVER_OPEN;
            checkBoxSTS_9_3.Checked = PrinterStatus.HEAD_TEMP_ERR;
            checkBoxSTS_9_4.Checked = PrinterStatus.RECEPTION_ERR;
            checkBoxSTS_9_5.Checked = PrinterStatus.POWER_ERR;
            checkBoxSTS_9_6.Checked = PrinterStatus.COMMAND_ERR;
            checkBoxSTS_9_7.Checked = PrinterStatus.CUTTER_ERR;

            checkBoxSTS_10_0.Checked = PrinterStatus.HEAD_ERR;
            checkBoxSTS_10_1.Checked = PrinterStatus.BASCULA_ERR;
            checkBoxSTS_10_2.Checked = PrinterStatus.PAPER_JAM_FEEDER;
            checkBoxSTS_10_3.Checked = PrinterStatus.PAPER_JAM_OTB_2;
            checkBoxSTS_10_4.Checked = PrinterStatus.PAPER_JAM_PARK_1;
            checkBoxSTS_10_5.Checked = PrinterStatus.PAPER_JAM_PARK_2;
            checkBoxSTS_10_6.Checked = PrinterStatus.NEAR_PAPER_END_FEED;
            checkBoxSTS_10_7.Checked = PrinterStatus.PAPER_JAM_FEED_1;

            checkBoxSTS_11_0.Checked = PrinterStatus.PAPER_JAM_FEED_2;
            checkBoxSTS_11_1.Checked = PrinterStatus.LAST_TICKET;

            checkBoxSTS_12_5.Checked = PrinterStatus.RAM_ERR;
            checkBoxSTS_12_6.Checked = PrinterStatus.EXT_MEMORY_ERR;
            checkBoxSTS_12_7.Checked = PrinterStatus.FPGA_ERR;
        }

        /// <summary>
        /// Index 0 feeds the IOSTS_1 boxes (bits 0 to 4) and index 1 feeds the IOSTS_2 boxes (bits
        /// 0 to 3). IOStatus = {0x11, 0x08} checks IOSTS_1_0, IOSTS_1_4 and IOSTS_2_3. The array
        /// needs at least two elements.
        /// </summary>
        private void FillIOStatusCheck(byte[] IOStatus)
        {
            if ((IOStatus[0] & 0x01) != 0) checkBoxIOSTS_1_0.Checked = true;
            if ((IOStatus[0] & 0x02) != 0) checkBoxIOSTS_1_1.Checked = true;
            if ((IOStatus[0] & 0x04) != 0) checkBoxIOSTS_1_2.Checked = true;
            if ((IOStatus[0] & 0x08) != 0) checkBoxIOSTS_1_3.Checked = true;
            if ((IOStatus[0] & 0x10) != 0) checkBoxIOSTS_1_4.Checked = true;

            if ((IOStatus[1] & 0x01) != 0) checkBoxIOSTS_2_0.Checked = true;
            if ((IOStatus[1] & 0x02) != 0) checkBoxIOSTS_2_1.Checked = true;
            if ((IOStatus[1] & 0x04) != 0) checkBoxIOSTS_2_2.Checked = true;
            if ((IOStatus[1] & 0x08) != 0) checkBoxIOSTS_2_3.Checked = true;
        }

        /// <summary>
        /// Flag-object version of the I/O view; INPUT_1 to INPUT_5 and OUTPUT_1 to OUTPUT_4 fill
        /// the same boxes as the byte version, and each box is set to true or false.
        /// </summary>
        private void FillIOStatusCheckClass(GalriToIOStatus IOStatus)
        {
            checkBoxIOSTS_1_0.Checked = IOStatus.INPUT_1;
            checkBoxIOSTS_1_1.Checked = IOStatus.INPUT_2;
            checkBoxIOSTS_1_2.Checked = IOStatus.INPUT_3;
            checkBoxIOSTS_1_3.Checked = IOStatus.INPUT_4;
            checkBoxIOSTS_1_4.Checked = IOStatus.INPUT_5;

            checkBoxIOSTS_2_0.Checked = IOStatus.OUTPUT_1;
            checkBoxIOSTS_2_1.Checked = IOStatus.OUTPUT_2;
            checkBoxIOSTS_2_2.Checked = IOStatus.OUTPUT_3;
            checkBoxIOSTS_2_3.Checked = IOStatus.OUTPUT_4;
        }

        /// <summary>
        /// Reads raw printer status on a worker while ww is shown, then ticks the boxes for the set
        /// bits.
        /// </summary>
        private void buttonGetDeviceStatus_Click(object sender, EventArgs e)
        {
            byte[] PrinterStatus;
            BackgroundWorker worker = new BackgroundWorker();

            // The boxes are cleared before the read starts, so a read that throws leaves them all
            // unchecked rather than showing old flags.
            CleanPrinterStatusCheck();

            worker.DoWork += (s, args) =>
            {
                try
                {
                    // Result is assigned only on success. A catch below leaves it null, and the
                    // completion handler uses that to skip filling.
                    args.Result = cybeNix.GetPrinterStatus();
                }
                catch (CybeNixException ex)
                {
                    ShowCybeNixException(ex);
                }
                catch (GalriToErrorException ex)
                {
                    ShowGalriToErrorException(ex);
                }
                catch (Exception ex)
                {
                    ShowException(ex);
                }
            };

            worker.RunWorkerCompleted += (s, args) =>
            {
                if (args.Result != null)
                {
                    // The cast succeeds only if GetPrinterStatus returns a byte[]; any other type
                    // would throw here on the UI thread.
                    PrinterStatus = (byte[])args.Result;
                    FillPrinterStatusCheck(PrinterStatus);
                }
                ww.Close();
            };
            worker.RunWorkerAsync();
            ww.ShowDialog();
        }


        /// <summary>
        /// Same flow as buttonGetDeviceStatus_Click, but it reads the status as a GalriToStatus
        /// object and fills the same boxes through FillPrinterStatusCheckClass.
        /// </summary>
        private void buttonGetDeviceStatusClass_Click(object sender, EventArgs e)
        {
            GalriToStatus PrinterStatus;
            BackgroundWorker worker = new BackgroundWorker();

            // The boxes are cleared first so that a failed read shows nothing checked; on success
            // the fill then sets every box anyway.
            CleanPrinterStatusCheck();

            worker.DoWork += (s, args) =>
            {
                try
                {
                    args.Result = cybeNix.GetPrinterStatusClass();
                }
                catch (CybeNixException ex)
                {
                    ShowCybeNixException(ex);
                }
                catch (GalriToErrorException ex)
                {
                    ShowGalriToErrorException(ex);
                }
                catch (Exception ex)
                {
                    ShowException(ex);
                }
            };

            worker.RunWorkerCompleted += (s, args) =>
            {
                // A null Result means one of the catch blocks ran, so the boxes stay cleared.
                if (args.Result != null)
                {
                    PrinterStatus = (GalriToStatus)args.Result;
                    FillPrinterStatusCheckClass(PrinterStatus);
                }
                ww.Close();
            };
            worker.RunWorkerAsync();
            ww.ShowDialog();
        }
        /// <summary>
        /// Reads raw I/O status on a worker and ticks the I/O boxes whose bits are set in the first
        /// two bytes.
        /// </summary>
        private void buttonGetIoStatus_Click(object sender, EventArgs e)
        {
            byte[] IOStatus;
            BackgroundWorker worker = new BackgroundWorker();

            // This clear is required, because FillIOStatusCheck only ever checks boxes.
            CleanIOStatusCheck();

            worker.DoWork += (s, args) =>
            {
                try
                {
                    args.Result = cybeNix.GetIOStatus();
                }
                catch (CybeNixException ex)
                {
                    ShowCybeNixException(ex);
                }
                catch (GalriToErrorException ex)
                {
                    ShowGalriToErrorException(ex);
                }
                catch (Exception ex)
                {
                    ShowException(ex);
                }
            };

            worker.RunWorkerCompleted += (s, args) =>
            {
                // The byte fill runs only when the read returned a value; otherwise the cleared
                // boxes stay as they are.
                if (args.Result != null)
                {
                    IOStatus = (byte[])args.Result;
                    FillIOStatusCheck(IOStatus);
                }
                ww.Close();
            };
            worker.RunWorkerAsync();
            ww.ShowDialog();
        }

        /// <summary>
        /// Object version of the I/O read; it uses the same worker, ww and null-result pattern as
        /// the other status handlers.
        /// </summary>
        private void buttonGetIoStatusClass_Click(object sender, EventArgs e)
        {
            GalriToIOStatus IOStatus;
            BackgroundWorker worker = new BackgroundWorker();

            CleanIOStatusCheck();

            worker.DoWork += (s, args) =>
            {
                try
                {
                    args.Result = cybeNix.GetIOStatusClass();
                }
                catch (CybeNixException ex)
                {
                    ShowCybeNixException(ex);
                }
                catch (GalriToErrorException ex)
                {
                    ShowGalriToErrorException(ex);
                }
                catch (Exception ex)
                {
                    ShowException(ex);
                }
            };

            worker.RunWorkerCompleted += (s, args) =>
            {
                if (args.Result != null)
                {
                    IOStatus = (GalriToIOStatus)args.Result;
                    FillIOStatusCheckClass(IOStatus);
                }
                // ww is closed on every path, including failed reads, so ShowDialog below always
                // returns.
                ww.Close();
            };
            worker.RunWorkerAsync();
            ww.ShowDialog();
        }
    }
}
