/*
 * Plugin entry point that loads saved settings, builds the feeds layer from the stored feed list
 * and adds it to the current world. The loaded settings, plugin folder and parent application are
 * kept in static fields so other classes can reach them. Changes to the layer's on state activate
 * or deactivate the feed layers and are written back to the settings. The 'f' key toggles the
 * layer, and Unload saves the settings and removes the layer and the key handler.
 */
using System;
using System.Collections.Generic;
using WorldWind.PluginEngine;
using WorldWind;
using System.Windows.Forms;

namespace FenbeRa.WWPlugins.Feeds
{
    public class FeedsPlugin : Plugin
    {
        /// <summary>
        /// Built once per process from the host application's product version.
        /// </summary>
        protected static string userAgent = "WorldWind/" + System.Windows.Forms.Application.ProductVersion;
        public static string UserAgent
        {
            get { return userAgent; }
        }

        private static Properties.Settings settings;

        protected bool isActive;
        protected FeedsLayer feedsLayer;
        protected static string folder;
        protected static MainApplication parent;

        public static string Folder
        {
            get { return folder; }
        }

        public static MainApplication Parent
        {
            get { return parent; }
        }

        internal static Properties.Settings Settings
        {
            get { return settings; }
            set { settings = value; }
        }

        public override void Load()
        {
            settings = new FenbeRa.WWPlugins.Feeds.Properties.Settings();

            settings.Reload();

            // Stored before any feed layer is built, so code reached from here can already use
            // Folder and Parent.
            folder = PluginDirectory;
            parent = ParentApplication;

            feedsLayer = new FeedsLayer(Properties.Resources.TextFeeds);

            foreach (Feed feed in settings.PluginSettings.FeedList)
            {
                feedsLayer.AddLayer(feed);
            }

            ParentApplication.WorldWindow.CurrentWorld.RenderableObjects.Add(
                feedsLayer);

            ParentApplication.WorldWindow.KeyPress +=
                new KeyPressEventHandler(WorldWindow_KeyPress);

            // Subscribed before IsOn is restored: a saved value of true changes the layer from its
            // initial false, raises the event and runs Activate; a saved false raises nothing.
            feedsLayer.IsOnChanged +=
                new EventHandler(feedsLayer_IsOnChanged);

            feedsLayer.IsOn = settings.PluginSettings.FeedsLayerIsOn;

            base.Load();
        }

        public override void Unload()
        {
            // Saves before deactivating; Deactivate leaves IsOn unchanged, so the saved on state
            // stays as it was.
            settings.Save();

            if (isActive)
            {
                Deactivate();
            }

            ParentApplication.WorldWindow.CurrentWorld.RenderableObjects.Remove(
                feedsLayer);

            // A new delegate for the same instance method compares equal to the one added in Load,
            // so this removes that handler.
            ParentApplication.WorldWindow.KeyPress -=
                new KeyPressEventHandler(WorldWindow_KeyPress);

            base.Unload();
        }

        public void Activate()
        {
            // isActive keeps repeated Activate or Deactivate calls from touching the child layers
            // twice.
            if (isActive)
                return;

            // Each child is cast to FeedLayer, as AddLayer adds them; only children that are on
            // are activated, while Deactivate stops every child.
            foreach (FeedLayer layer in feedsLayer.ChildObjects)
            {
                if (layer.IsOn)
                {
                    layer.Activate();
                }
            }
            isActive = true;
        }

        public void Deactivate()
        {
            if (!isActive)
                return;

            foreach (FeedLayer layer in feedsLayer.ChildObjects)
            {
                layer.Deactivate();
            }
            isActive = false;
        }


        protected void feedsLayer_IsOnChanged(object sender, EventArgs e)
        {
            if (feedsLayer.IsOn)
            {
                Activate();
            }
            else
            {
                Deactivate();
            }

            // Stores the new state so Unload's Save persists it.
            settings.PluginSettings.FeedsLayerIsOn = feedsLayer.IsOn;
        }

        private void WorldWindow_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only lowercase 'f' toggles; going through IsOn raises IsOnChanged, which both
            // activates or deactivates and updates the settings.
            if (e.KeyChar == 'f')
            {
                feedsLayer.IsOn = !feedsLayer.IsOn;
            }
        }
    }
}
