// Stand-in for Outlook's object model (Microsoft.Office.Interop.Outlook), with only the members that
// the add-in calls, over a mail store kept in a folder: each folder under the root is a store, each
// folder below a mail folder, each *.eml file a mail. EntryIDs are paths relative to the root.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// Outlook numbers olNoteItem as 5, and this enum matches that, so the values and the skipped 4
    /// follow Outlook's own.
    /// </summary>
    public enum OlItemType { olMailItem = 0, olAppointmentItem = 1, olContactItem = 2, olTaskItem = 3, olNoteItem = 5 }

    public enum OlDefaultFolders { olFolderInbox = 6 }

    public enum OlSaveAsType { olTXT = 0, olMSG = 3 }

    public interface Application
    {
        NameSpace Session { get; }
        Explorer ActiveExplorer();
    }

    /// <summary>Reaches the store that the host opened, as COM reaches the running Outlook.</summary>
    public class ApplicationClass : Application
    {
        private static string mRoot;
        private static readonly Explorer mExplorer = new Explorer();

        /// <summary>Called by the host: the folder that holds the stores.</summary>
        public static void Open(string root)
        {
            mRoot = Path.GetFullPath(root);
        }

        internal static string Root
        {
            get
            {
                if (mRoot == null) throw new COMException("Outlook is not running: no mail store is open.");
                return mRoot;
            }
        }

        public NameSpace Session
        {
            get { return new NameSpace(); }
        }

        public Explorer ActiveExplorer()
        {
            return mExplorer;
        }
    }

    /// <summary>What the host shows: the current folder and the mails selected in it.</summary>
    public class Explorer
    {
        public MAPIFolder CurrentFolder { get; set; }
        /// <summary>
        /// This property has a setter so that tests can choose the selected mails; in Outlook,
        /// Explorer.Selection is read-only.
        /// </summary>
        public Selection Selection { get; set; } = new Selection(new object[0]);
    }

    public class NameSpace
    {
        public Folders Folders
        {
            get { return new Folders(""); }
        }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders folder)
        {
            // Ignores which default folder is asked for and always returns the Inbox of the first
            // store in name order, whereas Outlook returns the requested folder of the default
            // store.
            return Folders.Cast<MAPIFolder>().Select(store => GetFolderFromID(store.EntryID + "/Inbox", null)).First();
        }

        public MAPIFolder GetFolderFromID(string entryID, object storeID)
        {
            // The storeID argument is ignored here; the entry ID alone finds the folder, whereas
            // Outlook uses the store ID to pick the store.
            if (!Directory.Exists(MAPIFolder.PathOf(entryID))) throw new COMException("No folder " + entryID);
            return new MAPIFolder(entryID);
        }

        public object GetItemFromID(string entryID, object storeID)
        {
            if (!File.Exists(MAPIFolder.PathOf(entryID))) throw new COMException("No item " + entryID);
            return new MailItem(entryID);
        }
    }

    public class MAPIFolder
    {
        internal MAPIFolder(string entryID)
        {
            EntryID = entryID;
        }

        internal static string PathOf(string entryID)
        {
            return Path.Combine(ApplicationClass.Root, entryID);
        }

        public string EntryID { get; private set; }
        public string Name { get { return EntryID.Substring(EntryID.LastIndexOf('/') + 1); } }
        public string StoreID { get { return EntryID.Split('/')[0]; } }
        public string FullFolderPath { get { return "\\\\" + EntryID.Replace('/', '\\'); } }
        public Folders Folders { get { return new Folders(EntryID); } }
        public Items Items { get { return new Items(EntryID); } }

        /// <summary>The folder above, or the session for the root folder of a store.</summary>
        public object Parent
        {
            get
            {
                int slash = EntryID.LastIndexOf('/');
                return slash < 0 ? (object)new NameSpace() : new MAPIFolder(EntryID.Substring(0, slash));
            }
        }

        public OlItemType DefaultItemType
        {
            get
            {
                switch (Name)
                {
                    case "Calendar": return OlItemType.olAppointmentItem;
                    case "Contacts": return OlItemType.olContactItem;
                    case "Tasks": return OlItemType.olTaskItem;
                    case "Notes": return OlItemType.olNoteItem;
                    default: return OlItemType.olMailItem;
                }
            }
        }
    }

    public class Folders : IEnumerable
    {
        private readonly List<MAPIFolder> mFolders;

        internal Folders(string parentID)
        {
            mFolders = Directory.GetDirectories(MAPIFolder.PathOf(parentID)).OrderBy(d => d)
                .Select(d => new MAPIFolder(parentID.Length == 0 ? Path.GetFileName(d) : parentID + "/" + Path.GetFileName(d))).ToList();
        }

        public int Count { get { return mFolders.Count; } }
        public IEnumerator GetEnumerator() { return mFolders.GetEnumerator(); }
    }

    public class Items : IEnumerable
    {
        private readonly List<MailItem> mItems;

        internal Items(string folderID)
        {
            mItems = Directory.GetFiles(MAPIFolder.PathOf(folderID), "*.eml").OrderBy(f => f)
                .Select(f => new MailItem(folderID + "/" + Path.GetFileName(f))).ToList();
        }

        public int Count { get { return mItems.Count; } }
        public IEnumerator GetEnumerator() { return mItems.GetEnumerator(); }
    }

    public class Selection : IEnumerable
    {
        private readonly IList mItems;

        public Selection(IList items)
        {
            mItems = items;
        }

        public int Count { get { return mItems.Count; } }
        public IEnumerator GetEnumerator() { return mItems.GetEnumerator(); }
    }

    /// <summary>A mail: "Name: value" header lines, a blank line, then the body.</summary>
    public class MailItem
    {
        private readonly Dictionary<string, string> mHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal MailItem(string entryID)
        {
            EntryID = entryID;
            string text = File.ReadAllText(MAPIFolder.PathOf(entryID)).Replace("\r\n", "\n");
            int end = text.IndexOf("\n\n");
            if (end < 0) end = text.Length;
            foreach (string line in text.Substring(0, end).Split('\n'))
            {
                int colon = line.IndexOf(':');
                if (colon > 0) mHeaders[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
            Body = text.Substring(Math.Min(end + 2, text.Length)).Replace("\n", "\r\n");
        }

        private string Header(string name)
        {
            string value;
            return mHeaders.TryGetValue(name, out value) ? value : "";
        }

        public string EntryID { get; private set; }
        public string Body { get; private set; }
        public string Subject { get { return Header("Subject"); } }
        public string To { get { return Header("To"); } }
        public DateTime ReceivedTime { get { return DateTime.Parse(Header("Date"), System.Globalization.CultureInfo.InvariantCulture); } }
        public int Size { get { return (int)new FileInfo(MAPIFolder.PathOf(EntryID)).Length; } }
        public UserProperties UserProperties { get { return new UserProperties(mHeaders); } }

        /// <summary>The display name of the From header, without the address.</summary>
        public string SenderName
        {
            get
            {
                string from = Header("From");
                int angle = from.IndexOf('<');
                return (angle > 0 ? from.Substring(0, angle) : from).Trim().Trim('"');
            }
        }

        public void SaveAs(string path, object type)
        {
            // Ignores the type and copies the .eml file byte for byte, whereas Outlook writes the
            // item in the requested format, such as MSG or plain text.
            File.Copy(MAPIFolder.PathOf(EntryID), path, true);
        }

        public void Delete()
        {
            File.Delete(MAPIFolder.PathOf(EntryID));
        }
    }

    /// <summary>The mail's headers, found by name.</summary>
    public class UserProperties
    {
        private readonly Dictionary<string, string> mHeaders;

        internal UserProperties(Dictionary<string, string> headers)
        {
            mHeaders = headers;
        }

        public UserProperty Find(string name, object custom)
        {
            string value;
            // Looks the name up among the mail's headers, whereas Outlook searches the item's
            // user-defined properties.
            return mHeaders.TryGetValue(name, out value) ? new UserProperty(value) : null;
        }
    }

    public class UserProperty
    {
        internal UserProperty(string value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }
}
