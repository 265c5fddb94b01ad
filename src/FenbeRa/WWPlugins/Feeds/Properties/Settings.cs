using System.Configuration;

namespace FenbeRa.WWPlugins.Feeds.Properties
{
    /// <summary>
    /// The plug-in's user settings.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// By default the Feeds layer is on and no feed is saved.
        /// </summary>
        [UserScopedSetting()]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        [DefaultSettingValue("<PluginSettings><FeedsLayerIsOn>true</FeedsLayerIsOn><FeedList /></PluginSettings>")]
        public PluginSettings PluginSettings
        {
            get { return (PluginSettings)this["PluginSettings"]; }
            set { this["PluginSettings"] = value; }
        }

        public override void Save()
        {
            // A setting changed only through its object (FeedList.Add, FeedsLayerIsOn = ...) is
            // not marked as changed; assigning it again makes Save write it.
            PluginSettings = PluginSettings;
            base.Save();
        }
    }
}
