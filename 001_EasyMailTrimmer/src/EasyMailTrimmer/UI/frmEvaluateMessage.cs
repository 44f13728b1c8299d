/*
 * A fixed-size dialog that reports how much space was saved and how many redundant mails were
 * found, filling those values into its label when the form loads. The constructor stores both
 * values, and the Load handler substitutes them into the resource-supplied label text. Its two
 * buttons either close the dialog or hand off to the shared BuyNow routine.
 */
namespace EasyMailTrimmer.UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class frmEvaluateMessage : Form
    {
        // Private fields
        private string mSavedSpace;
        /// <summary>
        /// The count is shown through the {Q} placeholder.
        /// </summary>
        private int mRedundantMailsCount = 0;

        // Private UI Members
        private Label label1;
        private Button btnClose;
        private Button btnBuyNow;
        private IContainer components = null;

        public frmEvaluateMessage(string savedSpace, int redundantMailsCount)
        {
            this.mSavedSpace = savedSpace;
            this.mRedundantMailsCount = redundantMailsCount;
            this.InitializeComponent();
        }

        private void btnBuyNow_Click(object sender, EventArgs e)
        {
            try
            {
                Common.PublicClass.BuyNow();
            }
            catch
            {
                throw;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch
            {
                throw;
            }
        }

        private void frmEvaluateMessage_Load(object sender, EventArgs e)
        {
            // The label text comes from resources, so a missing placeholder simply leaves the text
            // unchanged; for example "{Q} mails" with a count of 3 becomes "3 mails".
            this.label1.Text = this.label1.Text.Replace("{S}", this.mSavedSpace);
            this.label1.Text = this.label1.Text.Replace("{Q}", Convert.ToString(this.mRedundantMailsCount));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each control's resources are looked up by its name key, with "$this" for the form
        /// itself, so the label text is already set before the Load handler replaces its
        /// placeholders.
        /// </summary>
        private void InitializeComponent()
        {
            Common.ComponentResourceManager manager = new Common.ComponentResourceManager(typeof(frmEvaluateMessage));
            this.label1 = new Label();
            this.btnClose = new Button();
            this.btnBuyNow = new Button();
            base.SuspendLayout();
            manager.ApplyResources(this.label1, "label1");
            this.label1.Cursor = Cursors.Default;
            this.label1.Name = "label1";
            manager.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            manager.ApplyResources(this.btnBuyNow, "btnBuyNow");
            this.btnBuyNow.Name = "btnBuyNow";
            this.btnBuyNow.UseVisualStyleBackColor = true;
            this.btnBuyNow.Click += new EventHandler(this.btnBuyNow_Click);
            manager.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.label1);
            base.Controls.Add(this.btnClose);
            base.Controls.Add(this.btnBuyNow);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmEvaluateMessage";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.Load += new EventHandler(this.frmEvaluateMessage_Load);
            base.ResumeLayout(false);
        }
    }
}
