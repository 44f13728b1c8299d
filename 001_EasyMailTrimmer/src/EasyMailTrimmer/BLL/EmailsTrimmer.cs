/*
 * Runs an Outlook email-trimming job: TrimEmail shows a selection dialog that fills this
 * instance's fields through ref parameters. If the user confirms, a BackgroundWorker opens a
 * progress form on its worker thread using those same fields. The worker finishes once that form
 * closes, and the completion handler then sets the static end flag and forces a garbage
 * collection. CancelBackgroundWorker can stop the run from outside by calling the shared
 * cancelAndCloseProcess delegate before cancelling and disposing the worker; the file also holds
 * static helpers for subject and file-name text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using EasyMailTrimmer.Common;
using EasyMailTrimmer.UI;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Management;
using System.Text.RegularExpressions;

namespace EasyMailTrimmer.BLL
{
    public class EmailsTrimmer
    {

        /// <summary>
        /// Defaults used until the selection dialog overwrites them. Because they are passed by
        /// ref, the values chosen in one run become the dialog's starting values in the next.
        /// </summary>
        private PublicClass.SelectedEmailsMode mSelectedEmailsMode = PublicClass.SelectedEmailsMode.Selection;
        private ArrayList mSelectedEmailList = new ArrayList();

        private int mSelectedEmailsReceivedTimeScope;
        private PublicClass.CompareMode mCompareMode = PublicClass.CompareMode.Identical;
        private int mSkipCharLength;
        private string mStoreID;

        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Static, so it is shared by every instance; it starts true and the completion handler
        /// sets it back to true when a run ends.
        /// </summary>
        public static bool end = true;
        /// <summary>
        /// Shared across instances. CancelBackgroundWorker calls it through Control.Invoke, so it
        /// must be assigned before a cancel is requested while a progress form exists.
        /// </summary>
        internal static CancelAndCloseProcess cancelAndCloseProcess;
        internal delegate void CancelAndCloseProcess();

        private frmEmailTrimmingProcess EmailTrimmingProcessForm;

        public EmailsTrimmer()
        {
        }

        //主要逻辑
        public void TrimEmail(string workingFolder, bool isActived)
        {
            try
            {
                frmSelectEmails SelectEmails = new frmSelectEmails();

                // The fields are passed by ref, so the dialog's choices are kept in this instance
                // and are read by the worker thread. Each run starts with an empty email list.
                mSelectedEmailList = new ArrayList();
                if (SelectEmails.Display(ref mSelectedEmailsMode,
                                         ref mSelectedEmailList,
                                         ref mSelectedEmailsReceivedTimeScope,
                                         ref mCompareMode,
                                         ref mSkipCharLength,
                                         ref mStoreID,
                                         "") == DialogResult.OK)
                {
                    // The worker is only created when the dialog returns OK; on any other result
                    // nothing runs and only the dialog is disposed.
                    CreateBackgroundWorker(workingFolder,
                                           isActived);
                }
                SelectEmails.Dispose();
            }
            catch (System.Exception ex)
            {
                PublicClass.ShowError(ex);
            }
        }

        private bool TopicExceedTwoInSelection(Selection selection)
        {
            try
            {
                List<string> list = new List<string>();
                foreach (object o in selection)
                {
                    // Stops as soon as two distinct normalized subjects are seen, so a large
                    // selection is not fully enumerated once the answer is known.
                    if (list.Count >= 2)
                    {
                        return true;
                    }

                    // Pumps pending window messages between items so the UI stays responsive while
                    // the Outlook selection is walked.
                    System.Windows.Forms.Application.DoEvents();

                    if (o is MailItem)
                    {
                        MailItem item = (MailItem)o;
                        // Subjects are compared after PublicClass.GetInitializedSubject, so two
                        // items whose subjects normalize to the same key count once. Items that
                        // are not MailItem are skipped.
                        string key = PublicClass.GetInitializedSubject(item.Subject);
                        if (!list.Contains(key))
                        {
                            list.Add(key);
                        }
                    }
                }

                if (list.Count >= 2)
                {
                    return true;
                }

                return false;
            }
            catch
            {
                throw;
            }
        }

        private void CreateBackgroundWorker(string workingFolder,bool isActived)
        {
             
            //开后台线程工作
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
            backgroundWorker.RunWorkerAsync();
        }

        public void CancelBackgroundWorker()
        {
            if (EmailTrimmingProcessForm!=null)
            {
                // Reading Handle forces the window handle to be created on the calling thread.
                // Invoke then runs the cancel delegate on that thread and waits for it to finish.
                Control c = new Control();
                IntPtr handle = c.Handle;
                c.Invoke(cancelAndCloseProcess);
                c.Dispose();
            }

            if (backgroundWorker != null)
            {
                // Only raises the cancellation request; DoWork is not told about it directly,
                // since the progress form's ShowDialog keeps it busy.
                backgroundWorker.CancelAsync();
                backgroundWorker.Dispose();
                backgroundWorker = null;
            }
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                end = true;

                // Collecting and then waiting for finalizers makes any pending finalizers, such as
                // those of interop wrappers, run now instead of at an unpredictable later time.
                GC.Collect();
                GC.WaitForPendingFinalizers();                
            }
            catch (System.Exception ex)
            {
                PublicClass.ShowError(ex);
            }
        }

        private string IsExistThreadEmailInSelection(Selection selection)
        {
            try
            {
                if (selection == null) return "";
                foreach (object o in selection)
                {
                    if (o is MailItem)
                    {
                        MailItem item = (MailItem)o;
                        // The second argument makes Find search custom user properties. The
                        // subject of the first mail item carrying a ThreadId property is returned;
                        // an empty string means none was found or the selection was null.
                        if (item.UserProperties.Find("ThreadId", true) != null)
                            return item.Subject;
                    }
                }
                return "";
            }
            catch
            {
                throw;
            }
        }

        private delegate void delegateShowProgress();

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            try
            {
                PublicClass.SetCurrentCulture();
                EmailTrimmingProcessForm= new frmEmailTrimmingProcess(mSelectedEmailsMode,
                                                 mSelectedEmailList,
                                                 mSelectedEmailsReceivedTimeScope,                                                
                                                 mCompareMode,
                                                 mSkipCharLength,
                                                 mStoreID,
                    "");
                // ShowDialog runs its own message loop on the worker thread, so DoWork, and
                // therefore the worker, does not finish until the progress form is closed.
                EmailTrimmingProcessForm.ShowDialog();
            }
            catch (System.Exception ex)
            {
                PublicClass.ShowError(ex);
            }

        }

        private delegate DialogResult delegateShowOptions(ref PublicClass.AnalysisMode analysisMode,
                                                          ref PublicClass.ThreadMode threadMode,
                                                          ref bool isOpenThread,
                                                          bool topicExceedTwo);

        internal static string RemoveInvalidCharInFileName(string fileName)
        {
            try
            {
                // The character class also contains '|', so pipes are removed here. For example,
                // "a/b:c?.txt" becomes "abc.txt".
                fileName = Regex.Replace(fileName, "[/|:|*|?|<|>]", "");
                fileName = Regex.Replace(fileName, "|", "");
                // Backslashes and double quotes are removed as plain strings, not through a regex.
                fileName = fileName.Replace("\\", "");
                fileName = fileName.Replace("\"", "");
                return fileName;
            }
            catch
            {
                throw;
            }
        }

        private string GetInitialName(string subject)
        {
            try
            {
                if (subject == null) return "";
                // Everything up to the first colon is dropped and the rest is rejoined with
                // colons. For example, "RE: Meeting: notes" splits into "RE", " Meeting", " notes"
                // and gives "Meeting: notes". Only one prefix is removed, so "FW: RE: x" gives
                // "RE: x".
                if (subject.IndexOf(":") >= 0)
                {
                    string[] ss = subject.Split(':');
                    string tem = "";
                    for (int i = 1; i < ss.Length; i++)
                    {
                        if (i == 1)
                        {
                            tem = ss[i];
                        }
                        else
                        {
                            tem = tem + ":" + ss[i];
                        }
                    }
                    subject = tem.Trim();
                }
                else
                {
                    // A subject without a colon is only trimmed; a null subject returns an empty
                    // string.
                    subject = subject.Trim();
                }
                return subject.Trim();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Delegate taking a list of threads and an isOpenThread flag.
        /// </summary>
        private delegate void openThreadsCallBack(ArrayList threads,bool isOpenThread);
    }
}
