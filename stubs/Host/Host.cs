// Stand-in for Outlook as the add-in's host: opens a mail store folder, shows its folders and the
// mails of the current folder (the explorer's CurrentFolder and Selection), loads the add-in unless
// its LoadBehavior is 2, shows the add-in's commands as buttons, and shuts the add-in down on closing.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;

namespace Host
{
    public class HostForm : Form
    {
        private readonly Explorer mExplorer = new ApplicationClass().ActiveExplorer();
        private readonly TreeView mFolders = new TreeView();
        private readonly ListView mMails = new ListView();
        private readonly EasyMailTrimmer.Connect mAddin;

        [STAThread]
        public static void Main(string[] args)
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            ApplicationClass.Open(args[0]);
            System.Windows.Forms.Application.Run(new HostForm());
        }

        public HostForm()
        {
            Text = "Outlook stand-in";
            ClientSize = new Size(760, 440);
            mFolders.SetBounds(8, 40, 220, 392);
            mFolders.AfterSelect += (s, e) => { mExplorer.CurrentFolder = (MAPIFolder)e.Node.Tag; ShowMails(); };
            foreach (MAPIFolder store in new ApplicationClass().Session.Folders) AddFolder(mFolders.Nodes, store);
            mFolders.ExpandAll();
            mMails.SetBounds(236, 40, 516, 392);
            mMails.View = View.Details;
            mMails.FullRowSelect = true;
            mMails.HideSelection = false;
            mMails.Columns.Add("Subject", 220);
            mMails.Columns.Add("From", 140);
            mMails.Columns.Add("Received", 140);
            mMails.SelectedIndexChanged += (s, e) =>
                mExplorer.Selection = new Selection(mMails.SelectedItems.Cast<ListViewItem>().Select(i => i.Tag).ToList());
            Controls.Add(mFolders);
            Controls.Add(mMails);

            // Outlook's own rule: LoadBehavior 2 leaves the add-in off.
            object loadBehavior = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\Outlook\Addins\EasyMailTrimmer.Connect")?.GetValue("LoadBehavior");
            if (Convert.ToString(loadBehavior) != "2")
            {
                mAddin = new EasyMailTrimmer.Connect();
                mAddin.OnConnection();
                AddCommand("Trim emails", mAddin.TrimEmails);
                AddCommand("Options", mAddin.ShowOptions);
                AddCommand("Activate", mAddin.Activate);
                FormClosing += (s, e) => mAddin.OnBeginShutdown();
            }

            // Mails that the add-in removes leave the list, as Outlook's own view follows its store.
            Timer refresh = new Timer { Interval = 1000, Enabled = true };
            // Only a change in the folder's item count redraws the list, so a mail edited in place
            // keeps its old row here, while Outlook's own view shows any change to the folder.
            refresh.Tick += (s, e) => { if (mExplorer.CurrentFolder != null && mExplorer.CurrentFolder.Items.Count != mMails.Items.Count) ShowMails(); };
        }

        private void AddFolder(TreeNodeCollection nodes, MAPIFolder folder)
        {
            TreeNode node = nodes.Add(folder.Name);
            node.Tag = folder;
            foreach (MAPIFolder child in folder.Folders) AddFolder(node.Nodes, child);
        }

        private void AddCommand(string text, Action command)
        {
            Button button = new Button { Text = text, Name = text, Bounds = new Rectangle(8 + 110 * (Controls.Count - 2), 8, 100, 25) };
            button.Click += (s, e) => command();
            Controls.Add(button);
        }

        private void ShowMails()
        {
            mMails.Items.Clear();
            mExplorer.Selection = new Selection(new object[0]);
            foreach (MailItem mail in mExplorer.CurrentFolder.Items)
                mMails.Items.Add(new ListViewItem(new[] { mail.Subject, mail.SenderName, mail.ReceivedTime.ToString() }) { Tag = mail });
        }
    }
}
