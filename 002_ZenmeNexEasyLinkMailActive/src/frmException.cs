/*
 * Builds an error dialog in code: an icon chosen from a MessageBoxIcon, the message, the stack
 * trace in a read-only scrolling box, and one OK button. That button is both the accept and the
 * cancel button, so Enter, Esc and a click all close the dialog with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenmeNex.EasyLinkMail.Active
{
	/// <summary>
	/// Shows an error: its icon, message and stack trace, and a button that closes the dialog.
	/// </summary>
	public class frmException : Form
	{
		public frmException(string message, string stackTrace, MessageBoxIcon icon, string title)
		{
			Text = title;
			ClientSize = new Size(480, 260);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;

			PictureBox picIcon = new PictureBox();
			picIcon.SetBounds(12, 12, 32, 32);
			// ToBitmap copies the system icon into a bitmap for the 32×32 picture box.
			picIcon.Image = GetIcon(icon).ToBitmap();

			Label lblMessage = new Label();
			lblMessage.SetBounds(56, 12, 412, 44);
			lblMessage.Name = "lblMessage";
			lblMessage.Text = message;

			TextBox txtStackTrace = new TextBox();
			txtStackTrace.SetBounds(12, 62, 456, 150);
			txtStackTrace.Name = "txtStackTrace";
			txtStackTrace.Multiline = true;
			txtStackTrace.ReadOnly = true;
			txtStackTrace.ScrollBars = ScrollBars.Both;
			txtStackTrace.Text = stackTrace;

			Button btnClose = new Button();
			btnClose.SetBounds(393, 224, 75, 25);
			btnClose.Text = "OK";
			btnClose.DialogResult = DialogResult.OK;

			Controls.AddRange(new Control[] { picIcon, lblMessage, txtStackTrace, btnClose });
			AcceptButton = btnClose;
			CancelButton = btnClose;
		}

		private static Icon GetIcon(MessageBoxIcon icon)
		{
			switch (icon)
			{
				case MessageBoxIcon.Error: return SystemIcons.Error;
				case MessageBoxIcon.Warning: return SystemIcons.Warning;
				case MessageBoxIcon.Question: return SystemIcons.Question;
				// Error, Warning and Information share their values with Hand/Stop, Exclamation
				// and Asterisk, so those aliases map here too; None and any other value show the
				// information icon.
				default: return SystemIcons.Information;
			}
		}
	}
}
