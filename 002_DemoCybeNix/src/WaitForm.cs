using System.Drawing;
using System.Windows.Forms;

namespace DemoCybeNix
{
    /// <summary>
    /// Modal "please wait" box shown while a printer call runs on a background worker.
    /// </summary>
    public class WaitForm : Form
    {
        public WaitForm()
        {
            Label label = new Label();
            label.Text = "Please wait...";
            label.Dock = DockStyle.Fill;
            label.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(label);
            Text = "DemoCybeNix";
            ClientSize = new Size(240, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = false;
            ShowInTaskbar = false;
        }
    }
}
