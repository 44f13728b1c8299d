/*
 * Shows a fixed dialog with a read-only statement and a close button. The coded layout is applied
 * first, and ApplyResources then replaces it with values from the form's resources for the current
 * UI culture, such as texts and any stored sizes.
 */
using System.Windows.Forms;

namespace ZenmeNex.EasyLinkMail.Active
{
	/// <summary>
	/// Shows the statement on how the registration data is used.
	/// </summary>
	public class frmStatement : Form
	{
		private TextBox txtStatement;
		private Button btnClose;

		public frmStatement()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmStatement));
			this.txtStatement = new TextBox();
			this.btnClose = new Button();
			this.txtStatement.Multiline = true;
			this.txtStatement.ReadOnly = true;
			this.txtStatement.Name = "txtStatement";
			this.txtStatement.SetBounds(12, 12, 400, 200);
			resources.ApplyResources(this.txtStatement, "txtStatement");
			// Giving the button a DialogResult closes a modal dialog without a click handler.
			this.btnClose.DialogResult = DialogResult.OK;
			this.btnClose.Name = "btnClose";
			this.btnClose.SetBounds(337, 222, 75, 25);
			resources.ApplyResources(this.btnClose, "btnClose");
			this.ClientSize = new System.Drawing.Size(424, 259);
			this.Controls.Add(this.txtStatement);
			this.Controls.Add(this.btnClose);
			this.AcceptButton = this.btnClose;
			this.CancelButton = this.btnClose;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			// "$this" is the resource prefix for the form itself, so this call sets the form's
			// title and related properties from the resources.
			resources.ApplyResources(this, "$this");
		}
	}
}
