using System;
using System.IO;
using EasyMailTrimmer.Common;
using Microsoft.Office.Interop.Outlook;

namespace Tests
{
    /// <summary>A fresh mail store for each test, opened for the Outlook stand-in, and the add-in's settings cleared.</summary>
    public abstract class MailStore
    {
        protected const string Inbox = "Personal Folders/Inbox";
        protected readonly string Root = Path.Combine(Path.GetTempPath(), "emt-" + Guid.NewGuid().ToString("N"));

        protected MailStore()
        {
            // Mono keeps registry keys that it has opened in memory, so the settings are reset rather than deleted.
            PublicClass.SetTrimmedEmailsFolder("");
            PublicClass.SetAnalyzeOptionFrom(false);
            PublicClass.SetAnalyzeOptionTo(false);
            PublicClass.SetShowGroup(true);
            PublicClass.SetCurrentCultureLanguage("en-US");
            PublicClass.SetAddinStatus(true);
            Directory.CreateDirectory(Path.Combine(Root, "Personal Folders", "Deleted Items"));
            Directory.CreateDirectory(Path.Combine(Root, Inbox));
            ApplicationClass.Open(Root);
        }

        protected void CopySample()
        {
            string sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "SampleStore", "Personal Folders", "Inbox");
            foreach (string file in Directory.GetFiles(sample)) File.Copy(file, Path.Combine(Root, Inbox, Path.GetFileName(file)));
        }

        protected string Mail(string name, string subject, DateTime received, string body, string from = "Ann Lee", string to = "Bob Roe")
        {
            File.WriteAllText(Path.Combine(Root, Inbox, name + ".eml"),
                "From: " + from + "\nTo: " + to + "\nSubject: " + subject + "\nDate: " + received.ToString("s") + "\n\n" + body);
            return Inbox + "/" + name + ".eml";
        }
    }
}
