/*
 * Runs the trimming form's analysis over mails written into the test store. It checks which mails
 * the form lists as redundant, and how the compare modes, the skipped characters, the From and To
 * options and the received-date scope change that list. It also checks how the list sorts, and
 * what a trim does with and without activation. Analyse builds the form from its arguments, waits
 * until lblSummary has text, and reads each row as its subject and group name. mSeen keeps the
 * Ui.Run list of the last call for the tests that check messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EasyMailTrimmer.Common;
using EasyMailTrimmer.UI;
using Xunit;

namespace Tests
{
    public class TrimmerTests : MailStore
    {
        /// <summary>
        /// A fixed date for mails whose age does not matter; the date-scope test uses dates
        /// relative to now instead.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2026, 12, 1, 9, 0, 0);

        /// <summary>
        /// Set by each Analyse call and read after it returns, as
        /// ActivatedTrimSavesTheMailsIntoTheFolderAndDeletesThem does.
        /// </summary>
        private List<string> mSeen;

        /// <summary>Runs the trimming form's analysis; body then sees the form and its result rows ("subject|master").</summary>
        private List<string> Analyse(PublicClass.SelectedEmailsMode mode, PublicClass.CompareMode compare, int skip, int scope,
            string[] entryIDs, Action<frmEmailTrimmingProcess, List<string>> body = null, Action<Form> onDialog = null)
        {
            List<string> rows = new List<string>();
            // Each ID becomes a SelectedEmail; in MultiFolders mode the tests pass folder IDs such
            // as Inbox rather than mail IDs.
            ArrayList selected = new ArrayList(entryIDs.Select(id => new PublicClass.SelectedEmail { EntryID = id }).ToArray());
            mSeen = Ui.Run(() =>
            {
                using (frmEmailTrimmingProcess form = new frmEmailTrimmingProcess(mode, selected, scope, compare, skip, "Personal Folders", ""))
                {
                    form.Show();
                    // Lets messages run until lblSummary has text, at most 100 times; a filled
                    // summary is taken as the end of the analysis.
                    for (int i = 0; i < 100 && Ui.Field<Label>(form, "lblSummary").Text == ""; i++) Application.DoEvents();
                    ListView list = Ui.Field<ListView>(form, "lvRedundantEmails");
                    // The group name is the EntryID of the mail that holds the listed one, so a
                    // row reads like "Project plan|Inbox/03.eml".
                    rows = list.Items.Cast<ListViewItem>().Select(i => i.Text + "|" + i.Group.Name).ToList();
                    if (body != null) body(form, rows);
                }
            }, onDialog);
            return rows;
        }

        [Fact]
        public void SampleThreadListsItsEarlierMailsUnderTheLatest()
        {
            CopySample();
            string[] mails = new[] { "01", "02", "03", "04" }.Select(n => Inbox + "/" + n + ".eml").ToArray();
            var rows = Analyse(PublicClass.SelectedEmailsMode.Selection, PublicClass.CompareMode.IgnoreBlankAndQuote, 0, 0, mails);
            // Mails 01 and 02 are listed under 03's group, while 03 and 04 themselves are not
            // listed; in Identical mode nothing is listed at all.
            Assert.Equal(new[] { "Project plan|" + mails[2], "RE: Project plan|" + mails[2] }, rows);
            Assert.Empty(Analyse(PublicClass.SelectedEmailsMode.Selection, PublicClass.CompareMode.Identical, 0, 0, mails));
        }

        // A: re-wrapped without quote marks; B: quoted with "> "; C: another topic that holds A's text.
        [Theory]
        [InlineData(PublicClass.CompareMode.Identical, "")]
        [InlineData(PublicClass.CompareMode.IgnoreBlank, "A")]
        [InlineData(PublicClass.CompareMode.IgnoreBlankAndQuote, "A,B")]
        public void CompareModesDecideWhatCountsAsContained(PublicClass.CompareMode mode, string expected)
        {
            Mail("a1", "A", Day, "one two three four");
            Mail("a2", "RE: A", Day.AddDays(1), "fine\r\n\r\none two\r\nthree four");
            Mail("b1", "B", Day, "five six seven");
            Mail("b2", "FW: B", Day.AddDays(1), "see below\n\n> five six\n>  seven");
            Mail("c1", "C", Day.AddDays(2), "one two three four five");
            // Identical lists nothing. IgnoreBlank lists A, whose words a2 spreads over two lines
            // after a blank line. Only IgnoreBlankAndQuote also lists B, whose text b2 quotes with
            // "> " and an extra space.
            var rows = Analyse(PublicClass.SelectedEmailsMode.MultiFolders, mode, 0, 0, new[] { Inbox });
            Assert.Equal(expected, string.Join(",", rows.Select(r => r.Split('|')[0])));
        }

        [Theory]
        [InlineData(0, false, false, true, 0)]
        [InlineData(11, false, false, false, 1)]
        [InlineData(11, true, false, true, 1)]
        [InlineData(11, true, false, false, 0)]
        [InlineData(11, false, true, true, 0)]
        public void SkippedCharactersAndFromAndToOptions(int skip, bool matchFrom, bool matchTo, bool laterNamesSender, int expected)
        {
            PublicClass.SetAnalyzeOptionFrom(matchFrom);
            PublicClass.SetAnalyzeOptionTo(matchTo);
            // "Dear Bob,\r\n" is exactly 11 characters, so a skip of 11 drops the greeting that
            // the later mail does not quote; with a skip of 0 nothing is listed.
            string earlier = Mail("1", "Plan", Day, "Dear Bob,\r\none two three four", from: "Carl Diaz");
            Mail("2", "RE: Plan", Day.AddDays(1), "ok\r\n\r\n" + (laterNamesSender ? "Carl Diaz wrote:\r\n" : "") + "> one two three four");
            var rows = Analyse(PublicClass.SelectedEmailsMode.Selection, PublicClass.CompareMode.IgnoreBlankAndQuote, skip, 0,
                new[] { earlier, Inbox + "/2.eml" });
            // Rows with the From option list the earlier mail only when the later one names Carl
            // Diaz; the row with the To option lists nothing.
            Assert.Equal(expected, rows.Count);
        }

        [Fact]
        public void ReceivedDateScopeLeavesOutOlderMails()
        {
            string old = Mail("1", "Plan", DateTime.Now.AddDays(-40), "one two three");
            string recent = Mail("2", "RE: Plan", DateTime.Now.AddDays(-1), "> one two three");
            Assert.Single(Analyse(PublicClass.SelectedEmailsMode.Selection, PublicClass.CompareMode.IgnoreBlankAndQuote, 0, 0, new[] { old, recent }));
            // A scope of 30 leaves out the mail received 40 days ago, so nothing is redundant;
            // with scope 0 that mail is listed.
            Assert.Empty(Analyse(PublicClass.SelectedEmailsMode.Selection, PublicClass.CompareMode.IgnoreBlankAndQuote, 0, 30, new[] { old, recent }));
        }

        [Fact]
        public void ColumnClickSortsReceivedAsDates()
        {
            // Three mails, dated the 10th, the 7th and the 9th, whose text m11 quotes, so all
            // three are listed under it.
            foreach (int day in new[] { 10, 7, 9 }) Mail("m" + day, "Plan", new DateTime(2026, 12, day), "one two three");
            Mail("m11", "RE: Plan", new DateTime(2026, 12, 11), "> one two three");
            Analyse(PublicClass.SelectedEmailsMode.MultiFolders, PublicClass.CompareMode.IgnoreBlankAndQuote, 0, 0, new[] { Inbox }, (form, rows) =>
            {
                ListView list = Ui.Field<ListView>(form, "lvRedundantEmails");
                // Reads the day of the received date in the third column, index 2, of each row.
                Func<string> days = () => string.Join(",", list.Items.Cast<ListViewItem>().Select(i => DateTime.Parse(i.SubItems[2].Text).Day));
                Ui.Call(form, "lvRedundantEmails_ColumnClick", list, new ColumnClickEventArgs(2));
                Assert.Equal("7,9,10", days());
                // A second click on the same column reverses the order.
                Ui.Call(form, "lvRedundantEmails_ColumnClick", list, new ColumnClickEventArgs(2));
                Assert.Equal("10,9,7", days());
            });
        }

        [Fact]
        public void TrimWhileNotActivatedShowsTheEvaluationAndKeepsTheMails()
        {
            CopySample();
            string shown = null;
            Analyse(PublicClass.SelectedEmailsMode.MultiFolders, PublicClass.CompareMode.IgnoreBlankAndQuote, 0, 0, new[] { Inbox },
                (form, rows) => Ui.Field<Button>(form, "btnTrim").PerformClick(),
                dialog => { shown = Ui.Field<Label>(dialog, "label1").Text; dialog.Close(); });
            // The evaluation dialog must report the two redundant mails and their size, and the
            // Inbox must still hold all four files.
            Assert.Equal("This evaluation version found 2 redundant emails, which take 0.6 KB. Buy EasyMailTrimmer to trim them.", shown);
            Assert.Equal(4, Directory.GetFiles(Path.Combine(Root, Inbox)).Length);
        }

        // The trim of an activated run lies behind the licence check, so it is called directly.
        [Fact]
        public void ActivatedTrimSavesTheMailsIntoTheFolderAndDeletesThem()
        {
            CopySample();
            string saved = Path.Combine(Root, "trimmed");
            Directory.CreateDirectory(saved);
            Analyse(PublicClass.SelectedEmailsMode.MultiFolders, PublicClass.CompareMode.IgnoreBlankAndQuote, 0, 0, new[] { Inbox }, (form, rows) =>
            {
                // The first call, with no trimmed-emails folder set, brings up message 00009 and
                // deletes nothing. After the folder is set, the second call saves and deletes the
                // two listed mails and empties the list.
                Ui.Call(form, "TrimEmails");
                Assert.Equal(4, Directory.GetFiles(Path.Combine(Root, Inbox)).Length);
                PublicClass.SetTrimmedEmailsFolder(saved);
                Ui.Call(form, "TrimEmails");
                Assert.Empty(Ui.Field<ListView>(form, "lvRedundantEmails").Items);
            });
            Assert.Equal(new[] { PublicClass.GetMessage("Message_00009"), "2 redundant emails were trimmed." }, mSeen);
            // The saved files are named after the subjects with .msg added, and the colon of "RE:
            // Project plan" is left out of the name.
            Assert.Equal(new[] { "Project plan.msg", "RE Project plan.msg" }, Directory.GetFiles(saved).Select(Path.GetFileName).OrderBy(f => f));
            Assert.Equal(new[] { "03.eml", "04.eml" }, Directory.GetFiles(Path.Combine(Root, Inbox)).Select(Path.GetFileName).OrderBy(f => f));
        }
    }
}
