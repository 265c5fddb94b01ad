/*
 * Root layer under which every feed's own FeedLayer is attached. AddLayer wraps a Feed in a
 * FeedLayer, links the two objects to each other and adds the layer as a child. The context menu
 * opens either the add-feed form or the about box. Turning the layer on or off raises IsOnChanged,
 * which FeedsPlugin uses to activate or deactivate the feeds.
 */
using System;
using WorldWind.Renderable;
using System.Windows.Forms;
using System.Xml.Serialization;
using Rss;

namespace FenbeRa.WWPlugins.Feeds
{
    public class FeedsLayer : RenderableObjectList
    {
        public event EventHandler IsOnChanged;

        public event EventHandler MenuAddClick;
        public event EventHandler MenuAboutClick;

        public FeedsLayer(string name)
            : base(name)
        {
            // Sets the inherited field rather than the property, so construction never raises
            // IsOnChanged.
            this.isOn = false;

            MenuAddClick +=
                new EventHandler(FeedsLayer_MenuAddClick);
            MenuAboutClick +=
                new EventHandler(FeedsLayer_MenuAboutClick);
        }

        public override bool IsOn
        {
            get
            {
                return base.IsOn;
            }
            set
            {
                // Compares the value read back after the base setter, so IsOnChanged fires only on
                // a real change; assigning true twice raises it once.
                bool oldIsOn = IsOn;
                base.IsOn = value;
                if (this.IsOn != oldIsOn)
                {
                    OnIsOnChanged(EventArgs.Empty);
                }
            }
        }

        public override void BuildContextMenu(ContextMenu menu)
        {
            // Passes the event's delegate as it is now, so handlers added to MenuAddClick or
            // MenuAboutClick after the menu is built are not called by these items.
            menu.MenuItems.Add(Properties.Resources.TextAddFeed, MenuAddClick);

            menu.MenuItems.Add(Properties.Resources.TextAbout, MenuAboutClick);
        }

        protected void OnIsOnChanged(EventArgs e)
        {
            if (IsOnChanged != null)
            {
                IsOnChanged(this, e);
            }
        }

        public void AddLayer(Feed feed)
        {
            FeedLayer feedLayer = new FeedLayer(feed.Name);

            // Links the feed and its layer both ways; the feed's saved on state is copied only
            // after the layer has been added as a child.
            feed.Layer = feedLayer;
            feedLayer.Feed = feed;

            this.Add(feedLayer);
            feedLayer.IsOn = feed.IsOn;
        }

        protected void FeedsLayer_MenuAddClick(object sender, EventArgs e)
        {
            // Modeless and owned by the world window; FeedsPlugin.Parent is only set once
            // FeedsPlugin.Load has run.
            AddFeedForm form = new AddFeedForm(this);
            form.Show(FeedsPlugin.Parent.WorldWindow);
        }

        protected void FeedsLayer_MenuAboutClick(object sender, EventArgs e)
        {
            AboutBox box = new AboutBox();

            box.ShowDialog(FeedsPlugin.Parent.WorldWindow);
            // ShowDialog does not dispose the form when it closes, so it is disposed here.
            box.Dispose();
        }
    }
}
