/*
 * Builds a small window with a localized label and an animated marquee bar. It has no control box
 * and does not show in the taskbar, so the code that shows it must also close it.
 */
using System.Drawing;
using System.Windows.Forms;
using EasyMailTrimmer.Common;

namespace EasyMailTrimmer.UI
{
    /// <summary>
    /// The small window shown while the chosen emails are collected.
    /// </summary>
    public class frmPrepareDataProgressbar : Form
    {
        public frmPrepareDataProgressbar()
        {
            Label lblPrepare = new Label();
            lblPrepare.SetBounds(12, 12, 276, 20);
            lblPrepare.Text = PublicClass.GetMessage("LabelText_prepareData");
            ProgressBar progressBar = new ProgressBar();
            progressBar.SetBounds(12, 38, 276, 18);
            // Marquee animates without a value, because the amount of work is not known.
            progressBar.Style = ProgressBarStyle.Marquee;
            Controls.Add(lblPrepare);
            Controls.Add(progressBar);
            Text = lblPrepare.Text;
            ClientSize = new Size(300, 68);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
