/*
 * Exercises the EasyMailTrimmer add-in over the folder-backed Outlook classes: the options form
 * and the settings it saves through PublicClass, the clean-up of subjects, and the trim command
 * that Connect starts from the current folder and selection. The store comes from MailStore, which
 * these classes extend. Settings such as the language persist in PublicClass beyond one test, so
 * the language test sets en-US back at its end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EasyMailTrimmer;
using EasyMailTrimmer.BLL;
using EasyMailTrimmer.Common;
using EasyMailTrimmer.UI;
using Microsoft.Office.Interop.Outlook;
using Application = System.Windows.Forms.Application;
using Xunit;

namespace Tests
{
    public class AddinTests : MailStore
    {
        /// <summary>
        /// Shows the options form and lets its queued messages run once, so that its load handling
        /// fills the controls before body reads or changes them; the form is disposed of when body
        /// returns.
        /// </summary>
        private static List<string> WithOptions(Action<frmOptions> body)
        {
            return Ui.Run(() =>
            {
                using (frmOptions form = new frmOptions(true))
                {
                    form.Show();
                    Application.DoEvents();
                    body(form);
                }
            });
        }

        [Fact]
        public void OptionsLoadAndSaveTheSettingsAndTurnTheAddinOff()
        {
            // Set before the form opens, so the text box must show the saved folder on load.
            PublicClass.SetTrimmedEmailsFolder("/tmp/trimmed");
            WithOptions(form =>
            {
                Assert.Equal("/tmp/trimmed", Ui.Field<TextBox>(form, "txtTrimmedEmailsFolder").Text);
                // Apply starts disabled, and PerformClick does nothing on a disabled button, so
                // the three changes below must enable it or nothing is saved.
                Assert.False(Ui.Field<Button>(form, "btnApply").Enabled);
                Ui.Field<CheckBox>(form, "cbAnalyzeOptionFrom").Checked = true;
                Ui.Field<CheckBox>(form, "chkShowGroup").Checked = false;
                Ui.Field<CheckBox>(form, "chkEnabledAddin").Checked = false;
                Ui.Field<Button>(form, "btnApply").PerformClick();
            });
            Assert.True(PublicClass.GetAnalyzeOptionFrom());
            Assert.False(PublicClass.GetShowGroup());
            // LoadBehavior 2, as a string under the add-in's key, is the value expected once
            // chkEnabledAddin is cleared and the change applied.
            Assert.Equal("2", Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\Outlook\Addins\EasyMailTrimmer.Connect").GetValue("LoadBehavior"));
        }

        [Fact]
        public void OptionsWarnAndSaveNothingWithoutATrimmedEmailsFolder()
        {
            var seen = WithOptions(form =>
            {
                Ui.Field<CheckBox>(form, "cbAnalyzeOptionTo").Checked = true;
                Ui.Field<Button>(form, "btnOK").PerformClick();
            });
            // OK without a trimmed-emails folder must bring up message 00009 alone and save
            // nothing, so the To option that was ticked reads back false.
            Assert.Equal(new[] { PublicClass.GetMessage("Message_00009") }, seen);
            Assert.False(PublicClass.GetAnalyzeOptionTo());
        }

        [Fact]
        public void OptionsSwitchTheirOwnTextsToTheChosenLanguageOnApply()
        {
            WithOptions(form =>
            {
                // Index 1 of the language list must be Simplified Chinese, as the zh-CN checks
                // below show.
                Ui.Field<ComboBox>(form, "LanguageComboBox").SelectedIndex = 1;
                Ui.Run(() => Ui.Field<Button>(form, "btnApply").PerformClick());
                Assert.Equal("选项", form.Text);
                Assert.Equal("确定", Ui.Field<Button>(form, "btnOK").Text);
            });
            Assert.Equal("zh-CN", PublicClass.GetCurrentCultureLanguage());
            Assert.Equal("请先在选项中设置保存已精简邮件的文件夹。", PublicClass.GetMessage("Message_00009"));
            // Checks that SetCurrentCulture applies the saved zh-CN to the thread, then saves and
            // applies en-US so that later tests get English texts.
            Ui.Run(() =>
            {
                PublicClass.SetCurrentCulture();
                Assert.Equal("zh-CN", Thread.CurrentThread.CurrentUICulture.Name);
                PublicClass.SetCurrentCultureLanguage("en-US");
                PublicClass.SetCurrentCulture();
            });
        }

        [Theory]
        [InlineData("RE: FW： 回复:Project plan ", "Project plan")]
        [InlineData("fwd : Re:Re: Plan", "Plan")]
        [InlineData("Report: RE numbers", "Report: RE numbers")]
        [InlineData(null, "")]
        public void SubjectsLoseTheirReplyAndForwardPrefixes(string subject, string expected)
        {
            // RE, FW, Fwd and 回复 go in any case, with an ASCII or full-width colon and spaces
            // around them, and as often as they repeat; "Report: RE numbers" stays whole, and null
            // gives an empty string.
            Assert.Equal(expected, PublicClass.GetInitializedSubject(subject));
        }

        [Fact]
        public void TrimEmailsCommandAnalysesOnlyTheMailsChosenThatTimeAndEndsAtShutdown()
        {
            CopySample();
            NameSpace session = new ApplicationClass().Session;
            // ActiveExplorer always returns the same static Explorer, so the folder and selection
            // set here are the ones the add-in reads.
            Explorer explorer = new ApplicationClass().ActiveExplorer();
            explorer.CurrentFolder = session.GetFolderFromID(Inbox, null);
            Connect addin = new Connect();
            ArrayList analysed = null;
            Form process = null;
            Ui.Run(() =>
            {
                addin.OnConnection();
                // Two runs with different picks check that the second analysis gets 03 and 04, not
                // the mails of the first pick again.
                foreach (string[] pick in new[] { new[] { "01", "02" }, new[] { "03", "04" } })
                {
                    explorer.Selection = new Selection(pick.Select(n => session.GetItemFromID(Inbox + "/" + n + ".eml", null)).ToList());
                    // The process form from the run before is closed through Invoke, on the thread
                    // that owns it, and process is reset so that the wait below is for the new
                    // form.
                    if (process != null) process.Invoke(new MethodInvoker(process.Close));
                    process = null;
                    addin.TrimEmails();
                    // Waits at most 100 rounds of 50 ms, about five seconds, for onDialog to see
                    // the new process form.
                    for (int i = 0; i < 100 && process == null; i++) { Application.DoEvents(); Thread.Sleep(50); }
                    // The process form's mSelectedEmailList must hold exactly the picked mails, by
                    // EntryID, in the order picked.
                    Assert.Equal(pick.Select(n => Inbox + "/" + n + ".eml"), analysed.Cast<PublicClass.SelectedEmail>().Select(s => s.EntryID));
                }
                // The worker's completion comes back to this thread; waiting for it keeps it out of later tests.
                bool completed = false;
                Ui.Field<System.ComponentModel.BackgroundWorker>(Ui.Field<EmailsTrimmer>(addin, "mEmailsTrimmer"), "backgroundWorker")
                    .RunWorkerCompleted += (s, e) => completed = true;
                addin.OnBeginShutdown();
                for (int i = 0; i < 100 && !completed; i++) { Application.DoEvents(); Thread.Sleep(50); }
                // After shutdown, the last process form must no longer be visible.
                Assert.False(process.Visible);
            }, dialog =>
            {
                // The selection dialog is answered by choosing the selected mails and starting;
                // the process form is recorded without being closed; any other dialog is closed.
                if (dialog is frmSelectEmails)
                {
                    Ui.Field<RadioButton>(dialog, "rbAnalyzeSelectedMails").Checked = true;
                    Ui.Field<Button>(dialog, "btnStart").PerformClick();
                }
                else if (dialog is frmEmailTrimmingProcess)
                {
                    analysed = Ui.Field<ArrayList>(dialog, "mSelectedEmailList");
                    process = dialog;
                }
                else dialog.Close();
            });
            // After shutdown, the static EmailsTrimmer.end flag must be set.
            Assert.True(EmailsTrimmer.end);
        }

        // The stand-in's store whose root holds contacts is left out of the account list.
        [Fact]
        public void TrimEmailsKeepsTheFirstAccountWhenTheCurrentFolderIsInAStoreLeftOutOfTheList()
        {
            // A store named Contacts, with an Inbox below it: its root folder, also named
            // Contacts, reports olContactItem as its DefaultItemType.
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Root, "Contacts", "Inbox"));
            Explorer explorer = new ApplicationClass().ActiveExplorer();
            explorer.CurrentFolder = new ApplicationClass().Session.GetFolderFromID("Contacts/Inbox", null);
            // An empty selection, so only the folder decides what the dialog offers.
            explorer.Selection = new Selection(new object[0]);
            Connect addin = new Connect();
            string account = null;
            int compareMode = -1;
            var seen = Ui.Run(() => { addin.OnConnection(); addin.TrimEmails(); }, dialog =>
            {
                if (dialog is frmSelectEmails)
                {
                    account = (string)Ui.Field<ComboBox>(dialog, "cboProfessionalFolders").SelectedValue;
                    compareMode = Ui.Field<ComboBox>(dialog, "cboCompareMode").SelectedIndex;
                }
                // Every dialog is cancelled, so the analysis never starts.
                dialog.DialogResult = DialogResult.Cancel;
            });
            Assert.DoesNotContain("Error", seen);
            // With the current store left out, the account box must fall back to Personal Folders,
            // and the compare-mode box must show index 2.
            Assert.Equal("Personal Folders", account);
            Assert.Equal(2, compareMode);
        }
    }
}
