using System;
using System.Windows.Forms;
using Custom.PP54SM;

namespace DemoCybeNix
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Shows the demo name with the library version in the title bar.
        /// </summary>
        private void RefreshWindowTitle()
        {
            this.Text = String.Format("DemoCybeNix - Custom.PP54SM {0}", typeof(CybeNix).Assembly.GetName().Version);
        }

        /// <summary>
        /// Disconnects the printer, if an object exists, and shows that no device is connected.
        /// </summary>
        private void DisconnectDevice()
        {
            if (cybeNix != null)
            {
                try
                {
                    cybeNix.DisconnectDevice();
                }
                catch (Exception ex)
                {
                    ShowException(ex);
                }
            }
            labelConnectionStatus.Text = "No Device Connected";
        }

        private void ShowCybeNixException(CybeNixException ex)
        {
            MessageBox.Show(String.Format("CybeNixException: {0} - {1}", ex.CErrorCode, ex.StrErrorDescription), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void ShowGalriToErrorException(GalriToErrorException ex)
        {
            MessageBox.Show(String.Format("GalriToErrorException: {0} - {1}", ex.CErrorCode, ex.StrErrorDescription), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void ShowException(Exception ex)
        {
            MessageBox.Show(ex.GetType().Name + ": " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
