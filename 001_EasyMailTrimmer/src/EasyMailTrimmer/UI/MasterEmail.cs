/*
 * Holds four values (an entry ID, subject, received time and sender), set together by the
 * constructor and each read or replaced through its own property with no validation, so null
 * strings are kept as given.
 */
using System;

namespace EasyMailTrimmer.UI
{
    public class MasterEmail
    {
        protected string _entryID;
        protected string _subject;
        protected DateTime _received;
        protected string _sender;

        /// <summary>
        /// The parameters share the field names, so the "this." prefix is needed; without it each
        /// assignment would write the parameter back to itself and leave the field unset.
        /// </summary>
        public MasterEmail(string _entryID, string _subject, DateTime _received, string _sender)
        {
            this._entryID = _entryID;
            this._subject = _subject;
            this._received = _received;
            this._sender = _sender;
        }

        public string EntryID
        {
            get { return _entryID; }
            set { _entryID = value; }
        }

        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        public DateTime Received
        {
            get { return _received; }
            set { _received = value; }
        }

        public string Sender
        {
            get { return _sender; }
            set { _sender = value; }
        }

    }
}
