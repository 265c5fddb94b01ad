/*
 * RSS item guid with a name and a permalink flag.
 */
using System;

namespace Rss
{
    [Serializable]
    public class RssGuid : RssElement
    {
        /// <summary>
        /// Starts as DBBool.Null, keeping an unset flag apart from an explicit true or false.
        /// </summary>
        private DBBool permaLink = DBBool.Null;

        public DBBool PermaLink
        {
            get { return permaLink; }
            set { permaLink = value; }
        }

        private string name = "";

        public string Name
        {
            get { return name; }
            set { name = RssDefault.Check(value); }
        }

        public RssGuid()
        { }
    }
}
