/*
 * Keeps the add-in's settings as strings under the current user's registry key, returns localized
 * texts for the saved language, strips reply and forward prefixes from subjects, and asks the
 * activation dialog whether the add-in is activated. The static constructor hands the key to Utils
 * before any other member runs. Every Set method stores value.ToString(), and the bool getters
 * read that text back with bool.Parse. The forms and Connect read these settings fresh on each
 * use, so a change takes effect without a restart.
 */
using System;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using ZenmeNex.EasyLinkMail.Active;

namespace EasyMailTrimmer.Common
{
    /// <summary>
    /// The add-in's shared types, settings (in the registry), texts and helpers.
    /// </summary>
    public class PublicClass
    {
        /// <summary>
        /// Selection means each SelectedEmail.EntryID names one item; MultiFolders means it names a
        /// folder, and every item in that folder is read (see frmEmailTrimmingProcess.GetMails).
        /// </summary>
        public enum SelectedEmailsMode { Selection, MultiFolders }

        /// <summary>
        /// How an earlier mail's body is looked for in a later one: as it is, without white space, or
        /// also without the quote marks that begin lines.
        /// </summary>
        public enum CompareMode { Identical = 0, IgnoreBlank = 1, IgnoreBlankAndQuote = 2 }

        public enum AnalysisMode { }

        public enum ThreadMode { }

        public class SelectedEmail
        {
            public string EntryID;
            public string FullPath;
        }

        public class ProfessionalTreeView
        {
            public string EntryID;
            public string Name;
            public TreeView Tree;
        }

        #region Settings
        /// <summary>The add-in's key, shared with the activation dialog (language and activation code).</summary>
        internal const string REG_KEY = @"Software\ZenmeNex\EasyMailTrimmer";
        /// <summary>
        /// This is Outlook's own per-user registration of the add-in, which is written only by
        /// SetAddinStatus.
        /// </summary>
        private const string REG_ADDIN_KEY = @"Software\Microsoft\Office\Outlook\Addins\EasyMailTrimmer.Connect";
        /// <summary>
        /// Passed to the activation dialog together with REG_KEY, both here and in
        /// Connect.Activate.
        /// </summary>
        internal const string PRODUCT_EDITION = "EMT";

        /// <summary>
        /// A static constructor runs before the first use of any static member, so
        /// Utils.GstrActiveRegKey is set before a setting or a licence check is made.
        /// </summary>
        static PublicClass()
        {
            Utils.GstrActiveRegKey = REG_KEY;
        }

        private static string GetSetting(string name, string defaultValue)
        {
            return Utils.GetStrRegVal(Registry.CurrentUser, REG_KEY, name, defaultValue);
        }

        private static void SetSetting(string name, object value)
        {
            // A bool is stored as "True" or "False", which the bool getters parse back; any other
            // text in the registry makes those getters throw FormatException.
            Utils.SetRegVal(Registry.CurrentUser, REG_KEY, name, value.ToString());
        }

        public static string GetTrimmedEmailsFolder() { return GetSetting("TrimmedEmailsFolder", ""); }
        public static void SetTrimmedEmailsFolder(string folder) { SetSetting("TrimmedEmailsFolder", folder); }
        public static bool GetAnalyzeOptionFrom() { return bool.Parse(GetSetting("AnalyzeOptionFrom", "False")); }
        public static void SetAnalyzeOptionFrom(bool value) { SetSetting("AnalyzeOptionFrom", value); }
        public static bool GetAnalyzeOptionTo() { return bool.Parse(GetSetting("AnalyzeOptionTo", "False")); }
        public static void SetAnalyzeOptionTo(bool value) { SetSetting("AnalyzeOptionTo", value); }
        public static bool GetShowGroup() { return bool.Parse(GetSetting("ShowGroup", "True")); }
        public static void SetShowGroup(bool value) { SetSetting("ShowGroup", value); }
        /// <summary>
        /// GetMessage builds a CultureInfo from this value, so a name that is not a valid culture
        /// makes every text lookup throw.
        /// </summary>
        public static string GetCurrentCultureLanguage() { return GetSetting("Language", "en-US"); }
        public static void SetCurrentCultureLanguage(string language) { SetSetting("Language", language); }

        /// <summary>The add-in's LoadBehavior for Outlook: 3 loads it at start, 2 leaves it off.</summary>
        public static bool GetAddinStatus()
        {
            // Anything other than "2" counts as enabled, including a missing value, which defaults
            // to "3".
            return Utils.GetStrRegVal(Registry.CurrentUser, REG_ADDIN_KEY, "LoadBehavior", "3") != "2";
        }

        public static void SetAddinStatus(bool enabled)
        {
            Utils.SetRegVal(Registry.CurrentUser, REG_ADDIN_KEY, "LoadBehavior", enabled ? "3" : "2");
        }
        #endregion

        #region Culture and texts
        public static void SetCurrentCulture()
        {
            CultureInfo culture = Utils.GetCurrnetCulture();
            // Both are set, so number and date formats and resource lookups on this thread follow
            // the chosen culture.
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        /// <summary>
        /// Looks up resources named after PublicClass's full type name, in this assembly and its
        /// satellite assemblies.
        /// </summary>
        private static readonly ResourceManager Messages = new ResourceManager(typeof(PublicClass));

        public static string GetMessage(string messageID)
        {
            // The lookup falls back to parent cultures and then the neutral resources; an id found
            // nowhere gives null.
            return Messages.GetString(messageID, new CultureInfo(GetCurrentCultureLanguage()));
        }
        #endregion

        #region Subjects
        /// <summary>The reply and forward prefixes, as a regex alternation.</summary>
        public static string GetSubjectHeader()
        {
            // This text is placed inside a regex by GetInitializedSubject, so any new entry must
            // not contain regex metacharacters.
            return "RE|FW|FWD|回复|转发|答复";
        }

        /// <summary>The subject without its leading reply and forward prefixes.</summary>
        public static string GetInitializedSubject(string subject)
        {
            if (subject == null) return "";
            // Repeated prefixes are removed, case-insensitively, with either colon: "Re:
            // FW：Budget" becomes "Budget". "Report: x" stays as it is, because "RE" must be
            // followed by a colon.
            return Regex.Replace(subject, @"^\s*((" + GetSubjectHeader() + @")\s*[:：]\s*)+", "", RegexOptions.IgnoreCase).Trim();
        }
        #endregion

        #region Licence
        private static string AddinDll
        {
            get { return typeof(PublicClass).Assembly.Location; }
        }

        /// <summary>True only when the activation dialog's own check holds.</summary>
        public static bool IsActived()
        {
            // A new activation dialog is built and disposed on every call, and this runs on each
            // trim, on each Trim click and for each evaluation notice.
            using (frmActiveMain activeMain = new frmActiveMain(AddinDll, PRODUCT_EDITION, REG_KEY))
            {
                return activeMain.CheckIsActive();
            }
        }

        /// <summary>The evaluation notice for the Select Emails title; empty once activated.</summary>
        public static string GetTrailInfo()
        {
            return IsActived() ? "" : GetMessage("LabelText_trail");
        }

        public static void BuyNow()
        {
            // Process.Start on a URL opens it with the system's default handler.
            System.Diagnostics.Process.Start(GetMessage("BuyNowUrl"));
        }
        #endregion

        #region Helpers
        public static bool IsWindowsXpOrNewer
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                // Windows XP is NT version 5.1; a Unix platform also counts as true.
                return os.Platform == PlatformID.Unix || (os.Platform == PlatformID.Win32NT && os.Version >= new Version(5, 1));
            }
        }

        public static void ShowError(Exception ex)
        {
            Utils.ShowError(ex);
        }

        public static void OpenHelp()
        {
            // Help.html is expected in the same folder as the add-in's DLL.
            System.Diagnostics.Process.Start(Path.Combine(Path.GetDirectoryName(AddinDll), "Help.html"));
        }
        #endregion
    }
}
