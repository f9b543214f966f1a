/*
 * Sends files and commands to a device through the shared `cybeNix` object, one click handler per
 * action. Each handler reads its inputs on the UI thread and passes them as the BackgroundWorker
 * argument. The device call runs in DoWork, and RunWorkerCompleted closes the shared `ww` dialog.
 * Every DoWork catches its own exceptions and hands them to a Show* helper, so completion always
 * reaches the `ww.Close()` call. The LCD and datetime handlers read combo box selections that
 * LoadMiscellaneousTabData binds to enum values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Custom.PP54SM;

namespace DemoCybeNix
{
	public partial class Form1 : Form
	{
		#region Fonts

		private void buttonSaveFont_Click(object sender, EventArgs e)
		{
			// The worker is created before the file check, so an early return simply discards it
			// and `ww` is never shown.
			var worker = new BackgroundWorker();

			// A missing path stops here, before any device call and before the wait dialog opens,
			// so the user sees only this message box.
			if(!File.Exists(textBoxFontDataPath.Text)) {
				MessageBox.Show("File not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// The whole file is read into memory on the UI thread. Only the resulting byte array
			// crosses to the worker, not the path.
			var fontData = File.ReadAllBytes(textBoxFontDataPath.Text);

			int number;
			// The TryParse result is ignored, so text that is not a number leaves `number` at 0.
			// For example, "7" gives 7, while "" or "x7" gives 0, and 0 is then sent as the font
			// number.
			int.TryParse(textBoxFontNumber.Text, out number);

			worker.DoWork += (s, args) => {
				try {
					// The argument is unpacked by position: index 0 is the boxed int and index 1
					// is the byte array. This must match the order in which workerArgs is built
					// below.
					var args2 = args.Argument as List<object>;
					cybeNix.SaveFontFile((int)args2[0], (byte[])args2[1]);
				} catch(CybeNixException ex) {
					// Exceptions are caught inside DoWork, so the worker always completes
					// normally. RunWorkerCompleted still runs and closes the wait dialog.
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			// RunWorkerCompleted is raised back on the UI thread, which is where `ww` was shown,
			// so it can close the dialog.
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			var workerArgs = new List<object> { number, fontData };
			// The worker is started before ShowDialog. Its completion is posted to the UI thread
			// and cannot run until the modal loop starts pumping messages, so `ww.Close()` never
			// runs before the dialog is open.
			worker.RunWorkerAsync(workerArgs);

			// ShowDialog blocks this handler until RunWorkerCompleted closes `ww`, which keeps the
			// form modal during the device call.
			ww.ShowDialog();
		}

		#endregion

		#region Ticket Logos

		private void buttonSaveTicketLogo_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			if(!File.Exists(textBoxTicketLogoDataPath.Text)) {
				MessageBox.Show("File not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			var ticketLogoData = File.ReadAllBytes(textBoxTicketLogoDataPath.Text);

			int number;
			// As with fonts, a non-numeric logo number silently becomes 0.
			int.TryParse(textBoxTicketLogoNumber.Text, out number);

			worker.DoWork += (s, args) => {
				try {
					// Index 0 is the logo number and index 1 is the file bytes, in the order of
					// workerArgs below.
					var args2 = args.Argument as List<object>;
					cybeNix.SaveTicketLogoFile((int)args2[0], (byte[])args2[1]);
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			var workerArgs = new List<object> { number, ticketLogoData };
			worker.RunWorkerAsync(workerArgs);

			ww.ShowDialog();
		}

		#endregion

		#region Scripts

		private void buttonSaveScript_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			if(!File.Exists(textBoxScriptPath.Text)) {
				MessageBox.Show("File not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			var scriptData = File.ReadAllBytes(textBoxScriptPath.Text);

			// The script needs no number, so the byte array itself is the worker argument and is
			// cast back directly.
			worker.DoWork += (s, args) => {
				try {
					cybeNix.SaveScript((byte[])args.Argument);
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			// The raw byte array is passed without a list wrapper, which matches the single cast
			// in DoWork.
			worker.RunWorkerAsync(scriptData);

			ww.ShowDialog();
		}

		#endregion

		#region Display Logos

		private void buttonSaveDisplayLogo_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			if(!File.Exists(textBoxDisplayLogoDataPath.Text)) {
				MessageBox.Show("File not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			var displayLogoData = File.ReadAllBytes(textBoxDisplayLogoDataPath.Text);

			int number;
			// A non-numeric display logo number becomes 0 before it is packed into workerArgs.
			int.TryParse(textBoxDisplayLogoNumber.Text, out number);

			worker.DoWork += (s, args) => {
				try {
					var args2 = args.Argument as List<object>;
					cybeNix.SaveDisplayLogoFile((int)args2[0], (byte[])args2[1]);
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			var workerArgs = new List<object> { number, displayLogoData };
			worker.RunWorkerAsync(workerArgs);

			ww.ShowDialog();
		}

		#endregion

		#region Layouts

		private void buttonSaveLayout_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			if(!File.Exists(textBoxLayoutConfFilePath.Text)) {
				MessageBox.Show("File not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			var layoutData = File.ReadAllBytes(textBoxLayoutConfFilePath.Text);

			worker.DoWork += (s, args) => {
				try {
					// The layout file bytes are sent as they are, with no number, like the script
					// handler.
					cybeNix.SaveLayout((byte[])args.Argument);
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			worker.RunWorkerAsync(layoutData);

			ww.ShowDialog();
		}

		#endregion

		#region Print Data

		private void buttonSendPrintData_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			if(!File.Exists(textBoxPrintDataFilePath.Text)) {
				MessageBox.Show("File not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// The print data file is read in full here, and the bytes are sent in one
			// SendPrintData call.
			var printData = File.ReadAllBytes(textBoxPrintDataFilePath.Text);

			worker.DoWork += (s, args) => {
				try {
					cybeNix.SendPrintData((byte[])args.Argument);
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			worker.RunWorkerAsync(printData);

			ww.ShowDialog();
		}

		#endregion

		#region Delete Fonts

		private void buttonDeleteFonts_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			// Bulk delete handlers take no input, so RunWorkerAsync is called without an argument
			// and args.Argument is not read.
			worker.DoWork += (s, args) => {
				try {
					cybeNix.DeleteAllFonts();
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			// Nothing is checked before this call; the delete starts as soon as the button is
			// clicked.
			worker.RunWorkerAsync();

			ww.ShowDialog();
		}

		#endregion

		#region Delete Ticket Logos

		private void buttonDeleteTicketLogos_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			worker.DoWork += (s, args) => {
				try {
					cybeNix.DeleteAllTicketLogos();
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			worker.RunWorkerAsync();

			ww.ShowDialog();
		}

		#endregion

		#region Delete Script

		private void buttonDeleteScript_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			worker.DoWork += (s, args) => {
				try {
					// Unlike the other delete handlers, this one removes the script file rather
					// than all items of a kind.
					cybeNix.DeleteScriptFile();
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			worker.RunWorkerAsync();

			ww.ShowDialog();
		}

		#endregion

		#region Delete Display Logos

		private void buttonDeleteDisplayLogos_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			worker.DoWork += (s, args) => {
				try {
					cybeNix.DeleteAllDisplayLogos();
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			worker.RunWorkerAsync();

			ww.ShowDialog();
		}

		#endregion

		#region Delete Layouts

		private void buttonDeleteLayouts_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			worker.DoWork += (s, args) => {
				try {
					cybeNix.DeleteAllLayouts();
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			worker.RunWorkerAsync();

			ww.ShowDialog();
		}

		#endregion

		#region Clear Print Data

		private void buttonClearPrintData_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			worker.DoWork += (s, args) => {
				try {
					// Clearing the print data buffer follows the same pattern: no argument, with
					// only the wait dialog shown during the call.
					cybeNix.ClearPrintDataBuffer();
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			worker.RunWorkerAsync();

			ww.ShowDialog();
		}

		#endregion

		#region Delete Specific Font

		private void buttonDeleteFont_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			int number;
			// A non-numeric entry becomes 0, so DeleteFont receives 0 rather than the handler
			// stopping.
			int.TryParse(textBoxDeleteFontNumber.Text, out number);

			worker.DoWork += (s, args) => {
				try {
					// The list holds a single boxed int at index 0, built from `number` below.
					var args2 = args.Argument as List<object>;
					cybeNix.DeleteFont((int)args2[0]);
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			var workerArgs = new List<object> { number };
			worker.RunWorkerAsync(workerArgs);

			ww.ShowDialog();
		}

		#endregion

		#region Delete Specific Ticket Logo

		private void buttonDeleteTicketLogo_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			int number;
			// TryParse failure leaves 0, which is then sent to DeleteTicketLogo.
			int.TryParse(textBoxDeleteTicketLogoNumber.Text, out number);

			worker.DoWork += (s, args) => {
				try {
					var args2 = args.Argument as List<object>;
					cybeNix.DeleteTicketLogo((int)args2[0]);
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			var workerArgs = new List<object> { number };
			worker.RunWorkerAsync(workerArgs);

			ww.ShowDialog();
		}

		#endregion

		#region Delete Specific Display Logo

		private void buttonDeleteDisplayLogo_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			int number;
			// As in the other specific deletes, unparsable text becomes logo number 0.
			int.TryParse(textBoxDeleteDisplayLogoNumber.Text, out number);

			worker.DoWork += (s, args) => {
				try {
					var args2 = args.Argument as List<object>;
					cybeNix.DeleteDisplayLogo((int)args2[0]);
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			var workerArgs = new List<object> { number };
			worker.RunWorkerAsync(workerArgs);

			ww.ShowDialog();
		}

		#endregion

		/// <summary>
		/// Binds the Misc tab combo boxes to enum value arrays. Their SelectedItem is then a boxed
		/// enum value that the handlers below can unbox directly into the CybeNix enum types.
		/// </summary>
		private void LoadMiscellaneousTabData()
		{
			// Before this binding runs, these combo boxes have no items, and the handlers below
			// would pass a null SelectedItem.
			comboBoxClearLCDMode.DataSource = Enum.GetValues(typeof(CybeNix.ClearLCDMode));
			comboBoxLCDMessagePosition.DataSource = Enum.GetValues(typeof(CybeNix.LCDMessagePosition));
			comboBoxDatetimeReadFormat.DataSource = Enum.GetValues(typeof(CybeNix.DateTimeFormat));
			// Each datetime combo box gets its own array from a separate GetValues call. Because
			// of this, they do not share a binding position, and the read and write formats can be
			// chosen independently.
			comboBoxDatetimeWriteFormat.DataSource = Enum.GetValues(typeof(CybeNix.DateTimeFormat));
		}

		#region Clear LCD

		private void buttonClearLCD_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			worker.DoWork += (s, args) => {
				try {
					// The argument is the combo box's SelectedItem, a boxed ClearLCDMode, and
					// unboxing it needs the exact enum type. A null selection makes this cast
					// throw, and the general catch reports it.
					cybeNix.ClearLCD((CybeNix.ClearLCDMode)args.Argument);
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			// SelectedItem is read on the UI thread before the worker starts, so DoWork never
			// touches the control.
			worker.RunWorkerAsync(comboBoxClearLCDMode.SelectedItem);

			ww.ShowDialog();
		}

		#endregion

		#region Write LCD Message

		private void buttonWriteLCDMessage_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			worker.DoWork += (s, args) => {
				try {
					// Index 0 is the boxed LCDMessagePosition and index 1 is the message text.
					// They are added in that order below.
					var args2 = args.Argument as List<object>;
					cybeNix.WriteLCDMessage((CybeNix.LCDMessagePosition)args2[0], (string)args2[1]);
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			// Values are captured here on the UI thread, so later edits to the controls do not
			// affect a call already in progress.
			var workerArgs = new List<object>();
			workerArgs.Add(comboBoxLCDMessagePosition.SelectedItem);
			// The message text goes to the device unchanged; no length or character check is made
			// here.
			workerArgs.Add(textBoxLCDMessage.Text);
			worker.RunWorkerAsync(workerArgs);

			ww.ShowDialog();
		}

		#endregion

		#region Set LCD Contrast

		private void buttonSetLCDContrast_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			int percentage;
			// Non-numeric text becomes 0. No range is enforced here, so values such as -5 or 250
			// are passed to SetLCDContrast as typed.
			int.TryParse(textBoxLCDContrastPer.Text, out percentage);

			worker.DoWork += (s, args) => {
				try {
					cybeNix.SetLCDContrast((int)args.Argument);
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			// The int is boxed as the worker argument and unboxed with `(int)` in DoWork.
			worker.RunWorkerAsync(percentage);

			ww.ShowDialog();
		}

		#endregion

		#region Show LCD Image

		private void buttonShowLCDImage_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			worker.DoWork += (s, args) => {
				try {
					// The filename is not checked with File.Exists as the save handlers do. The
					// text is passed to ShowImageOnLCD as it was typed.
					cybeNix.ShowImageOnLCD((string)args.Argument);
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			worker.RunWorkerAsync(textBoxLCDFilename.Text);

			ww.ShowDialog();
		}

		#endregion

		#region Enable RFID Pass Through

		private void buttonEnableRFIDPT_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			worker.DoWork += (s, args) => {
				try {
					// The pass-through enable and disable handlers carry no argument. Each makes
					// one device call wrapped in the same error handling.
					cybeNix.EnableRFIDPassThrough();
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			worker.RunWorkerAsync();

			ww.ShowDialog();
		}

		#endregion

		#region Disable RFID Pass Through

		private void buttonDisableRFIDPT_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			worker.DoWork += (s, args) => {
				try {
					cybeNix.DisableRFIDPassThrough();
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			worker.RunWorkerAsync();

			ww.ShowDialog();
		}

		#endregion

		#region Read Datetime

		private void buttonReadDatetime_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			// The box is cleared before the read starts, so a failed read leaves it empty instead
			// of showing a stale value.
			textBoxDatetimeRead.Clear();

			worker.DoWork += (s, args) => {
				try {
					// Result is set only when ReadDateTime returns. If it throws, Result stays
					// null and the catch shows the error.
					args.Result = cybeNix.ReadDateTime((CybeNix.DateTimeFormat)args.Argument);
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				// A null Result means the read failed or returned nothing, so the text box is left
				// cleared.
				if(args.Result != null) {
					byte[] DatetimeRead = (byte[])args.Result;
					// The returned bytes are decoded as ASCII. Any byte above 127 appears as '?'.
					textBoxDatetimeRead.Text = Encoding.ASCII.GetString(DatetimeRead);
				}

				// The dialog is closed after the text box is updated, so the value is already
				// shown when ShowDialog returns.
				ww.Close();
			};

			worker.RunWorkerAsync(comboBoxDatetimeReadFormat.SelectedItem);

			ww.ShowDialog();
		}

		#endregion

		#region Set Datetime

		private void buttonSetDatetime_Click(object sender, EventArgs e)
		{
			var worker = new BackgroundWorker();

			worker.DoWork += (s, args) => {
				try {
					var args2 = args.Argument as List<object>;
					// Index 0 is the boxed DateTimeFormat and index 1 is the datetime text. The
					// text is not parsed here, so it must already match the selected format.
					cybeNix.SetDateTime((CybeNix.DateTimeFormat)args2[0], (string)args2[1]);
				} catch(CybeNixException ex) {
					ShowCybeNixException(ex);
				} catch(GalriToErrorException ex) {
					ShowGalriToErrorException(ex);
				} catch(Exception ex) {
					ShowException(ex);
				}
			};
			worker.RunWorkerCompleted += (s, args) => {
				ww.Close();
			};

			var workerArgs = new List<object>();
			// The write format comes from its own combo box, separate from the read format
			// selection.
			workerArgs.Add(comboBoxDatetimeWriteFormat.SelectedItem);
			workerArgs.Add(textBoxDatetimeWrite.Text);
			worker.RunWorkerAsync(workerArgs);

			ww.ShowDialog();
		}

		#endregion
	}
}
