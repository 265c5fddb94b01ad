/*
 * RSS category with a name and a domain, both starting as empty strings.
 */
using System;

namespace Rss
{
    [Serializable]
    public class RssCategory : RssElement
    {
        public string Name
        {
            get { return name; }
            // Every assigned value passes through RssDefault.Check before it is stored; Domain
            // does the same.
            set { name = RssDefault.Check(value); }
        }
        private string name = "";

        public string Domain
        {
            get { return domain; }
            set { domain = RssDefault.Check(value); }
        }
        private string domain = "";

        public RssCategory()
        { }
    }
}
