// Stand-in for the host's plug-in engine: the base class of a plug-in and the calls the host
// makes to load and unload it.
namespace WorldWind.PluginEngine
{
    public class Plugin
    {
        private MainApplication parentApplication;
        private string pluginDirectory;

        public MainApplication ParentApplication
        {
            get { return parentApplication; }
        }

        /// <summary>
        /// The folder the plug-in's files are in.
        /// </summary>
        public string PluginDirectory
        {
            get { return pluginDirectory; }
        }

        public virtual void Load()
        {
        }

        public virtual void Unload()
        {
        }

        /// <summary>
        /// Called by the host: hands the plug-in the application and its folder, then loads it.
        /// </summary>
        public void PluginLoad(MainApplication parent, string pluginDirectory)
        {
            this.parentApplication = parent;
            this.pluginDirectory = pluginDirectory;
            Load();
        }

        /// <summary>
        /// Called by the host when the plug-in is to be unloaded.
        /// </summary>
        public void PluginUnload()
        {
            Unload();
        }
    }
}
