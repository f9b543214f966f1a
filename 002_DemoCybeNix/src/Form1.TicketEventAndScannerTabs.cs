/*
 * Drives the device from the ticket, scanner, event and file-selection tabs of the form. Most
 * button handlers read their inputs from controls on the UI thread and pass them to a
 * BackgroundWorker whose DoWork calls one cybeNix method, and they call ww.ShowDialog until
 * RunWorkerCompleted calls ww.Close. A handler's inputs travel as the single RunWorkerAsync
 * argument: one enum, a byte mask, a SearchAreaSettings, or a List<Object> whose indices DoWork
 * reads back in the order they were added. Results come back through args.Result and are written
 * to text boxes in the completed handler, which runs on the UI thread. The Load*TabData methods
 * fill combo boxes and the barcode-type list from CybeNix enums, so SelectedItem casts straight
 * back to those enums.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using Custom.PP54SM;
using Custom.PP54SM.Events;
using System.Linq;

namespace DemoCybeNix
{
    public partial class Form1:Form
    {       
        private void buttonSetIoStatus_Click(object sender, EventArgs e)
        {
            // Every device command in this form follows the same pattern. The call runs in DoWork
            // on a pool thread, and RunWorkerAsync is started before the modal ww.ShowDialog,
            // which blocks input until RunWorkerCompleted closes it on the UI thread. Exceptions
            // are caught inside DoWork, so the completed handler always runs and the wait window
            // always closes.
            BackgroundWorker bw = new BackgroundWorker();
            // A blank or non-numeric timeout box leaves nTimeout at 0, because int.TryParse writes
            // 0 when it fails; both "" and "abc" send a timeout of 0 to SetIOStatus.
            int nTimeout = 0;
            int.TryParse(textBoxSetOutTimeout.Text, out nTimeout);

            bw.DoWork += new DoWorkEventHandler((s, args) =>
            {
                try
                {
                    // The indices must match the Add calls below: 0 is the status enum, 1 the
                    // state enum and 2 the boxed timeout, which unboxes only as int.
                    List<Object> mylist = args.Argument as List<Object>;
                    cybeNix.SetIOStatus((CybeNix.OutputStatus)mylist[0], (CybeNix.OutputState)mylist[1], (int)mylist[2]);
                }
                catch (CybeNixException exc)
                {
                    ShowCybeNixException(exc);
                }
                catch (GalriToErrorException exc)
                {
                    ShowGalriToErrorException(exc);
                }
                catch (Exception exc)
                {
                    ShowException(exc);
                }
            });
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((s, args) =>
            {
                if (args.Result != null)
                {
                    byte[] stateOfInOut = (byte[])args.Result;
                    FillIOStatusCheck(stateOfInOut);
                }
                ww.Close();
            });
            // The controls are read here on the UI thread, before the worker starts, so DoWork
            // never touches a control; the list packs the three values into RunWorkerAsync's one
            // argument.
            List<Object> arguments = new List<Object>();
            arguments.Add(comboBoxOutputStatus.SelectedItem);
            arguments.Add(comboBoxOutputState.SelectedItem);
            arguments.Add(nTimeout);
            bw.RunWorkerAsync(arguments);

            // RunWorkerCompleted is posted to the UI thread, so it can only run once ShowDialog's
            // message loop is pumping; even a very fast device call cannot close the window before
            // it opens.
            ww.ShowDialog();
        }

        #region Ticket management tab events
        /// <summary>
        /// Each DataSource gets a fresh array from its own Enum.GetValues call. Because of that,
        /// combos on the same enum, such as the two FeederNumber or two ParkChannel boxes, keep
        /// separate selections instead of sharing one position through the form's binding context.
        /// The items are boxed enum values, which is why the click handlers cast SelectedItem
        /// straight to the enum type.
        /// </summary>
        private void LoadTicketManagementTabData()
        {
            comboBoxDualFeederLoadSelection.DataSource = Enum.GetValues(typeof(CybeNix.FeederNumber));
            comboBoxEjectionChannel.DataSource = Enum.GetValues(typeof(CybeNix.EjectionChannel));
            comboBoxEjectDirectionAfterReset.DataSource = Enum.GetValues(typeof(CybeNix.EjectDirectionAfterReset));
            comboBoxFeederSelectionAferUnload.DataSource = Enum.GetValues(typeof(CybeNix.FeederNumber));
            comboBoxParkChannel.DataSource = Enum.GetValues(typeof(CybeNix.ParkChannel));
            comboBoxResumeParkChannel.DataSource = Enum.GetValues(typeof(CybeNix.ParkChannel));
            comboBoxFrontalLoadMode.DataSource = Enum.GetValues(typeof(CybeNix.FrontalLoadMode));
            comboBoxPrintFeed.DataSource = Enum.GetValues(typeof(CybeNix.FeedBeforePrinting));
            comboBoxPrintLayoutOrientation.DataSource = Enum.GetValues(typeof(CybeNix.LayoutOrientation));
            comboBoxVerifyFeed.DataSource = Enum.GetValues(typeof(CybeNix.FeedBeforePrinting));
            comboBoxVerifyLayoutOrientation.DataSource = Enum.GetValues(typeof(CybeNix.LayoutOrientation));
        }

        /// <summary>
        /// Passes the single FeederNumber chosen in comboBoxDualFeederLoadSelection directly as the
        /// worker argument, so no argument list is needed.
        /// </summary>
        private void buttonDualFeederLoad_Click(object sender, EventArgs e)
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler((s, args) =>
                {
                    try
                    {
                        // args.Argument is the boxed SelectedItem read on the UI thread; with no
                        // item selected it is null, the unboxing cast throws, and the general
                        // catch reports it.
                        CybeNix.FeederNumber number = (CybeNix.FeederNumber)args.Argument;
                        cybeNix.LoadFromDualFeeder(number);
                    }
                    catch (CybeNixException exc)
                    {
                        ShowCybeNixException(exc);
                    }
                    catch (GalriToErrorException exc)
                    {
                        ShowGalriToErrorException(exc);
                    }
                    catch (Exception exc)
                    {
                        ShowException(exc);
                    }
                });
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((s, args) =>
                {
                    ww.Close();
                });

            bw.RunWorkerAsync(comboBoxDualFeederLoadSelection.SelectedItem);
            ww.ShowDialog();
        }

        /// <summary>
        /// Follows the same single-argument pattern as the dual-feeder load, with the channel taken
        /// from comboBoxEjectionChannel.
        /// </summary>
        private void buttonEject_Click(object sender, EventArgs e)
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler((s, args) =>
            {
                try
                {
                    CybeNix.EjectionChannel eject = (CybeNix.EjectionChannel)args.Argument;
                    cybeNix.EjectTicket(eject);
                }
                catch (CybeNixException exc)
                {
                    ShowCybeNixException(exc);
                }
                catch (GalriToErrorException exc)
                {
                    ShowGalriToErrorException(exc);
                }
                catch (Exception exc)
                {
                    ShowException(exc);
                }
            });
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((s, args) =>
            {
                ww.Close();
            });

            bw.RunWorkerAsync(comboBoxEjectionChannel.SelectedItem);
            ww.ShowDialog();
        }

        /// <summary>
        /// FeedTicket takes no input, so RunWorkerAsync is called with no argument and
        /// args.Argument is never read.
        /// </summary>
        private void buttonFeed_Click(object sender, EventArgs e)
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler((s, args) =>
            {
                try
                {
                    cybeNix.FeedTicket();
                }
                catch (CybeNixException exc)
                {
                    ShowCybeNixException(exc);
                }
                catch (GalriToErrorException exc)
                {
                    ShowGalriToErrorException(exc);
                }
                catch (Exception exc)
                {
                    ShowException(exc);
                }
            });
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((s, args) =>
            {
                ww.Close();
            });

            bw.RunWorkerAsync();
            ww.ShowDialog();
        }

        /// <summary>
        /// Resets the device with the direction from comboBoxEjectDirectionAfterReset and the
        /// reconnection timeout typed by the user, packed as a two-entry list.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            BackgroundWorker bw = new BackgroundWorker();
            int nTimeout = 0;
            // A timeout that does not parse is sent as 0; an empty box gives
            // ResetDevice(direction, 0).
            int.TryParse(textBoxReconnectionTimeoutAfterResetCommand.Text, out nTimeout);
            bw.DoWork += new DoWorkEventHandler((s, args) =>
            {
                try
                {
                    // Index 0 is the eject direction and index 1 the boxed timeout, in the order
                    // they are added below.
                    List<Object> mylist = args.Argument as List<Object>;
                    cybeNix.ResetDevice((CybeNix.EjectDirectionAfterReset)mylist[0], (int)mylist[1]);
                }
                catch (CybeNixException exc)
                {
                    ShowCybeNixException(exc);
                }
                catch (GalriToErrorException exc)
                {
                    ShowGalriToErrorException(exc);
                }
                catch (Exception exc)
                {
                    ShowException(exc);
                }
            });
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((s, args) =>
            {
                ww.Close();
            });

            List<Object> arguments = new List<Object>();
            arguments.Add(comboBoxEjectDirectionAfterReset.SelectedItem);
            arguments.Add(nTimeout);
            bw.RunWorkerAsync(arguments);
            ww.ShowDialog();
        }

        /// <summary>
        /// Unloads paper from the feeder chosen in comboBoxFeederSelectionAferUnload, passed as the
        /// single worker argument.
        /// </summary>
        private void buttonUnload_Click(object sender, EventArgs e)
        {
            BackgroundWorker bw = new BackgroundWorker(); 
            bw.DoWork += new DoWorkEventHandler((s, args) =>
                {
                    try
                    {
                        cybeNix.UnloadPaper((CybeNix.FeederNumber)args.Argument);
                    }
                    catch (CybeNixException exc)
                    {
                        ShowCybeNixException(exc);
                    }
                    catch (GalriToErrorException exc)
                    {
                        ShowGalriToErrorException(exc);
                    }
                    catch (Exception exc)
                    {
                        ShowException(exc);
                    }
                });
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((s, args) =>
                {
                    ww.Close();
                });

            bw.RunWorkerAsync(comboBoxFeederSelectionAferUnload.SelectedItem);
            ww.ShowDialog();
        }

        /// <summary>
        /// Parks using the channel from comboBoxParkChannel, which is bound separately from the
        /// resume combo although both list ParkChannel.
        /// </summary>
        private void buttonPark_Click(object sender, EventArgs e)
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler((s, args) =>
            {
                try
                {
                    cybeNix.ParkTicket((CybeNix.ParkChannel)args.Argument);
                }
                catch (CybeNixException exc)
                {
                    ShowCybeNixException(exc);
                }
                catch (GalriToErrorException exc)
                {
                    ShowGalriToErrorException(exc);
                }
                catch (Exception exc)
                {
                    ShowException(exc);
                }
            });
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((s, args) =>
                {
                    ww.Close();
                });

            bw.RunWorkerAsync(comboBoxParkChannel.SelectedItem);
            ww.ShowDialog();
        }

        /// <summary>
        /// Resumes from the channel chosen in comboBoxResumeParkChannel, independently of the park
        /// selection.
        /// </summary>
        private void buttonResume_Click(object sender, EventArgs e)
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler((s, args) =>
            {
                try
                {
                    cybeNix.ResumeTicket((CybeNix.ParkChannel)args.Argument);
                }
                catch (CybeNixException exc)
                {
                    ShowCybeNixException(exc);
                }
                catch (GalriToErrorException exc)
                {
                    ShowGalriToErrorException(exc);
                }
                catch (Exception exc)
                {
                    ShowException(exc);
                }
            });
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((s, args) =>
                {
                    ww.Close();
                });

            bw.RunWorkerAsync(comboBoxResumeParkChannel.SelectedItem);
            ww.ShowDialog();
        }

        /// <summary>
        /// Sends the frontal load mode from comboBoxFrontalLoadMode as the only argument.
        /// </summary>
        private void buttonLoad_Click(object sender, EventArgs e)
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler((s, args) =>
            {
                try
                {
                    cybeNix.FrontalLoad((CybeNix.FrontalLoadMode)args.Argument);
                }
                catch (CybeNixException exc)
                {
                    ShowCybeNixException(exc);
                }
                catch (GalriToErrorException exc)
                {
                    ShowGalriToErrorException(exc);
                }
                catch (Exception exc)
                {
                    ShowException(exc);
                }
            });
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((s, args) =>
                {
                    ww.Close();
                });

            bw.RunWorkerAsync(comboBoxFrontalLoadMode.SelectedItem);
            ww.ShowDialog();
        }

        private void buttonPrint_Click(object sender, EventArgs e)
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler((s, args) =>
                {
                    // Unlike the other list handlers, this unpacking sits before the try. The
                    // as-cast gives null instead of throwing, and the indexing is done inside the
                    // try, so a failure there is still reported.
                    List<Object> mylist = args.Argument as List<Object>;

                    try
                    {
                        cybeNix.PrintTicket((CybeNix.FeedBeforePrinting)mylist[0],(CybeNix.LayoutOrientation)mylist[1]);
                    }
                    catch (CybeNixException exc)
                    {
                        ShowCybeNixException(exc);
                    }
                    catch (GalriToErrorException exc)
                    {
                        ShowGalriToErrorException(exc);
                    }
                    catch (Exception exc)
                    {
                        ShowException(exc);
                    }
                });
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((s, args) =>
            {
                ww.Close();
            });

            // Index 0 is the feed option and index 1 the layout orientation, matching the casts in
            // DoWork.
            List<Object> arguments = new List<Object>();
            arguments.Add(comboBoxPrintFeed.SelectedItem);
            arguments.Add(comboBoxPrintLayoutOrientation.SelectedItem);
            bw.RunWorkerAsync(arguments);
            ww.ShowDialog();
        }

        private void buttonVerify_Click(object sender, EventArgs e)
        {
            BackgroundWorker bw = new BackgroundWorker(); 
            int nOffset = 0;
            // A box that does not parse gives an offset of 0, while signed text such as "-5"
            // parses and is passed through unchanged.
            int.TryParse(textBoxVerifyOffset.Text, out nOffset);

            bw.DoWork += new DoWorkEventHandler((s, args) =>
                {
                    try
                    {
                        List<Object> mylist = args.Argument as List<Object>;
                        // Index 2 is the boxed offset added third below; indices 0 and 1 share the
                        // order used by the print handler.
                        cybeNix.VerifyTicket((CybeNix.FeedBeforePrinting)mylist[0],(CybeNix.LayoutOrientation)mylist[1], (int)mylist[2]);
                    }
                    catch (CybeNixException exc)
                    {
                        ShowCybeNixException(exc);
                    }
                    catch (GalriToErrorException exc)
                    {
                        ShowGalriToErrorException(exc);
                    }
                    catch (Exception exc)
                    {
                        ShowException(exc);
                    }
                });
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((s, args) =>
                {
                    ww.Close();
                });

            List<Object> arguments = new List<Object>();
            arguments.Add(comboBoxVerifyFeed.SelectedItem);
            arguments.Add(comboBoxVerifyLayoutOrientation.SelectedItem);
            arguments.Add(nOffset);
            bw.RunWorkerAsync(arguments);            
            ww.ShowDialog();
        }
        #endregion Ticket management tab events

        #region Event tab events
        /// <summary>
        /// The event number and description are copied into locals before this.Invoke. The lambda
        /// runs on the UI thread, and the raising thread waits until the row has been added.
        /// </summary>
        private void cybeNix_PrinterEventFoundValue(object sender, GenericEventArgs e)
        {
            int eventNumber = e.EventNumber;
            String eventDescription = e.EventDescription.ToString();

            this.Invoke(new Action(() =>
            {
                // Column one holds the number and the sub-item the description. Count - 1 is
                // always a valid index here, because a row has just been added, and EnsureVisible
                // scrolls so the newest event stays in view.
                ListViewItem item = listViewEventList.Items.Add(eventNumber.ToString());
                item.SubItems.Add(eventDescription);

                listViewEventList.EnsureVisible(listViewEventList.Items.Count - 1);
            }));
        }

        private void buttonClearEventList_Click(object sender, EventArgs e)
        {
            // Removes only the rows shown in the list; nothing is sent to the device.
            listViewEventList.Items.Clear();
        }
        #endregion Event tab events

        #region Scanner tab events

        /// <summary>
        /// Fills the scanner tab's combos from CybeNix enums and lists every BarcodeTypes member
        /// name in listViewSetROIBarcodeType, whose checked items are later parsed back into enum
        /// values.
        /// </summary>
        private void LoadScannerTabData()
        {
            comboBoxSearchROIncis.DataSource = Enum.GetValues(typeof(CybeNix.CISReader));
            comboBoxSearchROIroinum.DataSource = Enum.GetValues(typeof(CybeNix.SearchArea));
            comboBoxSearchROInbarcode.DataSource = Enum.GetValues(typeof(CybeNix.NumberOfBarcodesToSearch));
            // Preselects ONE, so the barcode-count combo does not start on whichever member comes
            // first in the enum.
            comboBoxSearchROInbarcode.SelectedItem = CybeNix.NumberOfBarcodesToSearch.ONE;

            Array BarcodeTypes = Enum.GetValues(typeof(CybeNix.BarcodeTypes));
            String BarcodeTypeEnumName;
            // The foreach unboxes each enum value as int, which works only if BarcodeTypes has int
            // as its underlying type.
            foreach (int Type in BarcodeTypes)
            {
                BarcodeTypeEnumName = Enum.GetName(typeof(CybeNix.BarcodeTypes), Type);
                // The item text must stay the exact member name, because buttonSetSearchArea turns
                // it back into a BarcodeTypes value with Enum.TryParse.
                listViewSetROIBarcodeType.Items.Add(BarcodeTypeEnumName);
            }

            comboBoxGetNumberBarcodeFoundncis.DataSource = Enum.GetValues(typeof(CybeNix.CISReader));
            comboBoxGetBarcodeInfocis.DataSource = Enum.GetValues(typeof(CybeNix.CISReader));
            comboBoxGetBarcodeInfoRoiNum.DataSource = Enum.GetValues(typeof(CybeNix.SearchArea));
            // Offers the BarcodesIDToSearch values used as the third argument to GetBarcodeInfo.
            comboBoxGetBarcodeInfoNBarcode.DataSource = Enum.GetValues(typeof(CybeNix.BarcodesIDToSearch));
        }

        private void buttonSelectAllBarcodeTypesToSearch_Click(object sender, EventArgs e)
        {
            // Checks every type; buttonSetSearchArea sends only checked items, so this selects all
            // of them for the next search-area command.
            foreach (ListViewItem item in listViewSetROIBarcodeType.Items)
            {
                item.Checked = true;
            }
        }

        private void buttonSetSearchArea_Click(object sender, EventArgs e)
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler((s, args) =>
            {
                try
                {
                    cybeNix.SetBarcodeSearchArea((SearchAreaSettings)args.Argument);
                }
                catch (CybeNixException exc)
                {
                    ShowCybeNixException(exc);
                }
                catch (GalriToErrorException exc)
                {
                    ShowGalriToErrorException(exc);
                }
                catch (Exception exc)
                {
                    ShowException(exc);
                }
            });
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((s, args) =>
            {
                ww.Close();
            });

            // Each coordinate, size and timeout box falls back to 0 when its text does not parse.
            int nSearchAreaXPoint = 0;
            int.TryParse(textBoxSearchAreaXPoint.Text, out nSearchAreaXPoint);
            int nSearchAreaYPoint = 0;
            int.TryParse(textBoxSearchAreaYPoint.Text, out nSearchAreaYPoint);
            int nSearchAreaWidth = 0;
            int.TryParse(textBoxSearchAreaWidth.Text, out nSearchAreaWidth);
            int nSearchAreaHeight = 0;
            int.TryParse(textBoxSearchAreaHeight.Text, out nSearchAreaHeight);
            int nSearchTimeout = 0;
            int.TryParse(textBoxSearchROItimeout.Text, out nSearchTimeout);

            SearchAreaSettings settings = new SearchAreaSettings();
            settings.SearchArea = (CybeNix.SearchArea)comboBoxSearchROIroinum.SelectedItem;
            settings.CisReader = (CybeNix.CISReader)comboBoxSearchROIncis.SelectedItem;
            settings.BarcodeToSearch = (CybeNix.NumberOfBarcodesToSearch)comboBoxSearchROInbarcode.SelectedItem;
            // In the default unchecked context these UInt16 casts keep the low 16 bits: 70000
            // becomes 4464 and -1 becomes 65535.
            settings.SearchAreaXPoint = (UInt16)nSearchAreaXPoint;
            settings.SearchAreaYPoint = (UInt16)nSearchAreaYPoint;
            settings.SearchAreaWidth = (UInt16)nSearchAreaWidth;
            settings.SearchAreaHeight = (UInt16)nSearchAreaHeight;
            // The timeout keeps its int type, so it is not narrowed the way the area coordinates
            // are.
            settings.SearchTimeout = nSearchTimeout;

            CybeNix.BarcodeTypes type;
            // Only checked types are added, and text that is not a member name is skipped by
            // TryParse instead of throwing. With nothing checked, the settings go out with no
            // barcode types added.
            foreach (ListViewItem item in listViewSetROIBarcodeType.CheckedItems)
            {
                if (Enum.TryParse(item.Text, out type))
                {
                    settings.AddBarcodeTypeToSearch(type);
                }
            }

            // The settings object is fully built on the UI thread before it is handed to the
            // worker as its one argument.
            bw.RunWorkerAsync(settings);
            ww.ShowDialog();
        }

        private void buttonReadNumberOfBarcodeFound_Click(object sender, EventArgs e)
        {
            byte[] BarcodeFound;
            BackgroundWorker bw = new BackgroundWorker();
            // The five boxes are cleared first, so if the call fails and Result stays null they
            // show nothing instead of the previous reading.
            textBoxGetNumberBarcodeFoundroi1.Clear();
            textBoxGetNumberBarcodeFoundroi2.Clear();
            textBoxGetNumberBarcodeFoundroi3.Clear();
            textBoxGetNumberBarcodeFoundroi4.Clear();
            textBoxGetNumberBarcodeFoundroi5.Clear();

            bw.DoWork += new DoWorkEventHandler((s, args) =>
            {
                try
                {
                    // The list holds only the CIS reader, at index 0.
                    List<Object> mylist = args.Argument as List<Object>;
                    // Assigning args.Result hands the array to RunWorkerCompleted; an exception
                    // skips the assignment and leaves Result null, so no boxes are filled.
                    args.Result = cybeNix.GetNumberOfBarcodeForEachArea((CybeNix.CISReader)mylist[0]);
                }
                catch (CybeNixException exc)
                {
                    ShowCybeNixException(exc);
                }
                catch (GalriToErrorException exc)
                {
                    ShowGalriToErrorException(exc);
                }
                catch (Exception exc)
                {
                    ShowException(exc);
                }
            });
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((s, args) =>
            {
                if (args.Result != null)
                {
                    // Entry i goes to box roi(i+1) and needs at least five entries; for example
                    // {2,0,1,0,0} shows 2 in roi1, 1 in roi3 and 0 in the others.
                    BarcodeFound = (byte[])args.Result;

                    textBoxGetNumberBarcodeFoundroi1.Text = BarcodeFound[0].ToString();
                    textBoxGetNumberBarcodeFoundroi2.Text = BarcodeFound[1].ToString();
                    textBoxGetNumberBarcodeFoundroi3.Text = BarcodeFound[2].ToString();
                    textBoxGetNumberBarcodeFoundroi4.Text = BarcodeFound[3].ToString();
                    textBoxGetNumberBarcodeFoundroi5.Text = BarcodeFound[4].ToString();
                }

                ww.Close();
            });

            List<Object> arguments = new List<object>();
            arguments.Add(comboBoxGetNumberBarcodeFoundncis.SelectedItem);
            
            bw.RunWorkerAsync(arguments);
            ww.ShowDialog();
        }

        private void buttonGetBarcodeInfo_Click(object sender, EventArgs e)
        {
            List<BarcodeData> BarcodeInfo;
            BackgroundWorker bw = new BackgroundWorker();
            // Clearing first means a failed call leaves the box empty instead of showing stale
            // barcode data.
            textBoxGetBarcodeInfo.Clear();

            bw.DoWork += new DoWorkEventHandler((s, args) =>
            {
                try
                {
                    List<Object> mylist = args.Argument as List<Object>;
                    // Indices 0, 1 and 2 are the reader, search area and barcode ID, in the order
                    // of the Add calls below.
                    args.Result = cybeNix.GetBarcodeInfo((CybeNix.CISReader)mylist[0],(CybeNix.SearchArea)mylist[1], (CybeNix.BarcodesIDToSearch)mylist[2]);
                }
                catch (CybeNixException exc)
                {
                    ShowCybeNixException(exc);
                }
                catch (GalriToErrorException exc)
                {
                    ShowGalriToErrorException(exc);
                }
                catch (Exception exc)
                {
                    ShowException(exc);
                }
            });
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((s, args) =>
            {
                if (args.Result != null)
                {
                    BarcodeInfo = (List<BarcodeData>)args.Result;
                    // The list is copied to an array for SetInfoBarcodes; an empty list produces
                    // an empty string, which blanks the box.
                    textBoxGetBarcodeInfo.Text = SetInfoBarcodes(BarcodeInfo.ToArray());
                }

                ww.Close();
            });

            List<Object> arguments = new List<object>();
            arguments.Add(comboBoxGetBarcodeInfocis.SelectedItem);
            arguments.Add(comboBoxGetBarcodeInfoRoiNum.SelectedItem);
            arguments.Add(comboBoxGetBarcodeInfoNBarcode.SelectedItem);
            bw.RunWorkerAsync(arguments);
            ww.ShowDialog();
        }

        private void buttonSetDebugFeatures_Click(object sender, EventArgs e)
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler((s, args) =>
            {
                try
                {
                    cybeNix.SetDebugFeatures((byte)args.Argument);
                }
                catch (CybeNixException exc)
                {
                    ShowCybeNixException(exc);
                }
                catch (GalriToErrorException exc)
                {
                    ShowGalriToErrorException(exc);
                }
                catch (Exception exc)
                {
                    ShowException(exc);
                }
            });
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((s, args) =>
            {
                ww.Close();
            });

            // Each checkbox sets one bit: log 1, image 2, log file 4. Checking log and log file
            // gives 1 | 4 = 5, and leaving all unchecked sends 0.
            byte configMask = 0;
            if(checkBoxBcodeCreationLog.Checked)
                configMask |= 1;
            if (checkBoxCreationImage.Checked)
                configMask |= 2;
            if (checkBoxCreationLogFile.Checked)
                configMask |= 4;

            bw.RunWorkerAsync(configMask);
            ww.ShowDialog();
        }

        /// <summary>
        /// Builds one text block per barcode, numbered from 1, listing the corner points Points[0]
        /// to Points[3], so each BarcodeData needs at least four points. The quality is followed by
        /// a percent sign and the payload is rendered by GetStringFromBarcodeBuffer. An empty array
        /// returns an empty string.
        /// </summary>
        String SetInfoBarcodes(BarcodeData[] brclst)
        {
            String sBarcodes = "";

            for (int j = 0; j < brclst.Length; j++)
            {
                BarcodeData brc = brclst[j];

                // Each block starts with a line break, so the first barcode is also preceded by an
                // empty line.
                sBarcodes += "\r\n";
                sBarcodes += "***********************************************\r\n";
                sBarcodes += "Barcode: " + (j + 1) + "\r\n";
                sBarcodes += "***********************************************\r\n";
                sBarcodes += "Position(dots): \r\n ";
                sBarcodes += "(" + brc.Points[0].X + " " + brc.Points[0].Y + ")";
                sBarcodes += "(" + brc.Points[1].X + " " + brc.Points[1].Y + ")";
                sBarcodes += "(" + brc.Points[2].X + " " + brc.Points[2].Y + ")";
                sBarcodes += "(" + brc.Points[3].X + " " + brc.Points[3].Y + ")" + "\r\n";
                sBarcodes += "Quality: " + brc.Quality + "%\r\n";
                sBarcodes += "Type: " + brc.Type + "\r\n";
               
                sBarcodes += "Data: " + GetStringFromBarcodeBuffer(brc.Buffer) + "\r\n";
            }

            return sBarcodes;
        }

        /// <summary>
        /// Records whether the last thing GetStringFromBarcodeBuffer wrote was text or a hex token,
        /// which decides whether an apostrophe must open or close a text run.
        /// </summary>
        private enum LastChar
        {
            HEX,
            ASCII
        }

        /// <summary>
        /// Renders a barcode payload as one line of text. Printable ASCII from 32 to 126 is copied
        /// as characters, and every other byte becomes a 0x hex token after a comma. The LastChar
        /// state wraps each run of text in apostrophes. For bytes 'A','B',0x0D,'C' the
        /// result is 'AB',0x0D'C'.
        /// </summary>
        static String GetStringFromBarcodeBuffer(Byte[] bBuffer)
        {
            // Starting in HEX means a leading printable byte gets an apostrophe in front. A
            // leading non-printable byte gets "," in front instead, so 0x00,'A' becomes ,0x00'A'.
            LastChar LastBytePrinted = LastChar.HEX;
            String text = "";

            // An empty buffer skips the loop and returns an empty string, because the state is
            // still HEX at the end.
            for (int i = 0; i < bBuffer.Length; i++)
            {
                Byte ch = bBuffer[i];

                // A comma (44) and an apostrophe (39) are printable but are still written as hex
                // (0x2C, 0x27) because they serve as delimiters in the output; the bytes 'A',','
                // give 'A',0x2C.
                if ((ch >= 32 && ch <= 126) && ch != 44 && ch != 39)
                {
                    if (LastBytePrinted == LastChar.ASCII)
                    {
                        text += (char)ch;
                    }
                    else
                    {
                        text += "'" + (char)ch;
                    }
                    LastBytePrinted = LastChar.ASCII;
                }
                else
                {
                    if (LastBytePrinted == LastChar.ASCII)
                    {
                        // Switching to hex after text emits "'," rather than ",", so the
                        // apostrophe closes the text run before the hex token.
                        text += "'," + string.Format("0x{0:X2}", ch);
                    }
                    else
                        text += "," + string.Format("0x{0:X2}", ch);

                    LastBytePrinted = LastChar.HEX;
                }
            }

            // A trailing apostrophe is added only when the buffer ends on text, closing the last
            // run. A buffer ending on a hex byte has none.
            if (LastBytePrinted == LastChar.ASCII)
                text += "'";

            return text;
        }

        #endregion Scanner tab events

        #region OM tab events
        /// <summary>
        /// All six browse buttons share openFileDialogOM, so each one sets its own Filter before
        /// showing it. The path is copied only on OK, and Cancel leaves the text box as it was.
        /// </summary>
        private void buttonSearchFontData_Click(object sender, EventArgs e)
        {
            openFileDialogOM.Filter = "ttf files (*.ttf)|*.ttf";
            if (openFileDialogOM.ShowDialog() == DialogResult.OK)
            {
                textBoxFontDataPath.Text = openFileDialogOM.FileName;
            }
        }

        private void buttonSearchTicketLogoData_Click(object sender, EventArgs e)
        {
            // Replaces the filter left by the previous browse button, so only .pcx files are
            // offered for the ticket logo.
            openFileDialogOM.Filter = "pcx files (*.pcx)|*.pcx";
            if (openFileDialogOM.ShowDialog() == DialogResult.OK)
            {
                textBoxTicketLogoDataPath.Text = openFileDialogOM.FileName;
            }
        }

        private void buttonSearchScript_Click(object sender, EventArgs e)
        {
            // Limits the shared dialog to .spt files before it opens for the script path.
            openFileDialogOM.Filter = "spt files (*.spt)|*.spt";
            if (openFileDialogOM.ShowDialog() == DialogResult.OK)
            {
                textBoxScriptPath.Text = openFileDialogOM.FileName;
            }
        }

        private void buttonSearchDisplayLogoData_Click(object sender, EventArgs e)
        {
            // Limits the shared dialog to .bmp files before it opens for the display logo path.
            openFileDialogOM.Filter = "bmp files (*.bmp)|*.bmp";
            if (openFileDialogOM.ShowDialog() == DialogResult.OK)
            {
                textBoxDisplayLogoDataPath.Text = openFileDialogOM.FileName;
            }
        }

        private void buttonSearchLayoutFile_Click(object sender, EventArgs e)
        {
            // Limits the shared dialog to .lyt files before it opens for the layout configuration
            // path.
            openFileDialogOM.Filter = "lyt files (*.lyt)|*.lyt";
            if (openFileDialogOM.ShowDialog() == DialogResult.OK)
            {
                textBoxLayoutConfFilePath.Text = openFileDialogOM.FileName;
            }
        }

        private void buttonSearchPrintDataFile_Click(object sender, EventArgs e)
        {
            // Limits the shared dialog to .dat files before it opens for the print data path.
            openFileDialogOM.Filter = "dat files (*.dat)|*.dat";
            if (openFileDialogOM.ShowDialog() == DialogResult.OK)
            {
                textBoxPrintDataFilePath.Text = openFileDialogOM.FileName;
            }
        }
        #endregion OM tab events
    }
}
