using System;
using System.Windows.Forms;

namespace FenbeRa.WWPlugins.Feeds
{
    /// <summary>
    /// A non-modal form to fill in a new feed and add it to the Feeds layer and the saved feed
    /// list.
    /// </summary>
    public class AddFeedForm : Form
    {
        protected FeedsLayer feedsLayer;
        protected Feed feed = new Feed();

        public AddFeedForm(FeedsLayer feedsLayer)
        {
            this.feedsLayer = feedsLayer;

            Text = Properties.Resources.TextAddFeed;
            Width = 400;
            Height = 320;

            PropertyGrid propertyGrid = new PropertyGrid();
            propertyGrid.Dock = DockStyle.Fill;
            propertyGrid.SelectedObject = feed;

            Button addButton = new Button();
            addButton.Text = "Add";
            addButton.Dock = DockStyle.Bottom;
            addButton.Click += new EventHandler(addButton_Click);

            Button cancelButton = new Button();
            cancelButton.Text = "Cancel";
            cancelButton.Dock = DockStyle.Bottom;
            cancelButton.Click += new EventHandler(cancelButton_Click);

            Controls.Add(propertyGrid);
            Controls.Add(addButton);
            Controls.Add(cancelButton);
            AcceptButton = addButton;
            CancelButton = cancelButton;
        }

        protected void addButton_Click(object sender, EventArgs e)
        {
            FeedsPlugin.Settings.PluginSettings.FeedList.Add(feed);
            // Adding the layer turns it on as the feed is, which loads it when the Feeds layer is on.
            feedsLayer.AddLayer(feed);
            Close();
        }

        protected void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
