/*
 * Shows a modal dialog in which the user chooses either the messages selected in the active
 * Outlook explorer or a set of checked mail folders from one account, along with a received-date
 * scope, a compare mode and a skip length. On load, each usable top-level folder of the Outlook
 * session becomes an off-screen TreeView of its mail subfolders, cached in
 * mProfessionalTreeViewList in the same order as the account combo's entries. Choosing an account
 * copies that cached tree into tvMailFolders, then checks and reveals a default folder. A
 * Redemption RDO session works alongside the Outlook object model to classify folders and find a
 * store's default folders. After OK, Display calls SetSelectedEmailList, which appends entry IDs
 * and folder paths to the caller's list and writes the other choices back through ref parameters.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using EasyMailTrimmer.Common;


using Microsoft.Office.Interop.Outlook;
using EasyMailTrimmer;
using System.Security.Cryptography;
using Redemption;


using EasyMailTrimmer.BLL;


namespace EasyMailTrimmer.UI
{
	/// <summary>
	/// Lets the user choose the emails or mail folders to analyze.
	/// </summary>
	public class frmSelectEmails : System.Windows.Forms.Form
	{

		private RadioButton rbAnalyzeSelectedMails;
		private Panel pnlTop;
		private Panel pnlBottom;
		private ucLine ucLineBottom;
		private Panel pnlMiddle;
		private TreeView tvMailFolders;
		private ComboBox cboProfessionalFolders;
		private RadioButton rbAnalyzeSelectedFolders;
		private Label lblHeader;
		private Button btnCancel;
		private Button btnStart;
		private ComboBox cboMailReceviedDate;
		private Label lblDescription;
		private Button btnHelp;
		private CheckBox chkMailReceiveDate;
		private Panel pnlLeft;
		private PictureBox pictureBox2;
		private MaskedTextBox txtSkipCharLength;
		private CheckBox chkSkipChar;
		private Label label1;
		private Label label2;
		/// <summary>
		/// Holds one PublicClass.ProfessionalTreeView per listed account, added in step with the
		/// account combo's entries, so an index into cboProfessionalFolders is also an index into
		/// this list.
		/// </summary>
		private ArrayList mProfessionalTreeViewList;
		private ComboBox cboCompareMode;
		private Microsoft.Office.Interop.Outlook.Application mApplication;
		private RDOSession mRDOSession;
		

		private string mExpireInfo = "";
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public frmSelectEmails()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// One Outlook application object and one Redemption session are opened per dialog and
			// used by every folder lookup in this form; Dispose logs the session off.
			mApplication = new ApplicationClass();
			mRDOSession = new RDOSessionClass();
			mRDOSession.Logon("","",false,true,null,false);
		}

		private void frmSelectEmails_Load(object sender, System.EventArgs e)
		{
			ucLineBottom.Text = "";
			// Order matters here. InitProfessionalTreeView binds the account combo, which raises
			// SelectedIndexChanged and fills the tree, and InitSelectEmailType then reads that
			// combo's data source. Any failure is shown to the user and the dialog still opens.
			try
			{
				this.Text = this.Text + PublicClass.GetTrailInfo();
				InitProfessionalTreeView();
				InitSelectEmailType();
				InitReceivedInDateItems();
				InitCompareMode();
			}
			catch (System.Exception oError)
			{
				PublicClass.ShowError(oError);
			}
		}

		private void InitProfessionalTreeView()
		{
			try
			{
				mProfessionalTreeViewList = new ArrayList();
				ArrayList professionalEmailAccounts = new ArrayList();
		

				// Each top-level session folder is treated as one account. A folder that is not a
				// mail folder, or that IsHotmailPersonalFolder flags, is left out, and one that
				// throws while being read is skipped silently.
				foreach (MAPIFolder professionalFolder in mApplication.Session.Folders)
				{
					try
					{
						if(professionalFolder.DefaultItemType != Microsoft.Office.Interop.Outlook.OlItemType.olMailItem)
							continue;
						if(IsHotmailPersonalFolder(professionalFolder))
							continue;

						TreeView personalFolderTree = new TreeView();

						// The hierarchy is built once into a TreeView that is never placed on the
						// form; it works as a cache that
						// cboProfessionalFolders_SelectedIndexChanged copies from.
						AddRootFolder(professionalFolder, personalFolderTree);
			
						PublicClass.ProfessionalTreeView tempTreeView = new PublicClass.ProfessionalTreeView();
						tempTreeView.EntryID = professionalFolder.EntryID;
						tempTreeView.Name = professionalFolder.Name;
						tempTreeView.Tree = personalFolderTree;

						mProfessionalTreeViewList.Add(tempTreeView);
						// Key is the StoreID and Value the display name, matching the combo's
						// ValueMember and DisplayMember.
						professionalEmailAccounts.Add(new DictionaryEntry(professionalFolder.StoreID, professionalFolder.Name));
					}
					catch{}
					
				}
				if (mProfessionalTreeViewList == null)
					return;

				cboProfessionalFolders.DisplayMember = "value";
				cboProfessionalFolders.ValueMember = "key";
				// Binding and then setting SelectedIndex raises SelectedIndexChanged, which
				// indexes mProfessionalTreeViewList, so the list must be filled before this point.
				cboProfessionalFolders.DataSource = professionalEmailAccounts;
				cboProfessionalFolders.SelectedIndex = 0;
			}
			catch
			{
				throw;
			}
		}

	

		private void InitReceivedInDateItems()
		{
			try
			{
				string receivedDateScope = PublicClass.GetMessage("ComboxText_receivedDateScope");
				string receivedDateValue = PublicClass.GetMessage("ComboxValue_receivedDateScope");
				// Both resource strings are semicolon-separated and read in pairs: text "A;B" with
				// values "1;2" gives entries (1,"A") and (2,"B"). The loop runs over the texts, so
				// the value list needs at least as many integer entries, or Convert.ToInt32 or the
				// index throws.
				string[] arrCbotext = receivedDateScope.Split(';');
				string[] arrCboValue = receivedDateValue.Split(';');

				cboMailReceviedDate.Items.Clear();
                ArrayList receivedDateItems = new ArrayList();
                for (int i = 0; i < arrCbotext.Length; i++)
				{
                    receivedDateItems.Add(new DictionaryEntry(Convert.ToInt32(arrCboValue[i]), arrCbotext[i]));
				}

				cboMailReceviedDate.DataSource = receivedDateItems;
                cboMailReceviedDate.DisplayMember = "Value";
                cboMailReceviedDate.ValueMember = "Key";
				cboMailReceviedDate.SelectedIndex = 0;
			}
			catch
			{
				throw;
			}
		}

		private void InitCompareMode()
		{
			try
			{
		

				string compareMode = PublicClass.GetMessage("ComboxText_compareMode");
				string compareModeValue = PublicClass.GetMessage("ComboxValue_compareMode");
				string[] arrCbotext = compareMode.Split(';');
				string[] arrCboValue = compareModeValue.Split(';');

				cboCompareMode.Items.Clear();
				ArrayList comparmodeitems = new ArrayList();
				for (int i = 0; i < arrCbotext.Length; i++)
				{
					comparmodeitems.Add(new DictionaryEntry(Convert.ToInt32(arrCboValue[i]), arrCbotext[i]));
				}

				cboCompareMode.DataSource = comparmodeitems;
				cboCompareMode.DisplayMember = "Value";
				cboCompareMode.ValueMember = "Key";
				// Index 2 makes the third entry the default, so the compare-mode resource lists
				// need at least three entries.
				cboCompareMode.SelectedIndex = 2;
			}
			catch
			{
				throw;
			}
		}
		private void InitSelectEmailType()
		{
			try
			{
				MAPIFolder professionalFolder = GetProfessionalFolder(mApplication);
				MAPIFolder currentFolder = mApplication.ActiveExplorer().CurrentFolder;

				// When the account root is flagged by IsHotmailPersonalFolder, only folder mode is
				// offered.
				if(IsHotmailPersonalFolder(professionalFolder))
				{
					rbAnalyzeSelectedFolders.Checked = true;
					rbAnalyzeSelectedMails.Enabled = false;
				}
				else
				{
					// olTaskItem only stands for "not mail": if reading DefaultItemType throws,
					// the current folder is treated as holding no mail.
					Microsoft.Office.Interop.Outlook.OlItemType currentFolderType = Microsoft.Office.Interop.Outlook.OlItemType.olTaskItem;
					try
					{
						currentFolderType = currentFolder.DefaultItemType;
					}
					catch{}

					if(currentFolder == null)
					{
						rbAnalyzeSelectedFolders.Checked = true;
						rbAnalyzeSelectedMails.Enabled = false;
					}
					else if(currentFolderType == Microsoft.Office.Interop.Outlook.OlItemType.olMailItem)
					{
						// Folder mode is the default even when messages are selected; the
						// selected-mails option stays enabled only if the explorer reports at
						// least one selected item.
						int selectEmailsCount = 0;
						try
						{
							selectEmailsCount = mApplication.ActiveExplorer().Selection.Count;
						}
						catch{}
						if(selectEmailsCount == 0)
						{
							rbAnalyzeSelectedMails.Enabled = false;
						}
						rbAnalyzeSelectedFolders.Checked = true;
					}
					else
					{
						rbAnalyzeSelectedFolders.Checked = true;
						rbAnalyzeSelectedMails.Enabled = false;
					}
				}

				if(currentFolder != null)
				{
					// Selecting the account that holds the current folder raises
					// SelectedIndexChanged, which rebuilds the tree and preselects that folder. A
					// store left out of the account list keeps the first account selected.
					foreach(DictionaryEntry account in (ArrayList)cboProfessionalFolders.DataSource)
					{
						if((string)account.Key == currentFolder.StoreID)
							cboProfessionalFolders.SelectedValue = currentFolder.StoreID;
					}
				}
			}
			catch
			{
				throw;
			}
		}

		private bool IsHotmailPersonalFolder(MAPIFolder personalFolder)
		{
			try
			{
				// Null input returns false instead of throwing.
				if(personalFolder == null)
					return false;

				RDOFolder rdoFolder = mRDOSession.GetFolderFromID(personalFolder.EntryID,personalFolder.StoreID,16);

				// A folder Redemption cannot open is handled the same way as one whose default
				// message class is IPM.DAV; ToLower makes that comparison ignore case.
				if(rdoFolder == null || (rdoFolder.DefaultMessageClass.ToLower() == "ipm.dav"))
					return true;

				return false;
			}
			catch
			{
				throw;
			}
		}
		/// <summary>
		/// Finds the root folder of the store to preselect. With one top-level folder, this is the
		/// parent of the default Inbox. Otherwise it is the folder Outlook resolves from the RDO
		/// store holding the explorer's current folder, falling back to the Inbox's parent when
		/// that lookup throws or returns null.
		/// </summary>
		private MAPIFolder GetProfessionalFolder(Microsoft.Office.Interop.Outlook.Application application)
		{
			try
			{
				MAPIFolder professionalFolder = null;
				if(application.Session.Folders.Count == 1)
				{
					professionalFolder = application.Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox).Parent as MAPIFolder;
				}
				else
				{
					RDOStore rdoStore = null;
					try
					{
						rdoStore = mRDOSession.GetStoreFromID(application.ActiveExplorer().CurrentFolder.StoreID,16);
					}
					catch{}
					if(rdoStore == null)
					{
						professionalFolder = application.Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox).Parent as MAPIFolder;
					}
					else
					{
						professionalFolder = application.Session.GetFolderFromID(rdoStore.EntryID,"");
					}
				}
				return professionalFolder;
			}
			catch
			{
				throw;
			}
		}

		public System.Windows.Forms.DialogResult Display(ref PublicClass.SelectedEmailsMode selectedEmailsMode, ref ArrayList selectedEmailList, ref int selectedEmailsReceivedTimeScope, ref PublicClass.CompareMode compareMode,ref int skipCharLength, ref string storeID,string expireInfo)
		{
			try
			{
				this.mExpireInfo = expireInfo;
				// The ref outputs are written only when the dialog returns OK. Entries are
				// appended to selectedEmailList, which must be non-null; TrimEmail hands in an
				// empty one for each run.
				DialogResult resultDlg = this.ShowDialog();
				if(resultDlg == DialogResult.OK)
				{
					// The progress form is shown and DoEvents lets it paint before the collection
					// walk. The finally block closes it even when collection throws, and the
					// exception still reaches the caller.
					frmPrepareDataProgressbar frmPrepareData = new frmPrepareDataProgressbar();
					try
					{
						frmPrepareData.Show();
                        frmPrepareData.Cursor = Cursors.WaitCursor;
						System.Windows.Forms.Application.DoEvents();

						SetSelectedEmailList(ref selectedEmailsMode, ref selectedEmailList,ref selectedEmailsReceivedTimeScope,ref compareMode, ref skipCharLength, ref storeID);
					}
					catch
					{
						throw;
					}
					finally
					{
						frmPrepareData.Cursor = Cursors.Default;
						frmPrepareData.Close();
					}
				}
				return resultDlg;
			}
			catch
			{
				throw;
			}
		}

		private void SetSelectedEmailList(ref PublicClass.SelectedEmailsMode selectedEmailsMode, ref ArrayList selectedEmailList, ref int selectedEmailsReceivedTimeScope, ref PublicClass.CompareMode compareMode, ref int skipCharLength, ref string storeID)
		{


			//get receivedDateScope
			if(chkMailReceiveDate.Checked == true)
			{
				// The selected item's integer key is passed on; 0 is written when the date filter
				// is off.
				selectedEmailsReceivedTimeScope =Convert.ToInt32(cboMailReceviedDate.SelectedValue);
			}
			else
			{
				selectedEmailsReceivedTimeScope = 0;
			}

			//get skipCharLenth
			if(chkSkipChar.Checked)
			{
				// The masked box's text is trimmed and parsed, so an empty or non-numeric entry
				// makes Convert.ToInt32 throw, which Display passes on after closing the progress
				// form.
				skipCharLength = Convert.ToInt32(txtSkipCharLength.Text.Trim());
			}
			else
			{
				skipCharLength = 0;
			}


			//get selected compare mode
			compareMode = (PublicClass.CompareMode)Enum.ToObject(typeof(PublicClass.CompareMode),Convert.ToInt32(cboCompareMode.SelectedValue));
		
			if (rbAnalyzeSelectedMails.Checked == true)
			{
				selectedEmailsMode = PublicClass.SelectedEmailsMode.Selection;
				// Each entry takes the current folder's path, and only items that are MailItem are
				// added; other selected item types are passed over.
				storeID = mApplication.ActiveExplorer().CurrentFolder.StoreID;
				foreach (object o in mApplication.ActiveExplorer().Selection)
				{
					if (o is MailItem)
					{
						PublicClass.SelectedEmail tempSelectedEmail = new PublicClass.SelectedEmail();
						tempSelectedEmail.EntryID = ((MailItem)o).EntryID;
						tempSelectedEmail.FullPath = mApplication.ActiveExplorer().CurrentFolder.FullFolderPath;
						selectedEmailList.Add(tempSelectedEmail);
					}
					System.Windows.Forms.Application.DoEvents();
				}
			}
			else
			{
				selectedEmailsMode = PublicClass.SelectedEmailsMode.MultiFolders;
				storeID = cboProfessionalFolders.SelectedValue.ToString();
				// Nodes keep folder entry IDs in Name, set by AddRootFolder and AddFolders and
				// copied by InitTreeViewByTreeView, so each checked node is resolved back to its
				// folder to get the full path. Top-level nodes are handled here, and
				// SetSelectEmailFromTreeNode descends into every branch, including those under
				// unchecked nodes.
				foreach (TreeNode currentNode in tvMailFolders.Nodes)
				{
					if (currentNode.Checked == true)
					{
						MAPIFolder tree_currentMAPIFolder = mApplication.Session.GetFolderFromID(currentNode.Name, null);
						PublicClass.SelectedEmail tempSelectedEmail = new PublicClass.SelectedEmail();
						tempSelectedEmail.EntryID = currentNode.Name;
						tempSelectedEmail.FullPath = tree_currentMAPIFolder.FullFolderPath;
						selectedEmailList.Add(tempSelectedEmail);
					}
					SetSelectEmailFromTreeNode(currentNode, ref selectedEmailList);
					System.Windows.Forms.Application.DoEvents();
				}
			}
		}

		/// <summary>
		/// Depth-first walk that adds every checked descendant of node in tree order, parent before
		/// children. A checked parent and each of its checked children get separate entries.
		/// </summary>
		private void SetSelectEmailFromTreeNode(TreeNode node, ref ArrayList selectedEmailList)
		{
			MAPIFolder tempFolder;
			foreach (TreeNode currentNode in node.Nodes)
			{
				if (currentNode.Checked == true)
				{
					tempFolder = mApplication.Session.GetFolderFromID(currentNode.Name, null);
					PublicClass.SelectedEmail tempSelectedEmail = new PublicClass.SelectedEmail();
					tempSelectedEmail.EntryID = currentNode.Name;
					tempSelectedEmail.FullPath = tempFolder.FullFolderPath;

					selectedEmailList.Add(tempSelectedEmail);
				}
				SetSelectEmailFromTreeNode(currentNode, ref selectedEmailList);
			}
		}
	
		private void rbAnalyzeSelectedMails_CheckedChanged(object sender, System.EventArgs e)
		{
			// Selected-mail mode ignores the account and tree, so both are disabled. This one
			// handler covers both states because the two radio buttons share a panel and exclude
			// each other.
			if(rbAnalyzeSelectedMails.Checked==true)
			{
				cboProfessionalFolders.Enabled = false;
				tvMailFolders.Enabled = false;
			}
			else
			{
				cboProfessionalFolders.Enabled = true;
				tvMailFolders.Enabled = true;
			}
		}

		/// <summary>
		/// Returns true when the folder is the store's Deleted Items, Junk, RSS Feeds or Sync
		/// Issues default folder, compared by entry ID. Each lookup has its own try block, so a
		/// store lacking one of these folders still gets the remaining checks; if every lookup
		/// fails, the answer is false.
		/// </summary>
		private bool IsSpecialFolder(RDOStore currentStore,MAPIFolder currentFolder)
		{
			try
			{
				RDOFolder specialFolder = currentStore.GetDefaultFolder(rdoDefaultFolders.olFolderDeletedItems);
				if(currentFolder.EntryID==specialFolder.EntryID)
					return true;
			}
			catch{}
			try
			{
				RDOFolder specialFolder = currentStore.GetDefaultFolder(rdoDefaultFolders.olFolderJunk);
				if(currentFolder.EntryID==specialFolder.EntryID)
					return true;
			}
			catch{}
			try
			{
				RDOFolder specialFolder = currentStore.GetDefaultFolder(rdoDefaultFolders.olFolderRssFeeds);
				if(currentFolder.EntryID==specialFolder.EntryID)
					return true;
			}
			catch{}
			try
			{
				RDOFolder specialFolder = currentStore.GetDefaultFolder(rdoDefaultFolders.olFolderSyncIssues);
				if(currentFolder.EntryID==specialFolder.EntryID)
					return true;
			}
			catch{}
			return false;
		}

		private void AddRootFolder(MAPIFolder professionalFolder, TreeView treeView)
		{
				try
				{
					// Only root-level children are filtered through IsSpecialFolder; deeper levels
					// come from AddFolders, which applies no such filter. A child that throws is
					// skipped, and a failure to get the store leaves the tree empty.
					RDOStore currentStore = mRDOSession.GetStoreFromID(professionalFolder.StoreID,16);
					
					foreach (MAPIFolder folder in professionalFolder.Folders)
					{
						
						try
						{
							
							if(folder.DefaultItemType==Microsoft.Office.Interop.Outlook.OlItemType.olMailItem )
							{
								if(IsSpecialFolder(currentStore,folder))
									continue;

								// Nodes.Add(key, text) puts the entry ID in the node's Name, which
								// later code uses to find the folder again.
								TreeNode newFolderNode = treeView.Nodes.Add(folder.EntryID, folder.Name);

								if(folder.Folders.Count > 0)
									AddFolders(folder, newFolderNode);
							}
						}
						catch{}
					}
				}
				catch
				{
				}
		}

		/// <summary>
		/// Recursively copies parentFolder's mail subfolders under parentNode. A subfolder that is
		/// not a mail folder is dropped together with everything beneath it.
		/// </summary>
		private void AddFolders(MAPIFolder parentFolder, TreeNode parentNode)
		{
			try
			{
				foreach (MAPIFolder folder in parentFolder.Folders)
				{
					try
					{
						if(folder.DefaultItemType==Microsoft.Office.Interop.Outlook.OlItemType.olMailItem )
						{
							TreeNode newFolderNode = parentNode.Nodes.Add(folder.EntryID, folder.Name);
							if(folder.Folders.Count > 0)
								AddFolders(folder, newFolderNode);
						}
					}
					catch{}
				}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Rebuilds tvMailFolders for the chosen account from its cached tree and picks one folder
		/// to pre-check. It uses the explorer's current folder when that is a mail folder in this
		/// store, or the store's Inbox when the current folder is special or any test fails.
		/// </summary>
		private void cboProfessionalFolders_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Relies on mProfessionalTreeViewList having the same order as the combo's data
			// source.
			PublicClass.ProfessionalTreeView professionalAccountTreeView = (PublicClass.ProfessionalTreeView)(mProfessionalTreeViewList[cboProfessionalFolders.SelectedIndex]) ;
			string storeID = cboProfessionalFolders.SelectedValue.ToString();
			RDOStore currentStore = mRDOSession.GetStoreFromID(storeID,16);

			MAPIFolder currentFolder = mApplication.ActiveExplorer().CurrentFolder;
			string defaultSelectedEntryID;
			TreeNode defaultSelectedNode = null;

			Microsoft.Office.Interop.Outlook.OlItemType currentFolderType = Microsoft.Office.Interop.Outlook.OlItemType.olTaskItem;
			try
			{
				currentFolderType = currentFolder.DefaultItemType;
			}
			catch{}
			// Comparing the name with the combo text leaves out the store root itself, which has
			// no node in the tree.
			if(currentFolder != null && currentFolderType == Microsoft.Office.Interop.Outlook.OlItemType.olMailItem 
				&& currentFolder.Name != cboProfessionalFolders.Text && currentFolder.StoreID == storeID)
			{
				if(IsSpecialFolder(currentStore,currentFolder))
				{
					defaultSelectedEntryID = currentStore.GetDefaultFolder(rdoDefaultFolders.olFolderInbox).EntryID;
				}
				else
				{
					defaultSelectedEntryID = currentFolder.EntryID;
				}

			}
			else
			{
				defaultSelectedEntryID = currentStore.GetDefaultFolder(rdoDefaultFolders.olFolderInbox).EntryID;
			}
			InitTreeViewByTreeView(professionalAccountTreeView.Tree, this.tvMailFolders,defaultSelectedEntryID,ref defaultSelectedNode);
			tvMailFolders.Sort();

			SetSelectedTreeNode(defaultSelectedNode);
		}

		/// <summary>
		/// Expands every ancestor so the preselected node is visible, then focuses the tree; a null
		/// node just leaves nothing selected.
		/// </summary>
		private void SetSelectedTreeNode(TreeNode defaultSelectedNode)
		{
			tvMailFolders.SelectedNode = defaultSelectedNode;
			TreeNode tempNode = defaultSelectedNode;
			if (tempNode != null)
			{
				while(tempNode.Parent!=null)
				{
					tempNode.Parent.Expand();
					tempNode = tempNode.Parent;
				}
			}
			tvMailFolders.Select();
		}

		/// <summary>
		/// Copies the source nodes by Name and Text into a cleared destination, checks the node
		/// whose Name equals defaultSelectedEntryID and reports it through defaultSelectedNode.
		/// With no match, the value passed in is kept; if several matched, the last one visited
		/// wins. Copying leaves the cached trees unchanged for later account switches.
		/// </summary>
		public void InitTreeViewByTreeView(TreeView sourceTreeView, TreeView destinationTreeView, string defaultSelectedEntryID, ref TreeNode defaultSelectedNode)
		{
			try
			{

				destinationTreeView.Nodes.Clear();
				foreach (TreeNode currentNode in sourceTreeView.Nodes)
				{
					TreeNode newAddNode = destinationTreeView.Nodes.Add(currentNode.Name, currentNode.Text);
					if(newAddNode.Name == defaultSelectedEntryID)
					{
						newAddNode.Checked = true;
						defaultSelectedNode = newAddNode;
					}
					if (currentNode.Nodes.Count > 0)
					{
						AddSubNodes(currentNode, newAddNode,defaultSelectedEntryID,ref defaultSelectedNode);
					}
				}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Recursive part of InitTreeViewByTreeView, applying the same copy and match rule one
		/// level down.
		/// </summary>
		private void AddSubNodes(TreeNode sourceNode,TreeNode desNode, string defaultSelectedEntryID, ref TreeNode defaultSelectedNode)
		{
			try
			{
				foreach (TreeNode currentNode in sourceNode.Nodes)
				{
					TreeNode newAddNode = desNode.Nodes.Add(currentNode.Name, currentNode.Text);
					if(newAddNode.Name == defaultSelectedEntryID)
					{
						newAddNode.Checked = true;
						defaultSelectedNode = newAddNode;
					}

					if (currentNode.Nodes.Count > 0)
					{
						AddSubNodes(currentNode, newAddNode, defaultSelectedEntryID,ref defaultSelectedNode);
					}
				}
			}
			catch
			{
				throw;
			}
		}
		/// <summary>
		/// Sets Checked on every descendant of parentNode but not on parentNode itself;
		/// CheckRecursiveNode does the same for deeper levels. Exceptions are swallowed, so the
		/// loop stops at the first failure.
		/// </summary>
		public static void CheckNode (TreeNode parentNode, bool selected)
		{

			try 
			{
				if (parentNode == null) return;

				foreach (TreeNode node in parentNode.Nodes)
				{
					node.Checked = selected;
					if (node.Nodes.Count > 0) CheckRecursiveNode (node, selected);
				}
			}
			catch{}
		}

		private static void CheckRecursiveNode (TreeNode parentNode, bool selected)
		{

			try
			{
				if (parentNode == null) return;

				foreach (TreeNode node in parentNode.Nodes)
				{
					node.Checked = selected;
					if (node.Nodes.Count > 0) CheckRecursiveNode (node, selected);
				}
			}
			catch{}
		}

		private void tvMailFolders_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			try
			{
				try
				{
					// The handler removes itself while it copies the new state down to
					// descendants, so those changes don't re-enter it, and adds itself back
					// afterwards.
					tvMailFolders.AfterCheck -= new TreeViewEventHandler(tvMailFolders_AfterCheck);
				}
				catch{}
				TreeNode currentNode = e.Node;
				CheckNode(currentNode, currentNode.Checked);
				currentNode.Expand();
				tvMailFolders.SelectedNode = currentNode;
				tvMailFolders.AfterCheck += new TreeViewEventHandler(tvMailFolders_AfterCheck);
			}
			catch(System.Exception ex)
			{
				PublicClass.ShowError(ex);
			}

		}

		/// <summary>
		/// With null, scans the whole tree from the roots; otherwise scans only parentNode's
		/// descendants. It returns true at the first checked node found, depth first.
		/// </summary>
		private bool HaveCheckedNodes(TreeNode parentNode)
		{
			if (parentNode == null)
			{
				foreach (TreeNode node in tvMailFolders.Nodes)
				{
					if (node.Checked == true)
					{
						return true;
					}
					if(HaveCheckedNodes(node) == true)
						return true;
				}
			}
			else
			{
				foreach (TreeNode node in parentNode.Nodes)
				{
					if (node.Checked == true)
					{
						return true;
					}
					if(HaveCheckedNodes(node) == true)
						return true;
				}
			}
			return false;
		}

		private void btnStart_Click(object sender, System.EventArgs e)
		{
			// Folder mode needs at least one checked folder. Otherwise a warning is shown and the
			// dialog stays open, because DialogResult is left unset.
			if(rbAnalyzeSelectedFolders.Checked && (!HaveCheckedNodes(null)))
			{
				MessageBox.Show(PublicClass.GetMessage("Message_00002"),PublicClass.GetMessage("Message_00003"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
			else
			{
				DialogResult = DialogResult.OK;
			}
			
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// FormClosing sets the same flag, so it is set whichever way the dialog closes.
			EmailsTrimmer.end = true;
			DialogResult = DialogResult.Cancel;
			// Disposing here logs the RDO session off before ShowDialog returns to Display.
			this.Dispose();
		}

		private void chkMailReceiveDate_CheckedChanged(object sender, System.EventArgs e)
		{
			// SetSelectedEmailList reads this combo only while the box is checked, so the enabled
			// state mirrors that.
			cboMailReceviedDate.Enabled = chkMailReceiveDate.Checked;
		}

		private void frmSelectEmails_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			EmailsTrimmer.end = true;
		}


		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Errors while opening help are shown to the user and the dialog stays open.
				PublicClass.OpenHelp();
			}
			catch(System.Exception oError)
			{
				PublicClass.ShowError(oError);
			}
		}

		private void chkSkipChar_CheckedChanged(object sender, System.EventArgs e)
		{
			// SetSelectedEmailList reads the text box only while the box is checked.
			txtSkipCharLength.Enabled = chkSkipChar.Checked;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// The Cancel button has disposed the dialog already when TrimEmail disposes it.
			if (disposing && mRDOSession != null)
			{
				// Setting the field to null makes any later Dispose call skip the Logoff.
				mRDOSession.Logoff();
				mRDOSession = null;
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			EasyMailTrimmer.Common.ComponentResourceManager resources = new EasyMailTrimmer.Common.ComponentResourceManager(typeof(frmSelectEmails));
			this.rbAnalyzeSelectedMails = new System.Windows.Forms.RadioButton();
			this.pnlTop = new System.Windows.Forms.Panel();
			this.lblDescription = new System.Windows.Forms.Label();
			this.lblHeader = new System.Windows.Forms.Label();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.btnHelp = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.txtSkipCharLength = new System.Windows.Forms.MaskedTextBox();
			this.btnStart = new System.Windows.Forms.Button();
			this.chkSkipChar = new System.Windows.Forms.CheckBox();
			this.ucLineBottom = new ucLine();
			this.pnlMiddle = new System.Windows.Forms.Panel();
			this.cboCompareMode = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.chkMailReceiveDate = new System.Windows.Forms.CheckBox();
			this.cboMailReceviedDate = new System.Windows.Forms.ComboBox();
			this.tvMailFolders = new System.Windows.Forms.TreeView();
			this.cboProfessionalFolders = new System.Windows.Forms.ComboBox();
			this.rbAnalyzeSelectedFolders = new System.Windows.Forms.RadioButton();
			this.pnlLeft = new System.Windows.Forms.Panel();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pnlTop.SuspendLayout();
			this.pnlBottom.SuspendLayout();
			this.pnlMiddle.SuspendLayout();
			this.pnlLeft.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			this.SuspendLayout();
			// 
			// rbAnalyzeSelectedMails
			// 
			resources.ApplyResources(this.rbAnalyzeSelectedMails, "rbAnalyzeSelectedMails");
			this.rbAnalyzeSelectedMails.Checked = true;
			this.rbAnalyzeSelectedMails.Name = "rbAnalyzeSelectedMails";
			this.rbAnalyzeSelectedMails.TabStop = true;
			this.rbAnalyzeSelectedMails.UseVisualStyleBackColor = true;
			this.rbAnalyzeSelectedMails.CheckedChanged += new System.EventHandler(this.rbAnalyzeSelectedMails_CheckedChanged);
			// 
			// pnlTop
			// 
			this.pnlTop.BackColor = System.Drawing.Color.White;
			this.pnlTop.Controls.Add(this.lblDescription);
			this.pnlTop.Controls.Add(this.lblHeader);
			resources.ApplyResources(this.pnlTop, "pnlTop");
			this.pnlTop.Name = "pnlTop";
			// 
			// lblDescription
			// 
			resources.ApplyResources(this.lblDescription, "lblDescription");
			this.lblDescription.Name = "lblDescription";
			// 
			// lblHeader
			// 
			resources.ApplyResources(this.lblHeader, "lblHeader");
			this.lblHeader.Name = "lblHeader";
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add(this.btnHelp);
			this.pnlBottom.Controls.Add(this.label2);
			this.pnlBottom.Controls.Add(this.btnCancel);
			this.pnlBottom.Controls.Add(this.txtSkipCharLength);
			this.pnlBottom.Controls.Add(this.btnStart);
			this.pnlBottom.Controls.Add(this.chkSkipChar);
			this.pnlBottom.Controls.Add(this.ucLineBottom);
			resources.ApplyResources(this.pnlBottom, "pnlBottom");
			this.pnlBottom.Name = "pnlBottom";
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// txtSkipCharLength
			// 
			resources.ApplyResources(this.txtSkipCharLength, "txtSkipCharLength");
			this.txtSkipCharLength.Name = "txtSkipCharLength";
			this.txtSkipCharLength.ValidatingType = typeof(int);
			// 
			// btnStart
			// 
			resources.ApplyResources(this.btnStart, "btnStart");
			this.btnStart.Name = "btnStart";
			this.btnStart.UseVisualStyleBackColor = true;
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
			// 
			// chkSkipChar
			// 
			resources.ApplyResources(this.chkSkipChar, "chkSkipChar");
			this.chkSkipChar.Name = "chkSkipChar";
			this.chkSkipChar.UseVisualStyleBackColor = true;
			this.chkSkipChar.CheckedChanged += new System.EventHandler(this.chkSkipChar_CheckedChanged);
			// 
			// ucLineBottom
			// 
			resources.ApplyResources(this.ucLineBottom, "ucLineBottom");
			this.ucLineBottom.Name = "ucLineBottom";
			this.ucLineBottom.TextBold = false;
			// 
			// pnlMiddle
			// 
			this.pnlMiddle.BackColor = System.Drawing.Color.White;
			this.pnlMiddle.Controls.Add(this.cboCompareMode);
			this.pnlMiddle.Controls.Add(this.label1);
			this.pnlMiddle.Controls.Add(this.chkMailReceiveDate);
			this.pnlMiddle.Controls.Add(this.cboMailReceviedDate);
			this.pnlMiddle.Controls.Add(this.tvMailFolders);
			this.pnlMiddle.Controls.Add(this.cboProfessionalFolders);
			this.pnlMiddle.Controls.Add(this.rbAnalyzeSelectedFolders);
			this.pnlMiddle.Controls.Add(this.rbAnalyzeSelectedMails);
			resources.ApplyResources(this.pnlMiddle, "pnlMiddle");
			this.pnlMiddle.Name = "pnlMiddle";
			// 
			// cboCompareMode
			// 
			resources.ApplyResources(this.cboCompareMode, "cboCompareMode");
			this.cboCompareMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCompareMode.FormattingEnabled = true;
			this.cboCompareMode.Name = "cboCompareMode";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// chkMailReceiveDate
			// 
			resources.ApplyResources(this.chkMailReceiveDate, "chkMailReceiveDate");
			this.chkMailReceiveDate.Name = "chkMailReceiveDate";
			this.chkMailReceiveDate.UseVisualStyleBackColor = true;
			this.chkMailReceiveDate.CheckedChanged += new System.EventHandler(this.chkMailReceiveDate_CheckedChanged);
			// 
			// cboMailReceviedDate
			// 
			resources.ApplyResources(this.cboMailReceviedDate, "cboMailReceviedDate");
			this.cboMailReceviedDate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboMailReceviedDate.FormattingEnabled = true;
			this.cboMailReceviedDate.Name = "cboMailReceviedDate";
			// 
			// tvMailFolders
			// 
			resources.ApplyResources(this.tvMailFolders, "tvMailFolders");
			this.tvMailFolders.CheckBoxes = true;
			this.tvMailFolders.ItemHeight = 17;
			this.tvMailFolders.Name = "tvMailFolders";
			this.tvMailFolders.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvMailFolders_AfterCheck);
			// 
			// cboProfessionalFolders
			// 
			resources.ApplyResources(this.cboProfessionalFolders, "cboProfessionalFolders");
			this.cboProfessionalFolders.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboProfessionalFolders.FormattingEnabled = true;
			this.cboProfessionalFolders.Name = "cboProfessionalFolders";
			this.cboProfessionalFolders.SelectedIndexChanged += new System.EventHandler(this.cboProfessionalFolders_SelectedIndexChanged);
			// 
			// rbAnalyzeSelectedFolders
			// 
			resources.ApplyResources(this.rbAnalyzeSelectedFolders, "rbAnalyzeSelectedFolders");
			this.rbAnalyzeSelectedFolders.Name = "rbAnalyzeSelectedFolders";
			this.rbAnalyzeSelectedFolders.UseVisualStyleBackColor = true;
			// 
			// pnlLeft
			// 
			this.pnlLeft.Controls.Add(this.pictureBox2);
			resources.ApplyResources(this.pnlLeft, "pnlLeft");
			this.pnlLeft.Name = "pnlLeft";
			// 
			// pictureBox2
			// 
			resources.ApplyResources(this.pictureBox2, "pictureBox2");
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.TabStop = false;
			// 
			// frmSelectEmails
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.pnlMiddle);
			this.Controls.Add(this.pnlTop);
			this.Controls.Add(this.pnlLeft);
			this.Controls.Add(this.pnlBottom);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSelectEmails";
			this.ShowIcon = false;
			this.Load += new System.EventHandler(this.frmSelectEmails_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSelectEmails_FormClosing);
			this.pnlTop.ResumeLayout(false);
			this.pnlTop.PerformLayout();
			this.pnlBottom.ResumeLayout(false);
			this.pnlBottom.PerformLayout();
			this.pnlMiddle.ResumeLayout(false);
			this.pnlMiddle.PerformLayout();
			this.pnlLeft.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

	}
}
