// Stand-in for Redemption (RDOSession and its kin), with only the members that the add-in calls,
// over the same mail store as the Outlook stand-in.
using Microsoft.Office.Interop.Outlook;

namespace Redemption
{
    public enum rdoDefaultFolders { olFolderDeletedItems = 3, olFolderInbox = 6, olFolderSyncIssues = 20, olFolderJunk = 23, olFolderRssFeeds = 25 }

    public interface RDOSession
    {
        void Logon(object profileName, object password, object showDialog, object newSession, object parentWindowHandle, object noMailbox);
        void Logoff();
        RDOStore GetStoreFromID(string storeID, object flags);
        RDOFolder GetFolderFromID(string entryID, object storeID, object flags);
    }

    public class RDOSessionClass : RDOSession
    {
        /// <summary>
        /// Logon and Logoff do nothing here, whereas Redemption logs on to and off a MAPI profile.
        /// </summary>
        public void Logon(object profileName, object password, object showDialog, object newSession, object parentWindowHandle, object noMailbox)
        {
        }

        public void Logoff()
        {
        }

        public RDOStore GetStoreFromID(string storeID, object flags)
        {
            return new RDOStore(new NameSpace().GetFolderFromID(storeID, null).EntryID);
        }

        public RDOFolder GetFolderFromID(string entryID, object storeID, object flags)
        {
            return new RDOFolder(new NameSpace().GetFolderFromID(entryID, storeID).EntryID);
        }
    }

    public class RDOStore
    {
        internal RDOStore(string entryID)
        {
            EntryID = entryID;
        }

        /// <summary>The EntryID of the store's root folder.</summary>
        public string EntryID { get; private set; }

        /// <summary>The special folders are found by their usual names below the root.</summary>
        public RDOFolder GetDefaultFolder(rdoDefaultFolders folder)
        {
            string name;
            switch (folder)
            {
                case rdoDefaultFolders.olFolderInbox: name = "Inbox"; break;
                case rdoDefaultFolders.olFolderDeletedItems: name = "Deleted Items"; break;
                case rdoDefaultFolders.olFolderJunk: name = "Junk E-mail"; break;
                case rdoDefaultFolders.olFolderRssFeeds: name = "RSS Feeds"; break;
                default: name = "Sync Issues"; break;
            }
            return new RDOFolder(new NameSpace().GetFolderFromID(EntryID + "/" + name, EntryID).EntryID);
        }
    }

    public class RDOFolder
    {
        internal RDOFolder(string entryID)
        {
            EntryID = entryID;
        }

        public string EntryID { get; private set; }
        /// <summary>
        /// Always IPM.Note here, whatever the folder, whereas Redemption reads the folder's own
        /// default message class.
        /// </summary>
        public string DefaultMessageClass { get { return "IPM.Note"; } }
    }
}
