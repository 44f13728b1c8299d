/*
 * Drives the activation wizard of the EasyLinkMail Active library for the EMT edition, against a
 * licence server that the static constructor starts once, on port 8732, with its log written to
 * ServerLog. Each test builds a fresh wizard through Wizard, sets its controls or calls its
 * handlers by name, and then checks the state of the controls and the messages or dialogs that
 * came up. One test also checks the request line the server logged. ServerLog is shared by every
 * test and is not cleared here, so that line is matched anywhere in the log.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;
using ZenmeNex.EasyLinkMail.Active;

namespace Tests
{
    public class ActivationTests
    {
        /// <summary>
        /// The one log for the run: the server started in the static constructor writes each
        /// request into it, and NextSendsTheSerial reads it back.
        /// </summary>
        internal static readonly StringWriter ServerLog = new StringWriter();
        private const string Key = @"Software\ZenmeNex\ActivationTests";

        /// <summary>
        /// A static constructor runs once before the first test of this class, so the server is
        /// started only once, and the service address is set before any wizard is built.
        /// </summary>
        static ActivationTests()
        {
            // The port must match the 8732 in the service address assigned just below.
            LicenceServer.Program.Start(8732, ServerLog);
            // Mono's settings provider does not read a test assembly's config inside the runner's
            // app domain, so the web-service setting is pointed at the stand-in here.
            ZenmeNex.EasyLinkMail.Active.Properties.Settings.Default["ZenmeNex_EasyLinkMail_Active_ActiveService_Service"] =
                "http://127.0.0.1:8732/ActiveService/service.asmx";
        }

        /// <summary>
        /// Builds the wizard with the activation library's own file path, the edition code EMT and
        /// Key. It shows the wizard, runs body on it and disposes of it when body returns; body and
        /// onDialog are both handed to Ui.Run, whose list is returned.
        /// </summary>
        private static System.Collections.Generic.List<string> Wizard(Action<frmActiveMain> body, Action<Form> onDialog = null)
        {
            return Ui.Run(() =>
            {
                using (frmActiveMain form = new frmActiveMain(typeof(frmActiveMain).Assembly.Location, "EMT", Key))
                {
                    form.Show();
                    // Lets the messages queued by Show run first, so that the wizard's load
                    // handling is done before body sets text or checks focus.
                    Application.DoEvents();
                    body(form);
                }
            }, onDialog);
        }

        /// <summary>
        /// The serial boxes are named txtSerialNo1 to txtSerialNo5, so i runs from 1, not 0.
        /// </summary>
        private static TextBox Box(frmActiveMain form, int i) { return Ui.Field<TextBox>(form, "txtSerialNo" + i); }

        private static void Type(frmActiveMain form, params string[] parts)
        {
            // Fills the boxes in order from the first, one part each; given only "ABCDE", just box
            // 1 is set.
            for (int i = 0; i < parts.Length; i++) Box(form, i + 1).Text = parts[i];
        }

        [Fact]
        public void OpensWithTheProductsTexts()
        {
            Wizard(form =>
            {
                Assert.Equal("Please register your copy of EasyMailTrimmer.", Ui.Field<Label>(form, "Label13").Text);
                Assert.Contains("EasyMailTrimmer now", Ui.Field<RadioButton>(form, "radioButtonNo").Text);
                Assert.Contains("\r\n", Ui.Field<Label>(form, "Label1").Text);
                Assert.DoesNotContain("$$", Ui.Field<Label>(form, "Label14").Text);
                Assert.True(Ui.Field<Panel>(form, "Step1").Visible);
                Assert.False(Ui.Field<Panel>(form, "Step2").Visible);
                Assert.False(Ui.Field<Button>(form, "btnNext").Enabled);
            });
        }

        [Fact]
        public void SerialTypedFiveAtATimeMovesOnAndEnablesNextOnlyWhenComplete()
        {
            Wizard(form =>
            {
                // Five characters in box 1 are expected to move the focus on to box 2.
                Type(form, "ABCDE");
                Assert.True(Box(form, 2).Focused);
                // The last part has only four characters, so the serial has 24 of its 25
                // characters and Next must stay disabled until box 5 is full.
                Type(form, "ABCDE", "FGHIJ", "KLMNO", "PQRST", "UVWX");
                Assert.False(Ui.Field<Button>(form, "btnNext").Enabled);
                Box(form, 5).Text = "UVWXY";
                Assert.True(Ui.Field<Button>(form, "btnNext").Enabled);
            });
        }

        [Fact]
        public void PastedSerialFillsTheFiveBoxesWithoutDashes()
        {
            Wizard(form =>
            {
                // The spaces around the text and the four dashes are expected to be dropped,
                // leaving 25 characters spread five to a box.
                Clipboard.SetText(" ABCDE-FGHIJ-KLMNO-PQRST-UVWXY ");
                // Calls the key handler directly with Ctrl+V, as no real key press reaches the
                // form.
                Ui.Call(form, "txtSerialNo_KeyDown", Box(form, 1), new KeyEventArgs(Keys.Control | Keys.V));
                Assert.Equal("ABCDEFGHIJKLMNOPQRSTUVWXY", string.Concat(Enumerable.Range(1, 5).Select(i => Box(form, i).Text)));
                Assert.True(Ui.Field<Button>(form, "btnNext").Enabled);
            });
        }

        [Fact]
        public void NextSendsTheSerialAndStaysOnStep1WhenTheServerRefuses()
        {
            var seen = Wizard(form =>
            {
                Type(form, "ABCDE", "FGHIJ", "KLMNO", "PQRST", "UVWXY");
                Ui.Field<Button>(form, "btnNext").PerformClick();
                Assert.True(Ui.Field<Panel>(form, "Step1").Visible);
                Assert.False(Ui.Field<Panel>(form, "Step2").Visible);
            });
            // The server's refusal is expected to bring up message 60073, and only that message.
            Assert.Equal(new[] { Utils.GetMessage("60073", "EMT") }, seen);
            // The logged request carries the serial without dashes, a MAC address written as six
            // upper-case hex pairs joined by colons, the major version of the library and the
            // edition code.
            Assert.Matches("CheckSerialNo serialNo=ABCDEFGHIJKLMNOPQRSTUVWXY mac=([0-9A-F]{2}:){5}[0-9A-F]{2} version="
                + typeof(frmActiveMain).Assembly.GetName().Version.Major + " edition=EMT", ServerLog.ToString());
        }

        [Fact]
        public void BackspaceInAnEmptyBoxMovesToTheBoxBefore()
        {
            Wizard(form =>
            {
                Box(form, 3).Focus();
                // Backspace in the empty box 3 moves the focus back to box 2; once box 2 holds
                // "AB", the same key leaves the focus where it is.
                Ui.Call(form, "txtSerialNo_KeyDown", Box(form, 3), new KeyEventArgs(Keys.Back));
                Assert.True(Box(form, 2).Focused);
                Box(form, 2).Text = "AB";
                Ui.Call(form, "txtSerialNo_KeyDown", Box(form, 2), new KeyEventArgs(Keys.Back));
                Assert.True(Box(form, 2).Focused);
            });
        }

        // Step 3 lies behind the licence check, so its form check is called directly.
        [Theory]
        [InlineData("", "", "", "60075")]
        [InlineData("Ann", " ", "", "60076")]
        [InlineData("Ann", "Lee", "", "60079")]
        [InlineData("Ann", "Lee", "ann.example", "60080")]
        [InlineData("Ann", "Lee", "ann@example.com", null)]
        public void RegistrationFormChecksItsFields(string first, string last, string email, string message)
        {
            // Each row expects the one message of the first field that fails: an empty first name
            // gives 60075, a last name of only a space 60076, an empty email 60079, an email
            // without @ 60080, and a complete form no message and true.
            object valid = null;
            var seen = Wizard(form =>
            {
                Ui.Field<TextBox>(form, "txtFirstName").Text = first;
                Ui.Field<TextBox>(form, "txtLastName").Text = last;
                Ui.Field<TextBox>(form, "txtEmail").Text = email;
                valid = Ui.Call(form, "CheckForm");
            });
            Assert.Equal(message == null, (bool)valid);
            Assert.Equal(message == null ? new string[0] : new[] { Utils.GetMessage(message, "EMT") }, seen);
        }

        [Fact]
        public void MessagesNameTheEditionsProduct()
        {
            // The message text takes its product name from the edition code: EMT gives
            // EasyMailTrimmer and ELM gives EasyLinkMail.
            Assert.Equal("EasyMailTrimmer is already activated.", Utils.GetMessage("60096", "EMT"));
            Assert.Equal("EasyLinkMail is already activated.", Utils.GetMessage("60096", "ELM"));
        }

        [Fact]
        public void ErrorsShowTheirMessageAndStackTrace()
        {
            string shown = null;
            var seen = Ui.Run(() =>
            {
                // The exception is thrown rather than just created so that it carries a stack
                // trace naming this method, which the dialog must show after the message.
                try { throw new InvalidOperationException("boom"); }
                catch (Exception ex) { Utils.ShowError(ex); }
            }, dialog =>
            {
                shown = dialog.Controls.Find("lblMessage", false)[0].Text + "|" + dialog.Controls.Find("txtStackTrace", false)[0].Text;
                // The dialog is closed through its accept button so that ShowError can return.
                dialog.AcceptButton.PerformClick();
            });
            Assert.Equal(new[] { "Error" }, seen);
            Assert.StartsWith("boom|", shown);
            Assert.Contains("ErrorsShowTheirMessageAndStackTrace", shown);
        }

        [Fact]
        public void PrivacyLinkShowsTheStatement()
        {
            string statement = null;
            // The link handler is called directly with a null sender and null event arguments;
            // onDialog reads the statement from the dialog it opens, then closes it.
            var seen = Wizard(form => Ui.Call(form, "Link_LinkClicked", null, null), dialog =>
            {
                statement = dialog.Controls.Find("txtStatement", false)[0].Text;
                dialog.Close();
            });
            Assert.Equal(new[] { "Privacy statement" }, seen);
            Assert.Contains("serial number", statement);
        }
    }
}
