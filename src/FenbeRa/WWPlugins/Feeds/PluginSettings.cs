/*
 * Serializable settings holding the feeds layer's on state and the list of saved feeds.
 */
using System.Collections;
using System.Xml.Serialization;

namespace FenbeRa.WWPlugins.Feeds
{
    [System.Serializable()]
    public class PluginSettings
    {
        protected ArrayList feedList;

        public bool FeedsLayerIsOn
        {
            get { return feedsLayerIsOn; }
            set { feedsLayerIsOn = value; }
        }
        protected bool feedsLayerIsOn;

        /// <summary>
        /// Serializes the list as a FeedList element whose items are Feed elements; the list can
        /// hold only Feed objects for serialization.
        /// </summary>
        [XmlArray("FeedList")]
        [XmlArrayItem("Feed", typeof(Feed))]
        public ArrayList FeedList
        {
            get { return feedList; }
            set { feedList = value; }
        }
    }

}
