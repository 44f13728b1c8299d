/*
 * Runs the whole trimming pass in one modal form. The constructor stores the user's choices and
 * registers CancelAndClose as EmailsTrimmer's cancel delegate. When the form is shown, GetMails
 * collects the mail items, FindRedundantEmails pairs each redundant mail with its master, and
 * ShowResult lists them grouped by master. The Trim button saves each listed mail as a .msg file
 * and then deletes it. The static flag EmailsTrimmer.end is shared with EmailsTrimmer: it is
 * cleared on Shown, set by Cancel, by closing the form or by the delegate, and polled by the
 * analysis loop between mails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using EasyMailTrimmer.BLL;
using EasyMailTrimmer.Common;
using Microsoft.Office.Interop.Outlook;

namespace EasyMailTrimmer.UI
{
	/// <summary>
	/// Analyses the chosen emails, lists the redundant ones (earlier mails of a topic whose body a later
	/// mail contains) under the mail that contains them, and trims them.
	/// </summary>
	public class frmEmailTrimmingProcess : Form
	{
		private PublicClass.SelectedEmailsMode mSelectedEmailsMode;
		private ArrayList mSelectedEmailList;
		/// <summary>
		/// Counted in days; zero or less means no date limit.
		/// </summary>
		private int mReceivedTimeScope;
		private PublicClass.CompareMode mCompareMode;
		/// <summary>
		/// The number of characters cut from the start of an earlier mail's raw body before that
		/// body is searched for in later mails.
		/// </summary>
		private int mSkipCharLength;
		private string mStoreID;
		private string mExpireInfo;
		/// <summary>
		/// The single Outlook Application object whose Session both GetMails and TrimEmails use.
		/// </summary>
		private Microsoft.Office.Interop.Outlook.Application mApplication = new ApplicationClass();
		private ListViewColumnSorter mSorter = new ListViewColumnSorter();
		private long mSavedSize;

		private Label lblStatus;
		private ProgressBar progressBar;
		private ListView lvRedundantEmails;
		private Label lblSummary;
		private Button btnTrim;
		private Button btnCancel;

		public frmEmailTrimmingProcess(PublicClass.SelectedEmailsMode selectedEmailsMode, ArrayList selectedEmailList, int receivedTimeScope,
			PublicClass.CompareMode compareMode, int skipCharLength, string storeID, string expireInfo)
		{
			mSelectedEmailsMode = selectedEmailsMode;
			mSelectedEmailList = selectedEmailList;
			mReceivedTimeScope = receivedTimeScope;
			mCompareMode = compareMode;
			mSkipCharLength = skipCharLength;
			mStoreID = storeID;
			mExpireInfo = expireInfo;
			InitializeComponent();
			// The delegate is a static field, so the form constructed most recently is the one
			// that gets cancelled.
			EmailsTrimmer.cancelAndCloseProcess = new EmailsTrimmer.CancelAndCloseProcess(CancelAndClose);
		}

		/// <summary>Stops the analysis and closes the form; called from any thread.</summary>
		private void CancelAndClose()
		{
			EmailsTrimmer.end = true;
			// BeginInvoke runs Close on the form's UI thread. Without a window handle, only the
			// flag is set.
			if (IsHandleCreated) BeginInvoke(new MethodInvoker(Close));
		}

		private void frmEmailTrimmingProcess_Shown(object sender, EventArgs e)
		{
			try
			{
				// The flag is static and may still be true from an earlier form, so it is cleared
				// before the analysis starts.
				EmailsTrimmer.end = false;
				ShowResult(FindRedundantEmails(GetMails()));
			}
			catch (System.Exception ex)
			{
				PublicClass.ShowError(ex);
			}
		}

		/// <summary>The chosen mails, or the mails of the chosen folders, within the received-date scope.</summary>
		private List<MailItem> GetMails()
		{
			List<MailItem> mails = new List<MailItem>();
			NameSpace session = mApplication.Session;
			foreach (PublicClass.SelectedEmail selectedEmail in mSelectedEmailList)
			{
				if (mSelectedEmailsMode == PublicClass.SelectedEmailsMode.Selection)
					AddMail(mails, session.GetItemFromID(selectedEmail.EntryID, mStoreID));
				else
					foreach (object item in session.GetFolderFromID(selectedEmail.EntryID, mStoreID).Items)
						AddMail(mails, item);
			}
			return mails;
		}

		private void AddMail(List<MailItem> mails, object item)
		{
			MailItem mail = item as MailItem;
			// For example, a scope of 30 on 31 March at 10:00 keeps mails received since 1 March
			// at 10:00.
			if (mail != null && (mReceivedTimeScope <= 0 || mail.ReceivedTime >= DateTime.Now.AddDays(-mReceivedTimeScope)))
				mails.Add(mail);
		}

		/// <summary>
		/// Within each topic, an earlier mail is redundant when a later mail contains its body (less the
		/// skipped characters) and, with the From and To options, its sender and recipients; the latest
		/// such mail is its master.
		/// </summary>
		private List<KeyValuePair<MailItem, MasterEmail>> FindRedundantEmails(List<MailItem> mails)
		{
			List<KeyValuePair<MailItem, MasterEmail>> redundant = new List<KeyValuePair<MailItem, MasterEmail>>();
			bool matchFrom = PublicClass.GetAnalyzeOptionFrom();
			bool matchTo = PublicClass.GetAnalyzeOptionTo();
			string analysing = PublicClass.GetMessage("LabelText_analysing");
			// The maximum is never 0. Value rises by one per mail and ends at mails.Count.
			progressBar.Maximum = Math.Max(mails.Count, 1);
			// Topics are keyed by the prefix-stripped subject, compared case-sensitively: "RE:
			// Plan" joins "Plan", but "plan" forms a separate topic.
			foreach (IGrouping<string, MailItem> topic in mails.GroupBy(m => PublicClass.GetInitializedSubject(m.Subject)))
			{
				List<MailItem> thread = topic.OrderBy(m => m.ReceivedTime).ToList();
				// The later bodies are normalized whole, once per topic, and indexed in the same
				// order as thread.
				string[] bodies = thread.Select(m => Normalize(m.Body)).ToArray();
				for (int i = 0; i < thread.Count; i++)
				{
					// DoEvents lets the Cancel button and window messages be handled during the
					// loop; the flag is checked right after.
					System.Windows.Forms.Application.DoEvents();
					if (EmailsTrimmer.end) return redundant;
					progressBar.Value++;
					lblStatus.Text = string.Format(analysing, progressBar.Value, mails.Count);

					string body = thread[i].Body ?? "";
					// The skip counts raw characters, before any white space is removed. For
					// example, with a skip of 5 and IgnoreBlank, "Hello world" becomes " world"
					// and then "world". A body no longer than the skip gives "", which never
					// matches.
					string earlier = Normalize(body.Length > mSkipCharLength ? body.Substring(mSkipCharLength) : "");
					// The sender and recipients are normalized the same way and must appear in the
					// later body, for example in a quoted header.
					string sender = matchFrom ? Normalize(thread[i].SenderName) : null;
					string to = matchTo ? Normalize(thread[i].To) : null;
					// The search runs from the latest mail backwards, so the first match is the
					// latest mail that contains this one. The break lists each redundant mail only
					// once.
					for (int j = thread.Count - 1; j > i; j--)
					{
						if (Contains(bodies[j], earlier)
							&& (!matchFrom || Contains(bodies[j], sender))
							&& (!matchTo || Contains(bodies[j], to)))
						{
							redundant.Add(new KeyValuePair<MailItem, MasterEmail>(thread[i],
								new MasterEmail(thread[j].EntryID, thread[j].Subject, thread[j].ReceivedTime, thread[j].SenderName)));
							break;
						}
					}
				}
			}
			return redundant;
		}

		private string Normalize(string text)
		{
			if (text == null) return "";
			if (mCompareMode == PublicClass.CompareMode.IgnoreBlankAndQuote)
				text = Regex.Replace(text, @"^[ \t]*(>[ \t]*)+", "", RegexOptions.Multiline);
			if (mCompareMode != PublicClass.CompareMode.Identical)
				text = Regex.Replace(text, @"\s+", "");
			return text;
		}

		private static bool Contains(string text, string part)
		{
			// An empty part never matches, so an empty body, sender or To never makes a mail
			// redundant. The comparison is ordinal and case-sensitive.
			return part.Length > 0 && text.IndexOf(part, StringComparison.Ordinal) >= 0;
		}

		private void ShowResult(List<KeyValuePair<MailItem, MasterEmail>> redundant)
		{
			lvRedundantEmails.ShowGroups = PublicClass.GetShowGroup();
			foreach (KeyValuePair<MailItem, MasterEmail> pair in redundant)
			{
				MasterEmail master = pair.Value;
				// The key indexer gives null when no group has that key, so each master EntryID
				// gets exactly one group.
				ListViewGroup group = lvRedundantEmails.Groups[master.EntryID]
					?? lvRedundantEmails.Groups.Add(master.EntryID, string.Format(PublicClass.GetMessage("LabelText_master"), master.Subject, master.Sender, master.Received));
				MailItem mail = pair.Key;
				// The cells are in the same order as the ColumnText_emails names. Size is in
				// bytes, which column 3 sorts as an integer.
				ListViewItem item = new ListViewItem(new string[] { mail.Subject, mail.SenderName, mail.ReceivedTime.ToString(), mail.Size.ToString() }, group);
				// The EntryID is kept so TrimEmails can fetch the mail again from the store.
				item.Tag = mail.EntryID;
				lvRedundantEmails.Items.Add(item);
				mSavedSize += mail.Size;
			}
			lblStatus.Text = "";
			UpdateSummary();
		}

		private string SavedSpace
		{
			// For example, 1,572,864 bytes shows as "1.5 MB", and 512,000 bytes as "500.0 KB".
			get { return mSavedSize >= 1048576 ? (mSavedSize / 1048576.0).ToString("0.0") + " MB" : (mSavedSize / 1024.0).ToString("0.0") + " KB"; }
		}

		private void UpdateSummary()
		{
			int count = lvRedundantEmails.Items.Count;
			lblSummary.Text = count == 0 ? PublicClass.GetMessage("Message_00010") : string.Format(PublicClass.GetMessage("LabelText_summary"), count, SavedSpace);
			btnTrim.Enabled = count > 0;
		}

		private void lvRedundantEmails_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			try
			{
				// Clicking the column already sorted ascending reverses it; any other click sorts
				// ascending.
				if (e.Column == mSorter.SortColumn && mSorter.Order == SortOrder.Ascending)
					mSorter.Order = SortOrder.Descending;
				else
					mSorter.Order = SortOrder.Ascending;
				mSorter.SortColumn = e.Column;
				// Column 2 holds the received time and column 3 the size; the rest compare as
				// text.
				mSorter.ColumnDataType = e.Column == 2 ? ListViewColumnSorter.ColumnType.DateTime
					: e.Column == 3 ? ListViewColumnSorter.ColumnType.Int : ListViewColumnSorter.ColumnType.String;
				lvRedundantEmails.Sort();
			}
			catch (System.Exception ex)
			{
				PublicClass.ShowError(ex);
			}
		}

		private void btnTrim_Click(object sender, EventArgs e)
		{
			try
			{
				// Not activated: the evaluation only tells what trimming would save.
				if (!PublicClass.IsActived())
				{
					// Without activation, no mail is changed or deleted.
					new frmEvaluateMessage(SavedSpace, lvRedundantEmails.Items.Count).ShowDialog(this);
					return;
				}
				TrimEmails();
			}
			catch (System.Exception ex)
			{
				PublicClass.ShowError(ex);
			}
		}

		/// <summary>Saves each listed mail into the trimmed-emails folder, then deletes it from its folder.</summary>
		private void TrimEmails()
		{
			string folder = PublicClass.GetTrimmedEmailsFolder();
			// When no folder has been set, a warning is shown and nothing is trimmed.
			if (folder == "")
			{
				MessageBox.Show(PublicClass.GetMessage("Message_00009"), PublicClass.GetMessage("Message_00003"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			NameSpace session = mApplication.Session;
			int trimmed = 0;
			// The items are copied to an array first, because the loop removes them from the list.
			foreach (ListViewItem item in lvRedundantEmails.Items.Cast<ListViewItem>().ToArray())
			{
				MailItem mail = (MailItem)session.GetItemFromID((string)item.Tag, mStoreID);
				string name = EmailsTrimmer.RemoveInvalidCharInFileName(mail.Subject);
				string path = Path.Combine(folder, name + ".msg");
				// An existing name gets a number: "Plan.msg", then "Plan (2).msg", "Plan (3).msg"
				// and so on.
				for (int n = 2; File.Exists(path); n++)
					path = Path.Combine(folder, name + " (" + n + ").msg");
				mSavedSize -= mail.Size;
				// The mail is saved before it is deleted. If SaveAs throws, that mail and the ones
				// after it stay listed, and btnTrim_Click shows the error.
				mail.SaveAs(path, OlSaveAsType.olMSG);
				mail.Delete();
				lvRedundantEmails.Items.Remove(item);
				trimmed++;
			}
			UpdateSummary();
			MessageBox.Show(string.Format(PublicClass.GetMessage("Message_00011"), trimmed), PublicClass.GetMessage("Message_00003"), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			EmailsTrimmer.end = true;
			Close();
		}

		private void frmEmailTrimmingProcess_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing by any route, including the window's close box, also stops the analysis
			// loop.
			EmailsTrimmer.end = true;
		}

		/// <summary>
		/// Setting ListViewItemSorter to mSorter makes Sort use its column and order. Because
		/// widths has four entries, ColumnText_emails must hold at most four names separated by
		/// ";".
		/// </summary>
		private void InitializeComponent()
		{
			this.lblStatus = new Label();
			this.progressBar = new ProgressBar();
			this.lvRedundantEmails = new ListView();
			this.lblSummary = new Label();
			this.btnTrim = new Button();
			this.btnCancel = new Button();
			this.lblStatus.SetBounds(12, 12, 616, 20);
			this.progressBar.SetBounds(12, 36, 616, 18);
			this.lvRedundantEmails.SetBounds(12, 62, 616, 300);
			this.lvRedundantEmails.View = View.Details;
			this.lvRedundantEmails.FullRowSelect = true;
			this.lvRedundantEmails.ListViewItemSorter = mSorter;
			int[] widths = { 250, 150, 130, 80 };
			string[] columns = PublicClass.GetMessage("ColumnText_emails").Split(';');
			for (int i = 0; i < columns.Length; i++)
				this.lvRedundantEmails.Columns.Add(columns[i], widths[i]);
			this.lvRedundantEmails.ColumnClick += new ColumnClickEventHandler(this.lvRedundantEmails_ColumnClick);
			this.lblSummary.SetBounds(12, 370, 440, 40);
			this.btnTrim.SetBounds(472, 380, 75, 25);
			this.btnTrim.Text = PublicClass.GetMessage("ButtonText_trim");
			this.btnTrim.Enabled = false;
			this.btnTrim.Click += new EventHandler(this.btnTrim_Click);
			this.btnCancel.SetBounds(553, 380, 75, 25);
			this.btnCancel.Text = PublicClass.GetMessage("ButtonText_cancel");
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			this.Controls.AddRange(new Control[] { this.lblStatus, this.progressBar, this.lvRedundantEmails, this.lblSummary, this.btnTrim, this.btnCancel });
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(640, 420);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowIcon = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = PublicClass.GetMessage("Text_trimmingForm");
			this.Shown += new EventHandler(this.frmEmailTrimmingProcess_Shown);
			this.FormClosing += new FormClosingEventHandler(this.frmEmailTrimmingProcess_FormClosing);
		}
	}
}
