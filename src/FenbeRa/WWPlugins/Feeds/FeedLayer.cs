using WorldWind.Renderable;

namespace FenbeRa.WWPlugins.Feeds
{
    /// <summary>
    /// The layer of one feed, holding an icon per feed item.
    /// </summary>
    public class FeedLayer : RenderableObjectList
    {
        protected Feed feed;
        protected bool isActive;

        public FeedLayer(string name)
            : base(name)
        {
        }

        public Feed Feed
        {
            get { return feed; }
            set { feed = value; }
        }

        /// <summary>
        /// Kept in the feed, so that it is saved with the feed list. Turning the layer on starts
        /// the feed while the Feeds layer is on; turning it off stops it.
        /// </summary>
        public override bool IsOn
        {
            get
            {
                return feed.IsOn;
            }
            set
            {
                feed.IsOn = value;
                if (!value)
                {
                    Deactivate();
                }
                else if (FeedsPlugin.Settings.PluginSettings.FeedsLayerIsOn)
                {
                    Activate();
                }
            }
        }

        public void Activate()
        {
            // A running feed gets no second timer.
            if (isActive)
                return;

            feed.Activate();
            isActive = true;
        }

        public void Deactivate()
        {
            if (!isActive)
                return;

            feed.Deactivate();
            isActive = false;
        }
    }
}
